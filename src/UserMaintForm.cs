/*
 * Runs a Windows CE screen for listing, creating, editing and deleting user profiles, with a Users
 * tab holding the list and a Details tab whose sub-tabs edit one profile. InitUI must run before
 * anything else because it creates the progress control, builds the designer layout and swaps in
 * the list box and date picker. Every edit handler writes straight into the shared maintUser
 * record and sets changesInProgress. Saving happens from the Save button or when the form closes.
 * In both cases the record is stored and Global.UserList and Global.ActiveUser are brought back in
 * step with it.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Data;

namespace ObtaNex
{
	/// <summary>
	/// Supplies UpdateData and This for IStackable, and closing hides the form and pops it from
	/// App.Stack instead of disposing it.
	/// </summary>
	public class UserMaintForm : System.Windows.Forms.Form, IStackable
	{
		private System.Windows.Forms.TabControl tabControl;
		private Microsoft.WindowsCE.Forms.InputPanel inputPanel1;
		private System.Windows.Forms.TabControl UserTabs;
		private System.Windows.Forms.TabPage tabPagePersonal;
		private System.Windows.Forms.TabPage tabPageMeasurements;
		private System.Windows.Forms.DomainUpDown udnGender;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.NumericUpDown udnAge;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.TabPage tabPageDiet;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.NumericUpDown udnHeightMinor;
		private System.Windows.Forms.NumericUpDown udnHeightMajor;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.NumericUpDown udnReserveMax;
		private System.Windows.Forms.NumericUpDown udnReserveMin;
		private System.Windows.Forms.Label label16;
		private System.Windows.Forms.Label label17;
		private System.Windows.Forms.NumericUpDown udnUnitMax;
		private System.Windows.Forms.NumericUpDown udnUnitMin;
		private System.Windows.Forms.Label label18;
		private System.Windows.Forms.Label label15;
		private System.Windows.Forms.Label label14;
		private System.Windows.Forms.Label label35;
		private System.Windows.Forms.NumericUpDown udnMaxHeartRate;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.NumericUpDown udnRHeartRate;
		private System.Windows.Forms.Label label22;
		private System.Windows.Forms.DomainUpDown udnUnitType;
		private System.Windows.Forms.NumericUpDown udnBMR;
		private System.Windows.Forms.Label label23;
		private System.Windows.Forms.Button btnCalcBMR;
		private System.Windows.Forms.DomainUpDown udnSecondaryType;
		private System.Windows.Forms.Label label20;
		private System.Windows.Forms.NumericUpDown udnBodyFat;
		private System.Windows.Forms.Label label36;
		private System.Windows.Forms.TabPage tabPageCounters;
		private System.Windows.Forms.Label label37;
		private System.Windows.Forms.Label label38;
		private System.Windows.Forms.TextBox txtCounterAName;
		private System.Windows.Forms.Label label39;
		private System.Windows.Forms.ComboBox cboCounterAIcon;
		private System.Windows.Forms.ComboBox cboCounterBIcon;
		private System.Windows.Forms.Label label40;
		private System.Windows.Forms.TextBox txtCounterBName;
		private System.Windows.Forms.Label label41;
		private System.Windows.Forms.Label label42;
		private System.Windows.Forms.ComboBox cboCounterCIcon;
		private System.Windows.Forms.Label label43;
		private System.Windows.Forms.TextBox txtCounterCName;
		private System.Windows.Forms.Label label44;
		private System.Windows.Forms.Label label45;
		private System.Windows.Forms.ComboBox cboCounterDIcon;
		private System.Windows.Forms.Label label46;
		private System.Windows.Forms.TextBox txtCounterDName;
		private System.Windows.Forms.Label label47;
		private System.Windows.Forms.Label label48;
		/// <summary>
		/// Not built by InitializeComponent; InitUI creates it and places it where label2 sat.
		/// </summary>
		private DateTimePicker dtmGoalDate;
		private System.Windows.Forms.TabPage tabPageUsers;
		private System.Windows.Forms.TabPage tabPageDetail;
		private System.Windows.Forms.Button btnSaveChanges;
		private System.Windows.Forms.TextBox txtFullName;
		private System.Windows.Forms.Button btnCalcIdealWeight;
		private System.Windows.Forms.NumericUpDown udnGoalWeight;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.NumericUpDown udnWeight;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.Label lblListHolder;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.MenuItem mnuNew;
		private System.Windows.Forms.MenuItem mnuEdit;
		private System.Windows.Forms.MenuItem mnuDelete;
		private System.Windows.Forms.ContextMenu contextUsers;
		/// <summary>
		/// Created in InitUI and put in place of the lblListHolder placeholder label.
		/// </summary>
		private CustomListBoxControl UserListBox;
		private System.Windows.Forms.Label label49;
		private System.Windows.Forms.Label lblGoalDate;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.TabPage tabPageMacronutrients;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.NumericUpDown udnTargetPro;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.NumericUpDown udnTargetFat;
		private System.Windows.Forms.Label label19;
		private System.Windows.Forms.NumericUpDown udnTargetCarb;
		private System.Windows.Forms.Label label21;
		private System.Windows.Forms.Label label24;
		/// <summary>
		/// Shared by every loading, saving and deleting step; it stays null until InitUI runs.
		/// </summary>
		private ProgressControl m_progress;
		/// <summary>
		/// The one record that all change handlers write into; mnuNew and mnuDelete replace it with
		/// a fresh User and mnuEdit reloads it in place.
		/// </summary>
		private User maintUser = new User();
		/// <summary>
		/// Set by each change handler and cleared after loading or saving; mnuNew and mnuEdit check
		/// it to offer a save before switching users.
		/// </summary>
		private bool changesInProgress = false;
		/// <summary>
		/// Set only by mnuNew so the first save also adds the name-to-ID entry to Global.UserList.
		/// </summary>
		private bool isNewUser = false;
		
		/// <summary>
		/// Builds no controls; the caller must run InitUI before the form is shown.
		/// </summary>
		public UserMaintForm()
		{
			
		}
		
		#region windows generated
		/// <summary>
		/// Several numeric controls route both TextChanged and ValueChanged to the same handler, so
		/// either event copies the value into maintUser.
		/// </summary>
		private void InitializeComponent()
		{
			this.tabControl = new System.Windows.Forms.TabControl();
			this.tabPageUsers = new System.Windows.Forms.TabPage();
			this.lblListHolder = new System.Windows.Forms.Label();
			this.tabPageDetail = new System.Windows.Forms.TabPage();
			this.UserTabs = new System.Windows.Forms.TabControl();
			this.tabPagePersonal = new System.Windows.Forms.TabPage();
			this.label2 = new System.Windows.Forms.Label();
			this.label49 = new System.Windows.Forms.Label();
			this.btnCalcIdealWeight = new System.Windows.Forms.Button();
			this.udnGoalWeight = new System.Windows.Forms.NumericUpDown();
			this.label3 = new System.Windows.Forms.Label();
			this.udnWeight = new System.Windows.Forms.NumericUpDown();
			this.label12 = new System.Windows.Forms.Label();
			this.btnSaveChanges = new System.Windows.Forms.Button();
			this.udnGender = new System.Windows.Forms.DomainUpDown();
			this.label1 = new System.Windows.Forms.Label();
			this.udnAge = new System.Windows.Forms.NumericUpDown();
			this.label4 = new System.Windows.Forms.Label();
			this.txtFullName = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.tabPageMeasurements = new System.Windows.Forms.TabPage();
			this.udnBodyFat = new System.Windows.Forms.NumericUpDown();
			this.label36 = new System.Windows.Forms.Label();
			this.btnCalcBMR = new System.Windows.Forms.Button();
			this.udnBMR = new System.Windows.Forms.NumericUpDown();
			this.label23 = new System.Windows.Forms.Label();
			this.udnMaxHeartRate = new System.Windows.Forms.NumericUpDown();
			this.label11 = new System.Windows.Forms.Label();
			this.udnRHeartRate = new System.Windows.Forms.NumericUpDown();
			this.label10 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.udnHeightMinor = new System.Windows.Forms.NumericUpDown();
			this.udnHeightMajor = new System.Windows.Forms.NumericUpDown();
			this.label13 = new System.Windows.Forms.Label();
			this.tabPageDiet = new System.Windows.Forms.TabPage();
			this.udnSecondaryType = new System.Windows.Forms.DomainUpDown();
			this.label20 = new System.Windows.Forms.Label();
			this.udnUnitType = new System.Windows.Forms.DomainUpDown();
			this.label22 = new System.Windows.Forms.Label();
			this.udnReserveMax = new System.Windows.Forms.NumericUpDown();
			this.udnReserveMin = new System.Windows.Forms.NumericUpDown();
			this.label16 = new System.Windows.Forms.Label();
			this.label17 = new System.Windows.Forms.Label();
			this.udnUnitMax = new System.Windows.Forms.NumericUpDown();
			this.udnUnitMin = new System.Windows.Forms.NumericUpDown();
			this.label18 = new System.Windows.Forms.Label();
			this.label15 = new System.Windows.Forms.Label();
			this.label14 = new System.Windows.Forms.Label();
			this.label35 = new System.Windows.Forms.Label();
			this.tabPageMacronutrients = new System.Windows.Forms.TabPage();
			this.label24 = new System.Windows.Forms.Label();
			this.label21 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.udnTargetPro = new System.Windows.Forms.NumericUpDown();
			this.label9 = new System.Windows.Forms.Label();
			this.udnTargetFat = new System.Windows.Forms.NumericUpDown();
			this.label19 = new System.Windows.Forms.Label();
			this.udnTargetCarb = new System.Windows.Forms.NumericUpDown();
			this.tabPageCounters = new System.Windows.Forms.TabPage();
			this.cboCounterDIcon = new System.Windows.Forms.ComboBox();
			this.label46 = new System.Windows.Forms.Label();
			this.txtCounterDName = new System.Windows.Forms.TextBox();
			this.label47 = new System.Windows.Forms.Label();
			this.label48 = new System.Windows.Forms.Label();
			this.cboCounterCIcon = new System.Windows.Forms.ComboBox();
			this.label43 = new System.Windows.Forms.Label();
			this.txtCounterCName = new System.Windows.Forms.TextBox();
			this.label44 = new System.Windows.Forms.Label();
			this.label45 = new System.Windows.Forms.Label();
			this.cboCounterBIcon = new System.Windows.Forms.ComboBox();
			this.label40 = new System.Windows.Forms.Label();
			this.txtCounterBName = new System.Windows.Forms.TextBox();
			this.label41 = new System.Windows.Forms.Label();
			this.label42 = new System.Windows.Forms.Label();
			this.cboCounterAIcon = new System.Windows.Forms.ComboBox();
			this.label39 = new System.Windows.Forms.Label();
			this.txtCounterAName = new System.Windows.Forms.TextBox();
			this.label38 = new System.Windows.Forms.Label();
			this.label37 = new System.Windows.Forms.Label();
			this.lblGoalDate = new System.Windows.Forms.Label();
			this.inputPanel1 = new Microsoft.WindowsCE.Forms.InputPanel();
			this.contextUsers = new System.Windows.Forms.ContextMenu();
			this.mnuNew = new System.Windows.Forms.MenuItem();
			this.mnuEdit = new System.Windows.Forms.MenuItem();
			this.mnuDelete = new System.Windows.Forms.MenuItem();
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			// 
			// tabControl
			// 
			this.tabControl.Controls.Add(this.tabPageUsers);
			this.tabControl.Controls.Add(this.tabPageDetail);
			this.tabControl.SelectedIndex = 0;
			this.tabControl.Size = new System.Drawing.Size(242, 272);
			this.tabControl.SelectedIndexChanged += new System.EventHandler(this.tabControl_SelectedIndexChanged);
			// 
			// tabPageUsers
			// 
			this.tabPageUsers.Controls.Add(this.lblListHolder);
			this.tabPageUsers.Location = new System.Drawing.Point(4, 4);
			this.tabPageUsers.Size = new System.Drawing.Size(234, 246);
			this.tabPageUsers.Text = "Users";
			// 
			// lblListHolder
			// 
			this.lblListHolder.Size = new System.Drawing.Size(240, 240);
			this.lblListHolder.Text = "lblListHolder";
			// 
			// tabPageDetail
			// 
			this.tabPageDetail.Controls.Add(this.UserTabs);
			this.tabPageDetail.Location = new System.Drawing.Point(4, 4);
			this.tabPageDetail.Size = new System.Drawing.Size(234, 246);
			this.tabPageDetail.Text = "Details";
			// 
			// UserTabs
			// 
			this.UserTabs.Controls.Add(this.tabPagePersonal);
			this.UserTabs.Controls.Add(this.tabPageMeasurements);
			this.UserTabs.Controls.Add(this.tabPageDiet);
			this.UserTabs.Controls.Add(this.tabPageMacronutrients);
			this.UserTabs.Controls.Add(this.tabPageCounters);
			this.UserTabs.SelectedIndex = 0;
			this.UserTabs.Size = new System.Drawing.Size(242, 240);
			// 
			// tabPagePersonal
			// 
			this.tabPagePersonal.Controls.Add(this.label2);
			this.tabPagePersonal.Controls.Add(this.label49);
			this.tabPagePersonal.Controls.Add(this.btnCalcIdealWeight);
			this.tabPagePersonal.Controls.Add(this.udnGoalWeight);
			this.tabPagePersonal.Controls.Add(this.label3);
			this.tabPagePersonal.Controls.Add(this.udnWeight);
			this.tabPagePersonal.Controls.Add(this.label12);
			this.tabPagePersonal.Controls.Add(this.btnSaveChanges);
			this.tabPagePersonal.Controls.Add(this.udnGender);
			this.tabPagePersonal.Controls.Add(this.label1);
			this.tabPagePersonal.Controls.Add(this.udnAge);
			this.tabPagePersonal.Controls.Add(this.label4);
			this.tabPagePersonal.Controls.Add(this.txtFullName);
			this.tabPagePersonal.Controls.Add(this.label5);
			this.tabPagePersonal.Location = new System.Drawing.Point(4, 4);
			this.tabPagePersonal.Size = new System.Drawing.Size(234, 214);
			this.tabPagePersonal.Text = "Personal";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(88, 152);
			this.label2.Size = new System.Drawing.Size(128, 16);
			this.label2.Text = "label2";
			// 
			// label49
			// 
			this.label49.Location = new System.Drawing.Point(16, 152);
			this.label49.Size = new System.Drawing.Size(63, 16);
			this.label49.Text = "Goal Date:";
			// 
			// btnCalcIdealWeight
			// 
			this.btnCalcIdealWeight.Location = new System.Drawing.Point(16, 124);
			this.btnCalcIdealWeight.Size = new System.Drawing.Size(40, 20);
			this.btnCalcIdealWeight.Text = "Calc";
			this.btnCalcIdealWeight.Click += new System.EventHandler(this.btnCalcIdealWeight_Click);
			// 
			// udnGoalWeight
			// 
			this.udnGoalWeight.Location = new System.Drawing.Point(161, 124);
			this.udnGoalWeight.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
			this.udnGoalWeight.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.udnGoalWeight.ReadOnly = true;
			this.udnGoalWeight.Size = new System.Drawing.Size(56, 20);
			this.udnGoalWeight.Value = new decimal(new int[] {
            20,
            0,
            0,
            0});
			this.udnGoalWeight.ValueChanged += new System.EventHandler(this.udnGoalWeight_ValueChanged);
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(65, 124);
			this.label3.Size = new System.Drawing.Size(80, 16);
			this.label3.Text = "Goal Weight";
			// 
			// udnWeight
			// 
			this.udnWeight.Location = new System.Drawing.Point(161, 98);
			this.udnWeight.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
			this.udnWeight.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.udnWeight.ReadOnly = true;
			this.udnWeight.Size = new System.Drawing.Size(56, 20);
			this.udnWeight.Value = new decimal(new int[] {
            20,
            0,
            0,
            0});
			this.udnWeight.ValueChanged += new System.EventHandler(this.udnWeight_ValueChanged_1);
			// 
			// label12
			// 
			this.label12.Location = new System.Drawing.Point(65, 98);
			this.label12.Size = new System.Drawing.Size(80, 16);
			this.label12.Text = "Initial Weight";
			// 
			// btnSaveChanges
			// 
			this.btnSaveChanges.Location = new System.Drawing.Point(16, 176);
			this.btnSaveChanges.Size = new System.Drawing.Size(200, 24);
			this.btnSaveChanges.Text = "Save All Changes";
			this.btnSaveChanges.Click += new System.EventHandler(this.btnSaveChanges_Click);
			// 
			// udnGender
			// 
			this.udnGender.Items.Add("Female");
			this.udnGender.Items.Add("Male");
			this.udnGender.Location = new System.Drawing.Point(80, 16);
			this.udnGender.ReadOnly = true;
			this.udnGender.Text = "Male";
			this.udnGender.SelectedItemChanged += new System.EventHandler(this.udnGender_SelectedItemChanged);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 16);
			this.label1.Size = new System.Drawing.Size(48, 16);
			this.label1.Text = "Gender:";
			// 
			// udnAge
			// 
			this.udnAge.Location = new System.Drawing.Point(81, 71);
			this.udnAge.Maximum = new decimal(new int[] {
            200,
            0,
            0,
            0});
			this.udnAge.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.udnAge.ReadOnly = true;
			this.udnAge.Size = new System.Drawing.Size(64, 20);
			this.udnAge.Value = new decimal(new int[] {
            20,
            0,
            0,
            0});
			this.udnAge.TextChanged += new System.EventHandler(this.udnAge_ValueChanged);
			this.udnAge.ValueChanged += new System.EventHandler(this.udnAge_ValueChanged);
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(16, 71);
			this.label4.Size = new System.Drawing.Size(32, 16);
			this.label4.Text = "Age:";
			// 
			// txtFullName
			// 
			this.txtFullName.Location = new System.Drawing.Point(80, 43);
			this.txtFullName.Size = new System.Drawing.Size(144, 22);
			this.txtFullName.Text = "";
			this.txtFullName.TextChanged += new System.EventHandler(this.txtFullName_TextChanged);
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(16, 43);
			this.label5.Size = new System.Drawing.Size(72, 16);
			this.label5.Text = "Full Name:";
			// 
			// tabPageMeasurements
			// 
			this.tabPageMeasurements.Controls.Add(this.udnBodyFat);
			this.tabPageMeasurements.Controls.Add(this.label36);
			this.tabPageMeasurements.Controls.Add(this.btnCalcBMR);
			this.tabPageMeasurements.Controls.Add(this.udnBMR);
			this.tabPageMeasurements.Controls.Add(this.label23);
			this.tabPageMeasurements.Controls.Add(this.udnMaxHeartRate);
			this.tabPageMeasurements.Controls.Add(this.label11);
			this.tabPageMeasurements.Controls.Add(this.udnRHeartRate);
			this.tabPageMeasurements.Controls.Add(this.label10);
			this.tabPageMeasurements.Controls.Add(this.label8);
			this.tabPageMeasurements.Controls.Add(this.label7);
			this.tabPageMeasurements.Controls.Add(this.udnHeightMinor);
			this.tabPageMeasurements.Controls.Add(this.udnHeightMajor);
			this.tabPageMeasurements.Controls.Add(this.label13);
			this.tabPageMeasurements.Location = new System.Drawing.Point(4, 4);
			this.tabPageMeasurements.Size = new System.Drawing.Size(234, 214);
			this.tabPageMeasurements.Text = "Bio";
			// 
			// udnBodyFat
			// 
			this.udnBodyFat.Location = new System.Drawing.Point(152, 136);
			this.udnBodyFat.ReadOnly = true;
			this.udnBodyFat.Size = new System.Drawing.Size(56, 20);
			this.udnBodyFat.TextChanged += new System.EventHandler(this.udnBodyFat_ValueChanged);
			this.udnBodyFat.ValueChanged += new System.EventHandler(this.udnBodyFat_ValueChanged);
			// 
			// label36
			// 
			this.label36.Location = new System.Drawing.Point(56, 144);
			this.label36.Size = new System.Drawing.Size(88, 16);
			this.label36.Text = "Initial Body Fat";
			// 
			// btnCalcBMR
			// 
			this.btnCalcBMR.Location = new System.Drawing.Point(64, 168);
			this.btnCalcBMR.Size = new System.Drawing.Size(40, 20);
			this.btnCalcBMR.Text = "Calc";
			this.btnCalcBMR.Click += new System.EventHandler(this.btnCalcBMR_Click);
			// 
			// udnBMR
			// 
			this.udnBMR.Location = new System.Drawing.Point(128, 168);
			this.udnBMR.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
			this.udnBMR.ReadOnly = true;
			this.udnBMR.Size = new System.Drawing.Size(80, 20);
			this.udnBMR.TextChanged += new System.EventHandler(this.udnBMR_ValueChanged);
			this.udnBMR.ValueChanged += new System.EventHandler(this.udnBMR_ValueChanged);
			// 
			// label23
			// 
			this.label23.Location = new System.Drawing.Point(16, 168);
			this.label23.Size = new System.Drawing.Size(35, 16);
			this.label23.Text = "BMR";
			// 
			// udnMaxHeartRate
			// 
			this.udnMaxHeartRate.Location = new System.Drawing.Point(128, 96);
			this.udnMaxHeartRate.Maximum = new decimal(new int[] {
            300,
            0,
            0,
            0});
			this.udnMaxHeartRate.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            0});
			this.udnMaxHeartRate.ReadOnly = true;
			this.udnMaxHeartRate.Size = new System.Drawing.Size(80, 20);
			this.udnMaxHeartRate.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
			this.udnMaxHeartRate.TextChanged += new System.EventHandler(this.udnMaxHeartRate_ValueChanged);
			this.udnMaxHeartRate.ValueChanged += new System.EventHandler(this.udnMaxHeartRate_ValueChanged);
			// 
			// label11
			// 
			this.label11.Location = new System.Drawing.Point(8, 96);
			this.label11.Size = new System.Drawing.Size(104, 15);
			this.label11.Text = "Max HeartRate";
			// 
			// udnRHeartRate
			// 
			this.udnRHeartRate.Location = new System.Drawing.Point(128, 64);
			this.udnRHeartRate.Maximum = new decimal(new int[] {
            300,
            0,
            0,
            0});
			this.udnRHeartRate.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            0});
			this.udnRHeartRate.ReadOnly = true;
			this.udnRHeartRate.Size = new System.Drawing.Size(80, 20);
			this.udnRHeartRate.ValueChanged += new System.EventHandler(this.udnRHeartRate_ValueChanged);
			this.udnRHeartRate.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
			// 
			// label10
			// 
			this.label10.Location = new System.Drawing.Point(8, 64);
			this.label10.Size = new System.Drawing.Size(104, 16);
			this.label10.Text = "Resting HeartRate";
			// 
			// label8
			// 
			this.label8.Location = new System.Drawing.Point(208, 24);
			this.label8.Size = new System.Drawing.Size(20, 16);
			this.label8.Text = "In.";
			// 
			// label7
			// 
			this.label7.Location = new System.Drawing.Point(128, 24);
			this.label7.Size = new System.Drawing.Size(20, 16);
			this.label7.Text = "Ft.";
			// 
			// udnHeightMinor
			// 
			this.udnHeightMinor.Location = new System.Drawing.Point(152, 24);
			this.udnHeightMinor.Maximum = new decimal(new int[] {
            11,
            0,
            0,
            0});
			this.udnHeightMinor.ReadOnly = true;
			this.udnHeightMinor.Size = new System.Drawing.Size(56, 20);
			this.udnHeightMinor.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
			this.udnHeightMinor.TextChanged += new System.EventHandler(this.udnHeightMinor_ValueChanged);
			this.udnHeightMinor.ValueChanged += new System.EventHandler(this.udnHeightMinor_ValueChanged);
			// 
			// udnHeightMajor
			// 
			this.udnHeightMajor.Location = new System.Drawing.Point(72, 24);
			this.udnHeightMajor.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
			this.udnHeightMajor.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.udnHeightMajor.ReadOnly = true;
			this.udnHeightMajor.Size = new System.Drawing.Size(56, 20);
			this.udnHeightMajor.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
			this.udnHeightMajor.TextChanged += new System.EventHandler(this.udnHeightMajor_ValueChanged);
			this.udnHeightMajor.ValueChanged += new System.EventHandler(this.udnHeightMajor_ValueChanged);
			// 
			// label13
			// 
			this.label13.Location = new System.Drawing.Point(8, 24);
			this.label13.Size = new System.Drawing.Size(48, 16);
			this.label13.Text = "Height:";
			// 
			// tabPageDiet
			// 
			this.tabPageDiet.Controls.Add(this.udnSecondaryType);
			this.tabPageDiet.Controls.Add(this.label20);
			this.tabPageDiet.Controls.Add(this.udnUnitType);
			this.tabPageDiet.Controls.Add(this.label22);
			this.tabPageDiet.Controls.Add(this.udnReserveMax);
			this.tabPageDiet.Controls.Add(this.udnReserveMin);
			this.tabPageDiet.Controls.Add(this.label16);
			this.tabPageDiet.Controls.Add(this.label17);
			this.tabPageDiet.Controls.Add(this.udnUnitMax);
			this.tabPageDiet.Controls.Add(this.udnUnitMin);
			this.tabPageDiet.Controls.Add(this.label18);
			this.tabPageDiet.Controls.Add(this.label15);
			this.tabPageDiet.Controls.Add(this.label14);
			this.tabPageDiet.Controls.Add(this.label35);
			this.tabPageDiet.Location = new System.Drawing.Point(4, 4);
			this.tabPageDiet.Size = new System.Drawing.Size(234, 214);
			this.tabPageDiet.Text = "Diet";
			// 
			// udnSecondaryType
			// 
			this.udnSecondaryType.Items.Add("Unit");
			this.udnSecondaryType.Items.Add("Calorie");
			this.udnSecondaryType.Items.Add("Carb");
			this.udnSecondaryType.Items.Add("Fat");
			this.udnSecondaryType.Items.Add("Fiber");
			this.udnSecondaryType.Items.Add("Protein");
			this.udnSecondaryType.Items.Add("Sodium");
			this.udnSecondaryType.Location = new System.Drawing.Point(96, 120);
			this.udnSecondaryType.ReadOnly = true;
			this.udnSecondaryType.Size = new System.Drawing.Size(104, 20);
			this.udnSecondaryType.SelectedItemChanged += new System.EventHandler(this.udnSecondaryType_SelectedItemChanged);
			// 
			// label20
			// 
			this.label20.Location = new System.Drawing.Point(48, 120);
			this.label20.Size = new System.Drawing.Size(37, 16);
			this.label20.Text = "Type";
			// 
			// udnUnitType
			// 
			this.udnUnitType.Items.Add("Unit");
			this.udnUnitType.Items.Add("Calorie");
			this.udnUnitType.Items.Add("Carb");
			this.udnUnitType.Items.Add("Fat");
			this.udnUnitType.Items.Add("Fiber");
			this.udnUnitType.Items.Add("Protein");
			this.udnUnitType.Items.Add("Sodium");
			this.udnUnitType.Location = new System.Drawing.Point(97, 23);
			this.udnUnitType.ReadOnly = true;
			this.udnUnitType.Size = new System.Drawing.Size(103, 20);
			this.udnUnitType.SelectedItemChanged += new System.EventHandler(this.udnUnitType_SelectedItemChanged);
			// 
			// label22
			// 
			this.label22.Location = new System.Drawing.Point(48, 24);
			this.label22.Size = new System.Drawing.Size(37, 16);
			this.label22.Text = "Type";
			// 
			// udnReserveMax
			// 
			this.udnReserveMax.Location = new System.Drawing.Point(97, 168);
			this.udnReserveMax.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
			this.udnReserveMax.ReadOnly = true;
			this.udnReserveMax.Size = new System.Drawing.Size(103, 20);
			this.udnReserveMax.TextChanged += new System.EventHandler(this.udnReserveMax_ValueChanged);
			this.udnReserveMax.ValueChanged += new System.EventHandler(this.udnReserveMax_ValueChanged);
			// 
			// udnReserveMin
			// 
			this.udnReserveMin.Location = new System.Drawing.Point(97, 144);
			this.udnReserveMin.Maximum = new decimal(new int[] {
            5000,
            0,
            0,
            0});
			this.udnReserveMin.ReadOnly = true;
			this.udnReserveMin.Size = new System.Drawing.Size(103, 20);
			this.udnReserveMin.TextChanged += new System.EventHandler(this.udnReserveMin_ValueChanged);
			this.udnReserveMin.ValueChanged += new System.EventHandler(this.udnReserveMin_ValueChanged);
			// 
			// label16
			// 
			this.label16.Location = new System.Drawing.Point(48, 168);
			this.label16.Size = new System.Drawing.Size(40, 16);
			this.label16.Text = "(max)";
			// 
			// label17
			// 
			this.label17.Location = new System.Drawing.Point(48, 144);
			this.label17.Size = new System.Drawing.Size(37, 16);
			this.label17.Text = "(min)";
			// 
			// udnUnitMax
			// 
			this.udnUnitMax.Location = new System.Drawing.Point(96, 72);
			this.udnUnitMax.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
			this.udnUnitMax.ReadOnly = true;
			this.udnUnitMax.Size = new System.Drawing.Size(104, 20);
			this.udnUnitMax.TextChanged += new System.EventHandler(this.udnUnitMax_ValueChanged);
			this.udnUnitMax.ValueChanged += new System.EventHandler(this.udnUnitMax_ValueChanged);
			// 
			// udnUnitMin
			// 
			this.udnUnitMin.Location = new System.Drawing.Point(96, 48);
			this.udnUnitMin.Maximum = new decimal(new int[] {
            5000,
            0,
            0,
            0});
			this.udnUnitMin.ReadOnly = true;
			this.udnUnitMin.Size = new System.Drawing.Size(104, 20);
			this.udnUnitMin.TextChanged += new System.EventHandler(this.udnUnitMin_ValueChanged);
			this.udnUnitMin.ValueChanged += new System.EventHandler(this.udnUnitMin_ValueChanged);
			// 
			// label18
			// 
			this.label18.Location = new System.Drawing.Point(16, 104);
			this.label18.Size = new System.Drawing.Size(72, 16);
			this.label18.Text = "Secondary:";
			// 
			// label15
			// 
			this.label15.Location = new System.Drawing.Point(48, 72);
			this.label15.Size = new System.Drawing.Size(40, 16);
			this.label15.Text = "(max)";
			// 
			// label14
			// 
			this.label14.Location = new System.Drawing.Point(48, 48);
			this.label14.Size = new System.Drawing.Size(37, 16);
			this.label14.Text = "(min)";
			// 
			// label35
			// 
			this.label35.Location = new System.Drawing.Point(16, 8);
			this.label35.Size = new System.Drawing.Size(48, 16);
			this.label35.Text = "Primary:";
			// 
			// tabPageMacronutrients
			// 
			this.tabPageMacronutrients.Controls.Add(this.label24);
			this.tabPageMacronutrients.Controls.Add(this.label21);
			this.tabPageMacronutrients.Controls.Add(this.label6);
			this.tabPageMacronutrients.Controls.Add(this.udnTargetPro);
			this.tabPageMacronutrients.Controls.Add(this.label9);
			this.tabPageMacronutrients.Controls.Add(this.udnTargetFat);
			this.tabPageMacronutrients.Controls.Add(this.label19);
			this.tabPageMacronutrients.Controls.Add(this.udnTargetCarb);
			this.tabPageMacronutrients.Location = new System.Drawing.Point(4, 4);
			this.tabPageMacronutrients.Size = new System.Drawing.Size(234, 214);
			this.tabPageMacronutrients.Text = "Macro";
			// 
			// label24
			// 
			this.label24.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.label24.ForeColor = System.Drawing.Color.RoyalBlue;
			this.label24.Location = new System.Drawing.Point(16, 24);
			this.label24.Size = new System.Drawing.Size(200, 20);
			this.label24.Text = "(30:40:30 = Typical Balanced Diet)";
			this.label24.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// label21
			// 
			this.label21.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.label21.Location = new System.Drawing.Point(16, 8);
			this.label21.Size = new System.Drawing.Size(200, 16);
			this.label21.Text = "Diet Macronutrient Percents";
			this.label21.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(29, 144);
			this.label6.Text = "% Proteins";
			// 
			// udnTargetPro
			// 
			this.udnTargetPro.Increment = new decimal(new int[] {
            5,
            0,
            0,
            0});
			this.udnTargetPro.Location = new System.Drawing.Point(149, 144);
			this.udnTargetPro.ReadOnly = true;
			this.udnTargetPro.Size = new System.Drawing.Size(56, 20);
			this.udnTargetPro.Value = new decimal(new int[] {
            30,
            0,
            0,
            0});
			this.udnTargetPro.ValueChanged += new System.EventHandler(this.udnTargetPro_ValueChanged);
			// 
			// label9
			// 
			this.label9.Location = new System.Drawing.Point(29, 104);
			this.label9.Text = "% Fats";
			// 
			// udnTargetFat
			// 
			this.udnTargetFat.Increment = new decimal(new int[] {
            5,
            0,
            0,
            0});
			this.udnTargetFat.Location = new System.Drawing.Point(149, 104);
			this.udnTargetFat.ReadOnly = true;
			this.udnTargetFat.Size = new System.Drawing.Size(56, 20);
			this.udnTargetFat.Value = new decimal(new int[] {
            40,
            0,
            0,
            0});
			this.udnTargetFat.ValueChanged += new System.EventHandler(this.udnTargetFat_ValueChanged);
			// 
			// label19
			// 
			this.label19.Location = new System.Drawing.Point(29, 64);
			this.label19.Text = "% Carbohydrates";
			// 
			// udnTargetCarb
			// 
			this.udnTargetCarb.Increment = new decimal(new int[] {
            5,
            0,
            0,
            0});
			this.udnTargetCarb.Location = new System.Drawing.Point(149, 64);
			this.udnTargetCarb.ReadOnly = true;
			this.udnTargetCarb.Size = new System.Drawing.Size(56, 20);
			this.udnTargetCarb.Value = new decimal(new int[] {
            30,
            0,
            0,
            0});
			this.udnTargetCarb.ValueChanged += new System.EventHandler(this.udnTargetCarb_ValueChanged);
			// 
			// tabPageCounters
			// 
			this.tabPageCounters.Controls.Add(this.cboCounterDIcon);
			this.tabPageCounters.Controls.Add(this.label46);
			this.tabPageCounters.Controls.Add(this.txtCounterDName);
			this.tabPageCounters.Controls.Add(this.label47);
			this.tabPageCounters.Controls.Add(this.label48);
			this.tabPageCounters.Controls.Add(this.cboCounterCIcon);
			this.tabPageCounters.Controls.Add(this.label43);
			this.tabPageCounters.Controls.Add(this.txtCounterCName);
			this.tabPageCounters.Controls.Add(this.label44);
			this.tabPageCounters.Controls.Add(this.label45);
			this.tabPageCounters.Controls.Add(this.cboCounterBIcon);
			this.tabPageCounters.Controls.Add(this.label40);
			this.tabPageCounters.Controls.Add(this.txtCounterBName);
			this.tabPageCounters.Controls.Add(this.label41);
			this.tabPageCounters.Controls.Add(this.label42);
			this.tabPageCounters.Controls.Add(this.cboCounterAIcon);
			this.tabPageCounters.Controls.Add(this.label39);
			this.tabPageCounters.Controls.Add(this.txtCounterAName);
			this.tabPageCounters.Controls.Add(this.label38);
			this.tabPageCounters.Controls.Add(this.label37);
			this.tabPageCounters.Location = new System.Drawing.Point(4, 4);
			this.tabPageCounters.Size = new System.Drawing.Size(234, 214);
			this.tabPageCounters.Text = "Counters";
			// 
			// cboCounterDIcon
			// 
			this.cboCounterDIcon.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.cboCounterDIcon.Items.Add("Water");
			this.cboCounterDIcon.Items.Add("Vegetable");
			this.cboCounterDIcon.Items.Add("Dairy");
			this.cboCounterDIcon.Items.Add("Grain");
			this.cboCounterDIcon.Items.Add("Fruit");
			this.cboCounterDIcon.Items.Add("Meat");
			this.cboCounterDIcon.Items.Add("Supplements");
			this.cboCounterDIcon.Location = new System.Drawing.Point(152, 172);
			this.cboCounterDIcon.Size = new System.Drawing.Size(80, 21);
			this.cboCounterDIcon.SelectedIndexChanged += new System.EventHandler(this.cboCounterDIcon_SelectedIndexChanged);
			// 
			// label46
			// 
			this.label46.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.label46.Location = new System.Drawing.Point(120, 176);
			this.label46.Size = new System.Drawing.Size(32, 16);
			this.label46.Text = "Icon:";
			// 
			// txtCounterDName
			// 
			this.txtCounterDName.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.txtCounterDName.Location = new System.Drawing.Point(48, 172);
			this.txtCounterDName.Size = new System.Drawing.Size(68, 21);
			this.txtCounterDName.Text = "";
			this.txtCounterDName.TextChanged += new System.EventHandler(this.txtCounterDName_TextChanged);
			// 
			// label47
			// 
			this.label47.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.label47.Location = new System.Drawing.Point(12, 176);
			this.label47.Size = new System.Drawing.Size(40, 16);
			this.label47.Text = "Name:";
			// 
			// label48
			// 
			this.label48.Location = new System.Drawing.Point(4, 156);
			this.label48.Size = new System.Drawing.Size(64, 16);
			this.label48.Text = "Counter D:";
			// 
			// cboCounterCIcon
			// 
			this.cboCounterCIcon.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.cboCounterCIcon.Items.Add("Water");
			this.cboCounterCIcon.Items.Add("Vegetable");
			this.cboCounterCIcon.Items.Add("Dairy");
			this.cboCounterCIcon.Items.Add("Grain");
			this.cboCounterCIcon.Items.Add("Fruit");
			this.cboCounterCIcon.Items.Add("Meat");
			this.cboCounterCIcon.Items.Add("Supplements");
			this.cboCounterCIcon.Location = new System.Drawing.Point(152, 124);
			this.cboCounterCIcon.Size = new System.Drawing.Size(80, 21);
			this.cboCounterCIcon.SelectedIndexChanged += new System.EventHandler(this.cboCounterCIcon_SelectedIndexChanged);
			// 
			// label43
			// 
			this.label43.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.label43.Location = new System.Drawing.Point(120, 128);
			this.label43.Size = new System.Drawing.Size(32, 16);
			this.label43.Text = "Icon:";
			// 
			// txtCounterCName
			// 
			this.txtCounterCName.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.txtCounterCName.Location = new System.Drawing.Point(48, 124);
			this.txtCounterCName.Size = new System.Drawing.Size(68, 21);
			this.txtCounterCName.Text = "";
			this.txtCounterCName.TextChanged += new System.EventHandler(this.txtCounterCName_TextChanged);
			// 
			// label44
			// 
			this.label44.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.label44.Location = new System.Drawing.Point(12, 128);
			this.label44.Size = new System.Drawing.Size(40, 16);
			this.label44.Text = "Name:";
			// 
			// label45
			// 
			this.label45.Location = new System.Drawing.Point(4, 108);
			this.label45.Size = new System.Drawing.Size(64, 16);
			this.label45.Text = "Counter C:";
			// 
			// cboCounterBIcon
			// 
			this.cboCounterBIcon.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.cboCounterBIcon.Items.Add("Water");
			this.cboCounterBIcon.Items.Add("Vegetable");
			this.cboCounterBIcon.Items.Add("Dairy");
			this.cboCounterBIcon.Items.Add("Grain");
			this.cboCounterBIcon.Items.Add("Fruit");
			this.cboCounterBIcon.Items.Add("Meat");
			this.cboCounterBIcon.Items.Add("Supplements");
			this.cboCounterBIcon.Location = new System.Drawing.Point(152, 76);
			this.cboCounterBIcon.Size = new System.Drawing.Size(80, 21);
			this.cboCounterBIcon.SelectedIndexChanged += new System.EventHandler(this.cboCounterBIcon_SelectedIndexChanged);
			// 
			// label40
			// 
			this.label40.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.label40.Location = new System.Drawing.Point(120, 80);
			this.label40.Size = new System.Drawing.Size(32, 16);
			this.label40.Text = "Icon:";
			// 
			// txtCounterBName
			// 
			this.txtCounterBName.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.txtCounterBName.Location = new System.Drawing.Point(48, 76);
			this.txtCounterBName.Size = new System.Drawing.Size(68, 21);
			this.txtCounterBName.Text = "";
			this.txtCounterBName.TextChanged += new System.EventHandler(this.txtCounterBName_TextChanged);
			// 
			// label41
			// 
			this.label41.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.label41.Location = new System.Drawing.Point(12, 80);
			this.label41.Size = new System.Drawing.Size(40, 16);
			this.label41.Text = "Name:";
			// 
			// label42
			// 
			this.label42.Location = new System.Drawing.Point(4, 60);
			this.label42.Size = new System.Drawing.Size(64, 16);
			this.label42.Text = "Counter B:";
			// 
			// cboCounterAIcon
			// 
			this.cboCounterAIcon.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.cboCounterAIcon.Items.Add("Water");
			this.cboCounterAIcon.Items.Add("Vegetable");
			this.cboCounterAIcon.Items.Add("Dairy");
			this.cboCounterAIcon.Items.Add("Grain");
			this.cboCounterAIcon.Items.Add("Fruit");
			this.cboCounterAIcon.Items.Add("Meat");
			this.cboCounterAIcon.Items.Add("Supplements");
			this.cboCounterAIcon.Location = new System.Drawing.Point(152, 28);
			this.cboCounterAIcon.Size = new System.Drawing.Size(80, 21);
			this.cboCounterAIcon.SelectedIndexChanged += new System.EventHandler(this.cboCounterAIcon_SelectedIndexChanged);
			// 
			// label39
			// 
			this.label39.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.label39.Location = new System.Drawing.Point(120, 32);
			this.label39.Size = new System.Drawing.Size(32, 16);
			this.label39.Text = "Icon:";
			// 
			// txtCounterAName
			// 
			this.txtCounterAName.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.txtCounterAName.Location = new System.Drawing.Point(48, 28);
			this.txtCounterAName.Size = new System.Drawing.Size(68, 21);
			this.txtCounterAName.Text = "";
			this.txtCounterAName.TextChanged += new System.EventHandler(this.txtCounterAName_TextChanged);
			// 
			// label38
			// 
			this.label38.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.label38.Location = new System.Drawing.Point(12, 32);
			this.label38.Size = new System.Drawing.Size(40, 16);
			this.label38.Text = "Name:";
			// 
			// label37
			// 
			this.label37.Location = new System.Drawing.Point(4, 12);
			this.label37.Size = new System.Drawing.Size(64, 16);
			this.label37.Text = "Counter A:";
			// 
			// lblGoalDate
			// 
			this.lblGoalDate.Location = new System.Drawing.Point(83, 53);
			this.lblGoalDate.Size = new System.Drawing.Size(125, 16);
			this.lblGoalDate.Text = "lblGoalDate";
			// 
			// contextUsers
			// 
			this.contextUsers.MenuItems.Add(this.mnuNew);
			this.contextUsers.MenuItems.Add(this.mnuEdit);
			this.contextUsers.MenuItems.Add(this.mnuDelete);
			// 
			// mnuNew
			// 
			this.mnuNew.Text = "New User";
			this.mnuNew.Click += new System.EventHandler(this.mnuNew_Click);
			// 
			// mnuEdit
			// 
			this.mnuEdit.Enabled = false;
			this.mnuEdit.Text = "Edit User";
			this.mnuEdit.Click += new System.EventHandler(this.mnuEdit_Click);
			// 
			// mnuDelete
			// 
			this.mnuDelete.Enabled = false;
			this.mnuDelete.Text = "Delete User";
			this.mnuDelete.Click += new System.EventHandler(this.mnuDelete_Click);
			// 
			// UserMaintForm
			// 
			this.ClientSize = new System.Drawing.Size(242, 295);
			this.Controls.Add(this.tabControl);
			this.Menu = this.mainMenu1;
			this.MinimizeBox = false;
			this.Text = "User Maintenance";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.DetailForm_Closing);
			this.Load += new System.EventHandler(this.DetailForm_Load);

		}
		#endregion
		/// <summary>
		/// Left empty because all setup happens in InitUI.
		/// </summary>
		private void DetailForm_Load(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Any macro total other than exactly 100 replaces the stored targets with 40/20/40 and
		/// leaves the controls as they are; e.g. 30+40+30 passes, while 30+40+35=105 or 25+40+30=95
		/// falls back to the defaults.
		/// </summary>
		private void DetailForm_Closing(object sender, System.ComponentModel.CancelEventArgs e) //Part of the pop
		{
			if (udnTargetCarb.Value + udnTargetPro.Value + udnTargetFat.Value > 100)
			{
				MessageBox.Show("Your percentages can not exceed 100%, Defaults will be used!");
				maintUser.TargetCarb = 40;
				maintUser.TargetFat = 20;
				maintUser.TargetPro = 40;
			}	
			else if (udnTargetCarb.Value + udnTargetPro.Value + udnTargetFat.Value < 100)
			{
				MessageBox.Show("Your percentages can not exceed 100%, Defaults will be used!");
				maintUser.TargetCarb = 40;
				maintUser.TargetFat = 20;
				maintUser.TargetPro = 40;
			}			
			
			// Saving and hiding are shared with no other path; wrapup also cancels the close.
			wrapup(e);
		}
		
		/// <summary>
		/// Saves the record, updates the user list and active user when needed, then cancels the
		/// close so this form instance stays alive on the stack.
		/// </summary>
		private void wrapup(System.ComponentModel.CancelEventArgs e)
		{
			// One tick matches the single NextPosition call below.
			m_progress.Ticks = 1;
			m_progress.Show();
			
			// If user id was not assigned we can say this form was not used, so we do not need to update the user settings
			if (maintUser.ID != string.Empty)
			{
				m_progress.NextPosition("Saving User...");
				maintUser.UpdateUser();
				
				// A new user's name is only added to the global list after its first successful
				// UpdateUser.
				if (isNewUser)
				{
					ObtaNex.Global.UserList[maintUser.FullName] = maintUser.ID;
					isNewUser = false;
				}
			}
			
			// When the edited record is the active user, a rename must move the Global.UserList
			// key. The old name is still in ActiveUser.FullName here, because ActiveUser is
			// reloaded only afterwards.
			if (maintUser.ID == ObtaNex.Global.ActiveUser.ID)
			{
				ObtaNex.Global.UserList.Remove(ObtaNex.Global.ActiveUser.FullName);
				ObtaNex.Global.UserList[maintUser.FullName] = maintUser.ID;
				
				ObtaNex.Global.ActiveUser.LoadUser(maintUser.ID);
			}
			
			// Cancelling keeps the form from being disposed; it is hidden and popped instead.
			e.Cancel = true;
			Visible = false;
			m_progress.Hide();
			ObtaNex.App.Stack.Pop(1);
		}
		
		/// <summary>
		/// Copies maintUser into every control. Because the change handlers are attached, each
		/// assignment also writes the value back into maintUser and sets changesInProgress, which
		/// is why the flag is cleared at the end.
		/// </summary>
		private void PopulateUserFields()
		{	
			m_progress.Ticks = 2;
			m_progress.Show();
			m_progress.NextPosition("Loading User Settings...");			
			udnGender.Text = maintUser.Gender;
			txtFullName.Text = maintUser.FullName;
			
			// Both Value and Text are set for each numeric control. A stored number outside a
			// control's Minimum..Maximum range makes the Value setter throw, e.g. a Weight of 0
			// against udnWeight's minimum of 1.
			udnAge.Value = maintUser.AGE;
			udnAge.Text = maintUser.AGE.ToString();
			
			udnRHeartRate.Text = maintUser.RestingHeartRate.ToString();
			udnRHeartRate.Value = maintUser.RestingHeartRate;
			
			udnMaxHeartRate.Value = maintUser.ActiveHeartRate;
			udnMaxHeartRate.Text =  maintUser.ActiveHeartRate.ToString();
				
			udnUnitType.Text = maintUser.UnitType.ToString();
			udnSecondaryType.Text = maintUser.ReserveType.ToString();
			
			udnUnitMin.Value = (decimal)maintUser.UnitMin;
			udnUnitMin.Text = maintUser.UnitMin.ToString();
			
			udnUnitMax.Value = (decimal)maintUser.UnitMax;
			udnUnitMax.Text = maintUser.UnitMax.ToString();
			
			udnBMR.Value = (decimal)maintUser.BMR;
			udnBMR.Text = maintUser.BMR.ToString();
			
			udnReserveMin.Value = (decimal)maintUser.ReserveMin;
			udnReserveMin.Text = maintUser.ReserveMin.ToString();

			udnReserveMax.Value = (decimal)maintUser.ReserveMax;
			udnReserveMax.Text = maintUser.ReserveMax.ToString();

			udnWeight.Text = maintUser.Weight.ToString();
			udnWeight.Value = (decimal)maintUser.Weight;

			udnHeightMajor.Value = maintUser.HeightMajor;
			udnHeightMajor.Text = maintUser.HeightMajor.ToString();

			udnHeightMinor.Value = maintUser.HeightMinor;
			udnHeightMinor.Text = maintUser.HeightMinor.ToString();
			
			udnGoalWeight.Text = maintUser.GoalWeight.ToString();
			udnGoalWeight.Value = (decimal)maintUser.GoalWeight;
			
			udnTargetCarb.Text = maintUser.TargetCarb.ToString();
			udnTargetCarb.Value = (decimal)maintUser.TargetCarb;
			
			udnTargetFat.Text = maintUser.TargetFat.ToString();
			udnTargetFat.Value = (decimal)maintUser.TargetFat;
			
			udnTargetPro.Text = maintUser.TargetPro.ToString();
			udnTargetPro.Value = (decimal)maintUser.TargetPro;
			
			udnBodyFat.Value = (decimal)maintUser.BodyFat;
			udnBodyFat.Text = maintUser.BodyFat.ToString();
			
			// Text is set directly, so a stored icon name outside the item list shows as text with
			// no selected index.
			cboCounterAIcon.Text = maintUser.CounterAIcon;
			cboCounterBIcon.Text = maintUser.CounterBIcon;
			cboCounterCIcon.Text = maintUser.CounterCIcon;
			cboCounterDIcon.Text = maintUser.CounterDIcon;
			txtCounterAName.Text = maintUser.CounterAName;
			txtCounterBName.Text = maintUser.CounterBName;
			txtCounterCName.Text = maintUser.CounterCName;
			txtCounterDName.Text = maintUser.CounterDName;
			// A stored goal date that is not later than now triggers dtmGoalDate_ValueChanged,
			// which shows its message and moves the date to tomorrow.
			dtmGoalDate.Value = maintUser.GoalDate;
			
			m_progress.NextPosition("Completed...");
			m_progress.Close();
			// Must come last, after the handler side effects above have set the flag.
			changesInProgress = false;
			
		}
		
		#region iStackable members
		/// <summary>
		/// Refreshes the list and returns to the Users tab. Selecting index 0 runs
		/// tabControl_SelectedIndexChanged, which only acts on index 1.
		/// </summary>
		public void UpdateData()
		{
			LoadUsers();
			tabControl.SelectedIndex = 0;
			changesInProgress = false;
			Update();
		}		
		
		/// <summary>
		/// Hands the stack the form itself.
		/// </summary>
		public System.Windows.Forms.Form This()
		{
			return this;
		}
		#endregion
		
		#region UI
		/// <summary>
		/// Order matters: the progress control is added first so it can report while
		/// InitializeComponent builds the layout, then the runtime-only controls are swapped in.
		/// </summary>
		public void InitUI()
		{
			m_progress = new ProgressControl();
			m_progress.Height = 70;
			m_progress.Width = 200;
			// Centred horizontally and placed halfway down the form's bounds.
			m_progress.Top = Bounds.Height / 2;
			m_progress.Left = ( Width - m_progress.Width ) / 2; 
			Controls.Add(m_progress);
		
			m_progress.Ticks = 3;
			m_progress.Show();
			m_progress.NextPosition("Building Forms...");
			InitializeComponent();

			dtmGoalDate = new DateTimePicker();
			
			dtmGoalDate.Location = new System.Drawing.Point(80, 152);
			dtmGoalDate.Size = new System.Drawing.Size(136, 16);
			tabPagePersonal.Controls.Add(this.dtmGoalDate);
			// label2 is only a placeholder; the picker takes its position on the Personal tab.
			tabPagePersonal.Controls.Remove(this.label2);
			dtmGoalDate.ValueChanged += new System.EventHandler(this.dtmGoalDate_ValueChanged);
			
			UserListBox = new CustomListBoxControl();
			tabPageUsers.Controls.Remove(lblListHolder);
			tabPageUsers.Controls.Add(UserListBox);
			UserListBox.Location = new System.Drawing.Point(14, 15);
			UserListBox.Size = new System.Drawing.Size(208, 214);
			UserListBox.SetLogName = "Userlist";
			UserListBox.ImageColor = 0;
			UserListBox.DisplayData = false;
			UserListBox.DataCaption = "Age";
			// Attaches the New/Edit/Delete menu. Edit and Delete start disabled until
			// UserListBox_Click sees a selection.
			UserListBox.ContextMenu = this.contextUsers;
			UserListBox.Click += new EventHandler(UserListBox_Click);
			
			m_progress.NextPosition("Completed...");
			m_progress.Close();
		}
		
		/// <summary>
		/// Rebuilds the list from Global.Data.GetUserList, one item per row. Any exception goes to
		/// Global.HandleError instead of propagating.
		/// </summary>
		private void LoadUsers()
		{
			try
			{
				m_progress.Ticks = 3;
				m_progress.Show();
				m_progress.NextPosition("Requesting Data...");		
				UserListBox.ClearList();
				DataTable usersDT = ObtaNex.Global.Data.GetUserList();
				m_progress.NextPosition("Loading Menus...");		
				//if there are any items found, then list them
				if (usersDT.Rows.Count>0)
				{
					for(int i=0;i<usersDT.Rows.Count;i++)
					{
						string uid		= usersDT.Rows[i]["UserID"].ToString();
						string uname	= usersDT.Rows[i]["FullName"].ToString();
						// The detail line reads, for example, "Sex:Male   Age:34" for a row with
						// Gender Male and Age 34.
						string udtl		= "Sex:" + usersDT.Rows[i]["Gender"].ToString() +
										  "   Age:" + usersDT.Rows[i]["Age"].ToString();

						UserListBox.AddItem(new CustomListBoxItem(uid, uname, udtl, 0));
					}
					// Repainting is only needed when rows were added; an empty table leaves the
					// list cleared.
					UserListBox.Refresh();
					this.Refresh();
				}
				
				m_progress.NextPosition("Finished...");		
				m_progress.Hide();
			}
			catch (Exception ex)
			{
				ObtaNex.Global.HandleError(this, ex);
			}
		}
		
		
		#endregion
		
		#region events
		private void udnGender_SelectedItemChanged(object sender, System.EventArgs e)
		{
			changesInProgress = true;
			// Takes the item at SelectedIndex, which is "Female" or "Male" from the designer list.
			maintUser.Gender = (udnGender.Items[udnGender.SelectedIndex]).ToString();
		}

		private void txtFullName_TextChanged(object sender, System.EventArgs e)
		{
			changesInProgress = true;
			maintUser.FullName = txtFullName.Text;
		}

		private void udnAge_ValueChanged(object sender, System.EventArgs e)
		{
			changesInProgress = true;
			// The decimal-to-int cast truncates, but the control holds whole numbers.
			maintUser.AGE = (int)udnAge.Value;
		}

		private void udnRHeartRate_ValueChanged(object sender, System.EventArgs e)
		{
			changesInProgress = true;
			maintUser.RestingHeartRate = (int)udnRHeartRate.Value;
		}

		private void udnMaxHeartRate_ValueChanged(object sender, System.EventArgs e)
		{
			changesInProgress = true;
			maintUser.ActiveHeartRate = (int)udnMaxHeartRate.Value;
		}

		private void udnHeightMajor_ValueChanged(object sender, System.EventArgs e)
		{
			changesInProgress = true;
			maintUser.HeightMajor = (int)udnHeightMajor.Value;
		}

		private void udnHeightMinor_ValueChanged(object sender, System.EventArgs e)
		{
			changesInProgress = true;
			maintUser.HeightMinor = (int)udnHeightMinor.Value;
		}

		private void udnUnitMin_ValueChanged(object sender, System.EventArgs e)
		{
			changesInProgress = true;
			// Unit and reserve bounds are stored as double, converted from the control's decimal.
			maintUser.UnitMin = (double)udnUnitMin.Value;
		}

		private void udnUnitMax_ValueChanged(object sender, System.EventArgs e)
		{
			changesInProgress = true;
			maintUser.UnitMax = (double)udnUnitMax.Value;
		}
		
		private void udnReserveMin_ValueChanged(object sender, System.EventArgs e)
		{
			changesInProgress = true;
			maintUser.ReserveMin = (double)udnReserveMin.Value;
		}
		
		private void udnReserveMax_ValueChanged(object sender, System.EventArgs e)
		{
			changesInProgress = true;
			maintUser.ReserveMax = (double)udnReserveMax.Value;
		}

		private void udnWeight_ValueChanged(object sender, System.EventArgs e)
		{
			changesInProgress = true;
			maintUser.Weight = (double)udnWeight.Value;
		}

		/// <summary>
		/// Computes the weight for a BMI of 25: inches/39.4 gives metres, squared and times 25
		/// gives kg, and times 2.2 gives pounds, rounded. E.g. 70 in → 1.7766 m → 3.1565 × 25 =
		/// 78.91 kg → 173.6 → 174 Lbs.
		/// </summary>
		private void btnCalcIdealWeight_Click(object sender, System.EventArgs e)
		{
			double heightInIN = 0;

			heightInIN = maintUser.HeightInIN;

			string unit = " Lbs.";
			double result = System.Math.Round(25 * (heightInIN/39.4)*(heightInIN/39.4)*2.2);

			// The metric value is the rounded pound figure times 0.453592 and is not rounded
			// again: 174 → 78.925 Kg.
			if(ObtaNex.Global.Settings.GetBool("Metric"))
			{
				result = result * 0.453592;
				unit = " Kg.";
			}

			MessageBox.Show("Your Ideal Weight Based on your height is "+result.ToString()+unit);

			// Setting Value runs udnGoalWeight_ValueChanged, which stores GoalWeight and sets
			// changesInProgress.
			udnGoalWeight.Value = (decimal)result;
			udnGoalWeight.Text = result.ToString();
		}

		/// <summary>
		/// Stores the primary type and presets udnUnitMax to a default for it. That assignment runs
		/// udnUnitMax_ValueChanged, so the default also lands in maintUser.UnitMax.
		/// </summary>
		private void udnUnitType_SelectedItemChanged(object sender, System.EventArgs e)
		{
			changesInProgress = true;
			maintUser.UnitType = udnUnitType.Text;


			// Lower-casing lets the capitalised item text "Calorie" match "calorie". Text matching
			// no case leaves the maximum untouched.
			switch (udnUnitType.Text.ToLower()) 
			{
				case "calorie":
						// For calories the default maximum is the BMR from Health.calcBMR, rounded
						// to a whole number. It is computed once for Value and once more for Text.
						udnUnitMax.Value = (decimal)System.Math.Round(ObtaNex.Health.calcBMR(maintUser.WeightInKg,
																									 maintUser.HeightInCM,
																									 maintUser.AGE,
					 																				 udnGender.Text),0);
						udnUnitMax.Text = System.Convert.ToString(System.Math.Round(ObtaNex.Health.calcBMR(maintUser.WeightInKg,
																												   maintUser.HeightInCM,
																												   maintUser.AGE,
																												   udnGender.Text),0));
						break;
				case "carb":
						udnUnitMax.Value = 250;
						udnUnitMax.Text = "250";
						break;
				case "unit":
						udnUnitMax.Value = 25;
						udnUnitMax.Text = "25";
						break;
				case "fat":
						udnUnitMax.Value = 65;
						udnUnitMax.Text = "65";
						break;
				case "fiber":
						udnUnitMax.Value = 25;
						udnUnitMax.Text = "25";
						break;
				case "protein":
						udnUnitMax.Value = 50;
						udnUnitMax.Text = "50";
						break;
				case "sodium":
						udnUnitMax.Value = 2400;
						udnUnitMax.Text = "2400";
						break;
			}
			
		}

		/// <summary>
		/// Clears the stored BMR, then puts the computed value into udnBMR, whose ValueChanged
		/// handler writes it back into maintUser.BMR.
		/// </summary>
		private void btnCalcBMR_Click(object sender, System.EventArgs e)
		{
			changesInProgress = true;
			maintUser.BMR = 0;

			udnBMR.Value = (decimal)ObtaNex.Health.calcBMR(maintUser.WeightInKg,
																maintUser.HeightInCM,
																maintUser.AGE,
																udnGender.Text);

			udnBMR.Text = udnBMR.Value.ToString();

		}

		private void udnBMR_ValueChanged(object sender, System.EventArgs e)
		{
			changesInProgress = true;
			maintUser.BMR = (double)udnBMR.Value;
		}

		/// <summary>
		/// Mirrors udnUnitType_SelectedItemChanged for the secondary type and reserve maximum. The
		/// only difference is the "unit" default of 35 instead of 25.
		/// </summary>
		private void udnSecondaryType_SelectedItemChanged(object sender, System.EventArgs e)
		{
			changesInProgress = true;
			maintUser.ReserveType = udnSecondaryType.Text;

			switch (udnSecondaryType.Text.ToLower()) 
			{
				case "calorie":
						udnReserveMax.Value = (decimal)System.Math.Round(ObtaNex.Health.calcBMR(maintUser.WeightInKg,
																										maintUser.HeightInCM,
																										maintUser.AGE,
																										udnGender.Text),0);
						udnReserveMax.Text = System.Convert.ToString(System.Math.Round(ObtaNex.Health.calcBMR(maintUser.WeightInKg,
																													  maintUser.HeightInCM,
																													  maintUser.AGE,
																													  udnGender.Text),0));
						break;
				case "carb":
						udnReserveMax.Value = 250;
						udnReserveMax.Text = "250";
						break;
				case "unit":
						udnReserveMax.Value = 35;
						udnReserveMax.Text = "35";
						break;
				case "fat":
						udnReserveMax.Value = 65;
						udnReserveMax.Text = "65";
						break;
				case "fiber":
						udnReserveMax.Value = 25;
						udnReserveMax.Text = "25";
						break;
				case "protein":
						udnReserveMax.Value = 50;
						udnReserveMax.Text = "50";
						break;
				case "sodium":
						udnReserveMax.Value = 2400;
						udnReserveMax.Text = "2400";
						break;
			}
		}


		private void udnBodyFat_ValueChanged(object sender, System.EventArgs e)
		{
			changesInProgress = true;
			maintUser.BodyFat = (double)udnBodyFat.Value;
		}

		private void txtCounterAName_TextChanged(object sender, System.EventArgs e)
		{
			changesInProgress = true;
			maintUser.CounterAName = txtCounterAName.Text;
		}

		private void txtCounterBName_TextChanged(object sender, System.EventArgs e)
		{
			changesInProgress = true;
			maintUser.CounterBName = txtCounterBName.Text;
		}

		private void txtCounterCName_TextChanged(object sender, System.EventArgs e)
		{
			changesInProgress = true;
			maintUser.CounterCName = txtCounterCName.Text;
		}

		private void txtCounterDName_TextChanged(object sender, System.EventArgs e)
		{
			changesInProgress = true;
			maintUser.CounterDName = txtCounterDName.Text;
		}

		private void cboCounterAIcon_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			changesInProgress = true;
			// SelectedIndex is -1 when no list item is chosen, e.g. after Text is set to a name
			// not in the list; the stored icon then stays as it was.
			if (cboCounterAIcon.SelectedIndex > -1)
				maintUser.CounterAIcon = (cboCounterAIcon.Items[cboCounterAIcon.SelectedIndex]).ToString();
		}

		private void cboCounterBIcon_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			changesInProgress = true;
			if (cboCounterBIcon.SelectedIndex > -1)
				maintUser.CounterBIcon = (cboCounterBIcon.Items[cboCounterBIcon.SelectedIndex]).ToString();
		}

		private void cboCounterCIcon_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			changesInProgress = true;
			if (cboCounterCIcon.SelectedIndex > -1)
				maintUser.CounterCIcon = (cboCounterCIcon.Items[cboCounterCIcon.SelectedIndex]).ToString();
		}

		private void cboCounterDIcon_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			changesInProgress = true;
			if (cboCounterDIcon.SelectedIndex > -1)
				maintUser.CounterDIcon = (cboCounterDIcon.Items[cboCounterDIcon.SelectedIndex]).ToString();
		}



		/// <summary>
		/// Accepts only dates later than the current moment. Anything else is reset to tomorrow's
		/// midnight, which runs this handler again and passes, since tomorrow at 00:00 is after
		/// now.
		/// </summary>
		private void dtmGoalDate_ValueChanged(object sender, System.EventArgs e)
		{
			changesInProgress = true;
			DateTime checkDate = System.DateTime.Now;
			if (dtmGoalDate.Value.CompareTo(checkDate) > 0)
			{
				maintUser.GoalDate = dtmGoalDate.Value;
			}
			else
			{
				MessageBox.Show("Select a Date Greater than Today!");
				dtmGoalDate.Value = System.DateTime.Today.AddDays(1);
			}
		
		}

		/// <summary>
		/// Offers to save pending edits, then starts a fresh record through AddUser, loads it into
		/// the controls and opens Details &gt; Personal.
		/// </summary>
		private void mnuNew_Click(object sender, System.EventArgs e) //new user from menu
		{
			if (changesInProgress)
			{
				if( MessageBox.Show("Do you want to save the changes you have made to the current user?", 
										"Save Changes", 
										MessageBoxButtons.YesNo,
										MessageBoxIcon.Question, 
										MessageBoxDefaultButton.Button1) == DialogResult.Yes )
				{
					// Clear runs on the old record, which the new User below replaces anyway.
					maintUser.UpdateUser();
					maintUser.Clear();
					changesInProgress=false; 	
				}
				else
				{
					changesInProgress=false; 
				}
			}
			
			maintUser = new User();					// Setup New User Here	
			maintUser.AddUser();					
			// Marks the record so the first save registers its name in Global.UserList.
			isNewUser = true;


			PopulateUserFields();
			// Switching to the Details tab runs tabControl_SelectedIndexChanged, which sends the
			// user back to the list if maintUser.ID is empty.
			tabControl.SelectedIndex = 1;
			UserTabs.SelectedIndex = 0;
			
		}


		/// <summary>
		/// Enables Edit and Delete only while a list item is selected.
		/// </summary>
		private void UserListBox_Click(object sender , EventArgs e)
		{	
			if (UserListBox.SelectedItemIndex>-1)
			{
				mnuEdit.Enabled = true;
				mnuDelete.Enabled = true;
			}
			else
			{
				mnuEdit.Enabled = false;
				mnuDelete.Enabled = false;
			}
		}

		/// <summary>
		/// After the optional save, reloads the same maintUser object from the selected list item's
		/// ID and opens Details &gt; Personal.
		/// </summary>
		private void mnuEdit_Click(object sender, System.EventArgs e) //edit user from menu
		{			
			if (changesInProgress)
			{
				if( MessageBox.Show("Do you want to save the changes you have made to the current user?", 
									"Save Changes", 
										MessageBoxButtons.YesNo,
										MessageBoxIcon.Question, 
										MessageBoxDefaultButton.Button1) == DialogResult.Yes )
				{
					maintUser.UpdateUser();
					maintUser.Clear();
					changesInProgress=false; 	
				}
				else
				{
					changesInProgress=false; 
				}
			}
			
			maintUser.LoadUser(UserListBox.SelectedItemID);	// Load User Here
			PopulateUserFields();
			tabControl.SelectedIndex = 1;
			UserTabs.SelectedIndex = 0;	
		}

		/// <summary>
		/// Deletes the selected user's definition and its user, activity and food logs by ID. The
		/// active user is refused, and the confirm box defaults to No.
		/// </summary>
		private void mnuDelete_Click(object sender, System.EventArgs e) //delete user from menu
		{			
			if (UserListBox.SelectedItemIndex > -1)
			{
				if (UserListBox.SelectedItemID == ObtaNex.Global.ActiveUser.ID)
				{
					MessageBox.Show("Can Not Delete the Active User!");
					return;
				}
				
				if( MessageBox.Show("Are You Sure?", 
									"Confirm Delete", 
									MessageBoxButtons.YesNo,
									MessageBoxIcon.Exclamation, 
									MessageBoxDefaultButton.Button2) == DialogResult.Yes )
				{
					//Remove User and UserLog
					m_progress.Ticks = 5;
					// Five ticks match the four delete steps plus "Finished...".
					m_progress.Show();
					
					string userid = UserListBox.SelectedItemID;
					
					m_progress.NextPosition("Deleting Definition...");
					ObtaNex.Global.Data.Local.DeleteUser(userid);
					
					m_progress.NextPosition("Deleting UserLog...");
					ObtaNex.Global.Data.Local.DeleteUserLog(userid);
					
					m_progress.NextPosition("Deleting ActivityLog...");
					ObtaNex.Global.Data.Local.DeleteActivityLog(userid);
					
					m_progress.NextPosition("Deleting FoodLog...");
					ObtaNex.Global.Data.Local.DeleteFoodLog(userid);
					
					// The global list is keyed by full name, so the entry is removed by the item's
					// Name.
					ObtaNex.Global.UserList.Remove(UserListBox.SelectedItem.Name);
					
					m_progress.NextPosition("Finished...");		
					m_progress.Hide();
					
					LoadUsers();
					// A fresh empty record means the Details tab stays blocked until a user is
					// chosen again.
					maintUser = new User();
					
				}	
			}
			
		}


		/// <summary>
		/// Applies the same macro-percentage check as closing, saves unconditionally and returns to
		/// the refreshed list.
		/// </summary>
		private void btnSaveChanges_Click(object sender, System.EventArgs e) //save user settings
		{	

			if (udnTargetCarb.Value + udnTargetPro.Value + udnTargetFat.Value > 100)
			{
				MessageBox.Show("Your percentages can not exceed 100%, Defaults will be used!");
				maintUser.TargetCarb = 40;
				maintUser.TargetFat = 20;
				maintUser.TargetPro = 40;
			}	
			else if (udnTargetCarb.Value + udnTargetPro.Value + udnTargetFat.Value < 100)
			{
				MessageBox.Show("Your percentages can not exceed 100%, Defaults will be used!");
				maintUser.TargetCarb = 40;
				maintUser.TargetFat = 20;
				maintUser.TargetPro = 40;
			}			
				
			maintUser.UpdateUser();
			changesInProgress = false;
			if (isNewUser)
			{
				// Registration happens before the active-user check, so a new user is in
				// Global.UserList before any renaming below.
				ObtaNex.Global.UserList[maintUser.FullName] = maintUser.ID;
				isNewUser = false;
			}
			LoadUsers();
			tabControl.SelectedIndex = 0;
			if (maintUser.ID == ObtaNex.Global.ActiveUser.ID)
			{
				// Removes the old name key before adding the current one so a renamed active user
				// is not listed twice.
				ObtaNex.Global.UserList.Remove(ObtaNex.Global.ActiveUser.FullName);
				ObtaNex.Global.UserList[maintUser.FullName] = maintUser.ID;
				
				ObtaNex.Global.ActiveUser.LoadUser(maintUser.ID);
			}
		}

		/// <summary>
		/// This is the handler the designer attaches to udnWeight.ValueChanged.
		/// </summary>
		private void udnWeight_ValueChanged_1(object sender, System.EventArgs e)
		{
			changesInProgress = true;
			maintUser.Weight = (double)udnWeight.Value;
		}

		private void udnGoalWeight_ValueChanged(object sender, System.EventArgs e)
		{
			changesInProgress = true;
			maintUser.GoalWeight = (double)udnGoalWeight.Value;
		}

		private void udnTargetCarb_ValueChanged(object sender, System.EventArgs e)
		{
			changesInProgress = true;
			maintUser.TargetCarb = (double)udnTargetCarb.Value;
		}

		private void udnTargetFat_ValueChanged(object sender, System.EventArgs e)
		{
			changesInProgress = true;
			maintUser.TargetFat = (double)udnTargetFat.Value;
		}

		private void udnTargetPro_ValueChanged(object sender, System.EventArgs e)
		{
			changesInProgress = true;
			maintUser.TargetPro = (double)udnTargetPro.Value;
		}

		private void tabControl_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The Details tab needs a loaded or newly added user. Forcing index 0 re-enters this
			// handler, which then does nothing.
			if(tabControl.SelectedIndex == 1 && maintUser.ID == string.Empty)
			{
				tabControl.SelectedIndex = 0;
				MessageBox.Show("Select an Existing User to Edit, or Add A New User First.");
			}	
		}	

		#endregion
		
	} //end class
} //end namespace
