/*
 * Runs a tabbed setup wizard that collects a user's profile, body measurements, heart rates,
 * food-tracking mode, reserve choice and macronutrient percentages across eight pages: a welcome
 * page, six steps and a finish page. Most change handlers write straight into Global.ActiveUser or
 * Global.Settings as the user edits, so the profile changes live, not only at the end. InitUI must
 * run first to build the controls. Init then fills them from Global.ActiveUser while formLoaded is
 * false, so the handlers that check it stay quiet. The Finish button validates the entries, saves
 * the user, marks setup configured, pushes the main form onto App.Stack and closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;


namespace ObtaNex
{
		/// <summary>
		/// Wizard form driven through the IStackable members Init, UpdateData and This; the Next
		/// buttons only step tabSetup.SelectedIndex forward.
		/// </summary>
		public class SetupForm: Form, IStackable
	{
		/// <summary>
		/// Pages in index order: 0 welcome, 1 to 6 the steps, 7 finish; button6_Click jumps back to
		/// indexes 2 and 6 by these numbers.
		/// </summary>
		private System.Windows.Forms.TabControl tabSetup;
		private System.Windows.Forms.TabPage tabWelcome;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.TabPage tabPage2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.DomainUpDown udnGender;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.NumericUpDown udnAge;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox txtFirstName;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Button button2;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Button button3;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Button button4;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.NumericUpDown udnGoalWeight;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.NumericUpDown udnWeight;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.Label label14;
		private System.Windows.Forms.NumericUpDown udnHeightMinor;
		private System.Windows.Forms.NumericUpDown udnHeightMajor;
		private System.Windows.Forms.Label label15;
		private System.Windows.Forms.Label label16;
		private System.Windows.Forms.Label label17;
		private System.Windows.Forms.Label label18;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.RadioButton radioButton1;
		private System.Windows.Forms.RadioButton radioButton2;
		private System.Windows.Forms.Label label19;
		private System.Windows.Forms.Label label20;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Label label21;
		private System.Windows.Forms.Label label22;
		private System.Windows.Forms.RadioButton radioButton3;
		private System.Windows.Forms.RadioButton radioButton4;
		private System.Windows.Forms.Label label23;
		private System.Windows.Forms.Button button5;
		private System.Windows.Forms.Label label24;
		private System.Windows.Forms.Label label25;
		private System.Windows.Forms.Label label27;
		private System.Windows.Forms.Button button6;
		private System.Windows.Forms.TabPage tabPage1;
		/// <summary>
		/// Soft input panel, toggled on and off by tapping the name box.
		/// </summary>
		private Microsoft.WindowsCE.Forms.InputPanel inputPanel1;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.TabPage tabPage4;
		private System.Windows.Forms.TabPage tabPage5;
		private System.Windows.Forms.TabPage tabPage3;
		private System.Windows.Forms.Label label29;
		private System.Windows.Forms.Button button7;
		private System.Windows.Forms.Label label30;
		private System.Windows.Forms.NumericUpDown udnBodyFat;
		private System.Windows.Forms.Label label28;
		private System.Windows.Forms.NumericUpDown udnMaxHeartRate;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.NumericUpDown udnRHeartRate;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.Label label31;
		private System.Windows.Forms.Label lblGoalDate;
		/// <summary>
		/// Created in Init rather than InitializeComponent, and placed on Step 2 where label5 was.
		/// </summary>
		private DateTimePicker dtmGoalDate;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.TextBox txtRegCode;
		private System.Windows.Forms.Label label26;
		private System.Windows.Forms.Label label32;
		private System.Windows.Forms.TabPage tabPage7;
		private System.Windows.Forms.TabPage tabPage6;
		private System.Windows.Forms.Label label33;
		private System.Windows.Forms.Button button8;
		private System.Windows.Forms.Label label34;
		private System.Windows.Forms.NumericUpDown udnTargetCarb;
		private System.Windows.Forms.Label label35;
		private System.Windows.Forms.Label label36;
		private System.Windows.Forms.NumericUpDown udnTargetFat;
		private System.Windows.Forms.Label label37;
		private System.Windows.Forms.NumericUpDown udnTargetPro;
		/// <summary>
		/// False while Init copies stored values into the controls; the goal-weight, goal-date and
		/// tracking-mode handlers check it so that loading neither shows message boxes nor
		/// overwrites the goal weight.
		/// </summary>
		private bool formLoaded = false;
		/// <summary>
		/// Set only by a successful Finish; OnClosing warns the user when it is still false.
		/// </summary>
		private bool configured = false;

		#region IStackForm Members

		/// <summary>
		/// Loads the active user's stored values into the controls and shows the form; the controls
		/// must already exist, so InitUI has to have run.
		/// </summary>
		public void Init()
		{
			// Each call creates another picker, adds it to Step 2 and removes the label5
			// placeholder.
			this.dtmGoalDate= new DateTimePicker();
			this.tabPage2.Controls.Add(this.dtmGoalDate);
			this.tabPage2.Controls.Remove(this.label5);
			this.dtmGoalDate.Location = new System.Drawing.Point(108, 164);
			this.dtmGoalDate.Size = new System.Drawing.Size(120, 16);
			this.dtmGoalDate.ValueChanged += new System.EventHandler(this.dtmGoalDate_ValueChanged);
			this.formLoaded = false;
			this.tabSetup.SelectedIndex = 0;//always start at the first tab
			udnGender.Text = Global.ActiveUser.Gender;
			txtFirstName.Text = Global.ActiveUser.FullName;
			udnAge.Text = Global.ActiveUser.AGE.ToString();
			udnAge.Value = Global.ActiveUser.AGE;
			udnWeight.Text = Global.ActiveUser.Weight.ToString();
			udnWeight.Value = (decimal)Global.ActiveUser.Weight;
			udnGoalWeight.Text = Global.ActiveUser.GoalWeight.ToString();
			udnGoalWeight.Value =(decimal)Global.ActiveUser.GoalWeight;
			udnBodyFat.Value = (decimal)Global.ActiveUser.BodyFat;
			udnBodyFat.Text= Global.ActiveUser.BodyFat.ToString();
			udnHeightMajor.Value = Global.ActiveUser.HeightMajor;
			udnHeightMinor.Value = Global.ActiveUser.HeightMinor;
			udnHeightMajor.Text = Global.ActiveUser.HeightMajor.ToString();
			udnHeightMinor.Text= Global.ActiveUser.HeightMinor.ToString();
			udnRHeartRate.Value =Global.ActiveUser.RestingHeartRate;
			udnRHeartRate.Text = Global.ActiveUser.RestingHeartRate.ToString();
			udnMaxHeartRate.Value = Global.ActiveUser.ActiveHeartRate;
			udnMaxHeartRate.Text = Global.ActiveUser.ActiveHeartRate.ToString();
			dtmGoalDate.Value = Global.ActiveUser.GoalDate;
			// A UnitType of "unit" (any case) selects the food-units option; any other value
			// selects calories.
			if(Global.ActiveUser.UnitType.ToLower() == "unit")
			{
				this.radioButton2.Checked = true;
			}
			else
			{
				this.radioButton1.Checked = true;;
			}
			// A ReserveType of "unit" selects the reserve allowance option, otherwise the
			// secondary nutrient option. radioButton3's handler has no formLoaded check, so
			// checking it here still shows its message box.
			if(Global.ActiveUser.ReserveType.ToLower() == "unit")
			{
				this.radioButton3.Checked = true;
			}
			else
			{
				this.radioButton4.Checked = true;
			}

			// Set before Show, so every edit from here on goes through the handlers' full paths.
			this.formLoaded = true;
			this.Show();
		}

		/// <summary>
		/// Shows the warning when Finish never completed, then hides the form; e is not cancelled.
		/// </summary>
		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			if(!configured)
			{
				MessageBox.Show("Achieve Is not fully configured and will need to be completed next time the application is started!","Cunfigure");
			}
			wrapup(e);
		}
		/// <summary>
		/// Hides the form as it closes.
		/// </summary>
		/// <param name="e"></param>
		private void wrapup(System.ComponentModel.CancelEventArgs e)
		{
			this.Visible= false;
		}

		/// <summary>
		/// Refills every control from the active user by rerunning Init, then clears the wait
		/// cursor.
		/// </summary>
		public void UpdateData()
		{
			this.Init();
			WaitCursor.Show(false);
		}

		public System.Windows.Forms.Form This()
		{
			return this as Form;
		}
	
		#endregion
		
		protected override void OnActivated(EventArgs e)
		{
			base.OnActivated (e);
		}


		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources  = new System.Resources.ResourceManager(typeof(SetupForm));
			this.tabSetup = new System.Windows.Forms.TabControl();
			this.tabWelcome = new System.Windows.Forms.TabPage();
			this.button1 = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.tabPage1 = new System.Windows.Forms.TabPage();
			this.button2 = new System.Windows.Forms.Button();
			this.label7 = new System.Windows.Forms.Label();
			this.udnGender = new System.Windows.Forms.DomainUpDown();
			this.label3 = new System.Windows.Forms.Label();
			this.udnAge = new System.Windows.Forms.NumericUpDown();
			this.label4 = new System.Windows.Forms.Label();
			this.txtFirstName = new System.Windows.Forms.TextBox();
			this.label6 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.tabPage2 = new System.Windows.Forms.TabPage();
			this.label5 = new System.Windows.Forms.Label();
			this.label31 = new System.Windows.Forms.Label();
			this.label17 = new System.Windows.Forms.Label();
			this.label16 = new System.Windows.Forms.Label();
			this.udnGoalWeight = new System.Windows.Forms.NumericUpDown();
			this.label10 = new System.Windows.Forms.Label();
			this.udnWeight = new System.Windows.Forms.NumericUpDown();
			this.label13 = new System.Windows.Forms.Label();
			this.label14 = new System.Windows.Forms.Label();
			this.udnHeightMinor = new System.Windows.Forms.NumericUpDown();
			this.udnHeightMajor = new System.Windows.Forms.NumericUpDown();
			this.label15 = new System.Windows.Forms.Label();
			this.button3 = new System.Windows.Forms.Button();
			this.label8 = new System.Windows.Forms.Label();
			this.tabPage3 = new System.Windows.Forms.TabPage();
			this.udnBodyFat = new System.Windows.Forms.NumericUpDown();
			this.label28 = new System.Windows.Forms.Label();
			this.udnMaxHeartRate = new System.Windows.Forms.NumericUpDown();
			this.label11 = new System.Windows.Forms.Label();
			this.udnRHeartRate = new System.Windows.Forms.NumericUpDown();
			this.label12 = new System.Windows.Forms.Label();
			this.label29 = new System.Windows.Forms.Label();
			this.button7 = new System.Windows.Forms.Button();
			this.label30 = new System.Windows.Forms.Label();
			this.tabPage4 = new System.Windows.Forms.TabPage();
			this.panel1 = new System.Windows.Forms.Panel();
			this.label20 = new System.Windows.Forms.Label();
			this.label19 = new System.Windows.Forms.Label();
			this.radioButton2 = new System.Windows.Forms.RadioButton();
			this.radioButton1 = new System.Windows.Forms.RadioButton();
			this.label18 = new System.Windows.Forms.Label();
			this.button4 = new System.Windows.Forms.Button();
			this.label9 = new System.Windows.Forms.Label();
			this.tabPage5 = new System.Windows.Forms.TabPage();
			this.panel2 = new System.Windows.Forms.Panel();
			this.label21 = new System.Windows.Forms.Label();
			this.label22 = new System.Windows.Forms.Label();
			this.radioButton3 = new System.Windows.Forms.RadioButton();
			this.radioButton4 = new System.Windows.Forms.RadioButton();
			this.label23 = new System.Windows.Forms.Label();
			this.button5 = new System.Windows.Forms.Button();
			this.label24 = new System.Windows.Forms.Label();
			this.tabPage6 = new System.Windows.Forms.TabPage();
			this.label37 = new System.Windows.Forms.Label();
			this.udnTargetPro = new System.Windows.Forms.NumericUpDown();
			this.label36 = new System.Windows.Forms.Label();
			this.udnTargetFat = new System.Windows.Forms.NumericUpDown();
			this.label35 = new System.Windows.Forms.Label();
			this.udnTargetCarb = new System.Windows.Forms.NumericUpDown();
			this.label33 = new System.Windows.Forms.Label();
			this.button8 = new System.Windows.Forms.Button();
			this.label34 = new System.Windows.Forms.Label();
			this.tabPage7 = new System.Windows.Forms.TabPage();
			this.label32 = new System.Windows.Forms.Label();
			this.label26 = new System.Windows.Forms.Label();
			this.txtRegCode = new System.Windows.Forms.TextBox();
			this.button6 = new System.Windows.Forms.Button();
			this.label27 = new System.Windows.Forms.Label();
			this.label25 = new System.Windows.Forms.Label();
			this.lblGoalDate = new System.Windows.Forms.Label();
			this.inputPanel1 = new Microsoft.WindowsCE.Forms.InputPanel();
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			// 
			// tabSetup
			// 
			this.tabSetup.Controls.Add(this.tabWelcome);
			this.tabSetup.Controls.Add(this.tabPage1);
			this.tabSetup.Controls.Add(this.tabPage2);
			this.tabSetup.Controls.Add(this.tabPage3);
			this.tabSetup.Controls.Add(this.tabPage4);
			this.tabSetup.Controls.Add(this.tabPage5);
			this.tabSetup.Controls.Add(this.tabPage6);
			this.tabSetup.Controls.Add(this.tabPage7);
			this.tabSetup.SelectedIndex = 0;
			this.tabSetup.Size = new System.Drawing.Size(250, 264);
			this.tabSetup.SelectedIndexChanged += new System.EventHandler(this.tabSetup_SelectedIndexChanged);
			// 
			// tabWelcome
			// 
			this.tabWelcome.Controls.Add(this.button1);
			this.tabWelcome.Controls.Add(this.label1);
			this.tabWelcome.Controls.Add(this.pictureBox1);
			this.tabWelcome.Location = new System.Drawing.Point(4, 4);
			this.tabWelcome.Size = new System.Drawing.Size(242, 238);
			this.tabWelcome.Text = "Welcome!";
			// 
			// button1
			// 
			this.button1.Location = new System.Drawing.Point(184, 212);
			this.button1.Size = new System.Drawing.Size(44, 20);
			this.button1.Text = "Next";
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.label1.ForeColor = System.Drawing.Color.DarkBlue;
			this.label1.Location = new System.Drawing.Point(20, 204);
			this.label1.Size = new System.Drawing.Size(140, 28);
			this.label1.Text = "*Click 'Next' to begin the Achieve Setup Wizard...";
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(28, 8);
			this.pictureBox1.Size = new System.Drawing.Size(184, 180);
			this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			// 
			// tabPage1
			// 
			this.tabPage1.Controls.Add(this.button2);
			this.tabPage1.Controls.Add(this.label7);
			this.tabPage1.Controls.Add(this.udnGender);
			this.tabPage1.Controls.Add(this.label3);
			this.tabPage1.Controls.Add(this.udnAge);
			this.tabPage1.Controls.Add(this.label4);
			this.tabPage1.Controls.Add(this.txtFirstName);
			this.tabPage1.Controls.Add(this.label6);
			this.tabPage1.Controls.Add(this.label2);
			this.tabPage1.Location = new System.Drawing.Point(4, 4);
			this.tabPage1.Size = new System.Drawing.Size(242, 238);
			this.tabPage1.Text = "Step 1";
			this.tabPage1.EnabledChanged += new System.EventHandler(this.tabPage1_EnabledChanged);
			// 
			// button2
			// 
			this.button2.Location = new System.Drawing.Point(184, 208);
			this.button2.Size = new System.Drawing.Size(44, 20);
			this.button2.Text = "Next";
			this.button2.Click += new System.EventHandler(this.button2_Click);
			// 
			// label7
			// 
			this.label7.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.label7.ForeColor = System.Drawing.Color.DarkBlue;
			this.label7.Location = new System.Drawing.Point(20, 200);
			this.label7.Size = new System.Drawing.Size(140, 28);
			this.label7.Text = "*Click 'Next' to continue the Achieve Setup Wizard...";
			// 
			// udnGender
			// 
			this.udnGender.Items.Add("Female");
			this.udnGender.Items.Add("Male");
			this.udnGender.Location = new System.Drawing.Point(85, 80);
			this.udnGender.ReadOnly = true;
			this.udnGender.Text = "Male";
			this.udnGender.SelectedItemChanged += new System.EventHandler(this.udnGender_SelectedItemChanged);
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(13, 80);
			this.label3.Size = new System.Drawing.Size(48, 16);
			this.label3.Text = "Gender:";
			// 
			// udnAge
			// 
			this.udnAge.Location = new System.Drawing.Point(86, 132);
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
			this.label4.Location = new System.Drawing.Point(13, 134);
			this.label4.Size = new System.Drawing.Size(32, 16);
			this.label4.Text = "Age:";
			// 
			// txtFirstName
			// 
			this.txtFirstName.Location = new System.Drawing.Point(85, 104);
			this.txtFirstName.Size = new System.Drawing.Size(144, 22);
			this.txtFirstName.Text = "John";
			this.txtFirstName.TextChanged += new System.EventHandler(this.txtFirstName_TextChanged);
			this.txtFirstName.Click += new System.EventHandler(this.txtFirstName_Click);
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(13, 104);
			this.label6.Size = new System.Drawing.Size(72, 16);
			this.label6.Text = "Full Name:";
			// 
			// label2
			// 
			this.label2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.label2.Location = new System.Drawing.Point(4, 4);
			this.label2.Size = new System.Drawing.Size(232, 60);
			this.label2.Text = "First, We need to get some basic personal information about you to personalize th" +
				"e application, Please fill in the following information...";
			this.label2.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.label2.ParentChanged += new System.EventHandler(this.label2_ParentChanged);
			// 
			// tabPage2
			// 
			this.tabPage2.Controls.Add(this.label5);
			this.tabPage2.Controls.Add(this.label31);
			this.tabPage2.Controls.Add(this.label17);
			this.tabPage2.Controls.Add(this.label16);
			this.tabPage2.Controls.Add(this.udnGoalWeight);
			this.tabPage2.Controls.Add(this.label10);
			this.tabPage2.Controls.Add(this.udnWeight);
			this.tabPage2.Controls.Add(this.label13);
			this.tabPage2.Controls.Add(this.label14);
			this.tabPage2.Controls.Add(this.udnHeightMinor);
			this.tabPage2.Controls.Add(this.udnHeightMajor);
			this.tabPage2.Controls.Add(this.label15);
			this.tabPage2.Controls.Add(this.button3);
			this.tabPage2.Controls.Add(this.label8);
			this.tabPage2.Location = new System.Drawing.Point(4, 4);
			this.tabPage2.Size = new System.Drawing.Size(242, 238);
			this.tabPage2.Text = "Step 2";
			this.tabPage2.EnabledChanged += new System.EventHandler(this.tabPage2_EnabledChanged);
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(108, 172);
			this.label5.Size = new System.Drawing.Size(120, 16);
			this.label5.Text = "label5";
			// 
			// label31
			// 
			this.label31.Location = new System.Drawing.Point(12, 172);
			this.label31.Size = new System.Drawing.Size(88, 16);
			this.label31.Text = "Your Goal Date";
			// 
			// label17
			// 
			this.label17.Location = new System.Drawing.Point(220, 76);
			this.label17.Size = new System.Drawing.Size(20, 16);
			this.label17.Text = "In.";
			// 
			// label16
			// 
			this.label16.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.label16.Location = new System.Drawing.Point(5, 12);
			this.label16.Size = new System.Drawing.Size(232, 48);
			this.label16.Text = "What is your Weight Loss Goal? Using your Height to help determine your ideal w" +
				"eight, Please enter the folowing values.";
			this.label16.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// udnGoalWeight
			// 
			this.udnGoalWeight.Location = new System.Drawing.Point(161, 136);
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
																												 120,
																												 0,
																												 0,
																												 0});
			this.udnGoalWeight.TextChanged += new System.EventHandler(this.udnGoalWeight_ValueChanged);
			this.udnGoalWeight.ValueChanged += new System.EventHandler(this.udnGoalWeight_ValueChanged);
			// 
			// label10
			// 
			this.label10.Location = new System.Drawing.Point(44, 140);
			this.label10.Size = new System.Drawing.Size(100, 16);
			this.label10.Text = "Your Goal Weight";
			// 
			// udnWeight
			// 
			this.udnWeight.Location = new System.Drawing.Point(161, 104);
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
																											 150,
																											 0,
																											 0,
																											 0});
			this.udnWeight.TextChanged += new System.EventHandler(this.udnWeight_ValueChanged);
			this.udnWeight.ValueChanged += new System.EventHandler(this.udnWeight_ValueChanged);
			// 
			// label13
			// 
			this.label13.Location = new System.Drawing.Point(56, 104);
			this.label13.Size = new System.Drawing.Size(88, 16);
			this.label13.Text = "Today\'s Weight";
			// 
			// label14
			// 
			this.label14.Location = new System.Drawing.Point(137, 76);
			this.label14.Size = new System.Drawing.Size(20, 16);
			this.label14.Text = "Ft.";
			// 
			// udnHeightMinor
			// 
			this.udnHeightMinor.Location = new System.Drawing.Point(161, 72);
			this.udnHeightMinor.Maximum = new decimal(new int[] {
																													11,
																													0,
																													0,
																													0});
			this.udnHeightMinor.ReadOnly = true;
			this.udnHeightMinor.Size = new System.Drawing.Size(56, 20);
			this.udnHeightMinor.Value = new decimal(new int[] {
																													9,
																													0,
																													0,
																													0});
			this.udnHeightMinor.TextChanged += new System.EventHandler(this.udnHeightMinor_ValueChanged);
			this.udnHeightMinor.ValueChanged += new System.EventHandler(this.udnHeightMinor_ValueChanged);
			// 
			// udnHeightMajor
			// 
			this.udnHeightMajor.Location = new System.Drawing.Point(81, 72);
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
																													5,
																													0,
																													0,
																													0});
			this.udnHeightMajor.TextChanged += new System.EventHandler(this.udnHeightMajor_ValueChanged);
			this.udnHeightMajor.ValueChanged += new System.EventHandler(this.udnHeightMajor_ValueChanged);
			// 
			// label15
			// 
			this.label15.Location = new System.Drawing.Point(18, 72);
			this.label15.Size = new System.Drawing.Size(48, 16);
			this.label15.Text = "Height:";
			// 
			// button3
			// 
			this.button3.Location = new System.Drawing.Point(184, 208);
			this.button3.Size = new System.Drawing.Size(44, 20);
			this.button3.Text = "Next";
			this.button3.Click += new System.EventHandler(this.button3_Click);
			// 
			// label8
			// 
			this.label8.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.label8.ForeColor = System.Drawing.Color.DarkBlue;
			this.label8.Location = new System.Drawing.Point(20, 204);
			this.label8.Size = new System.Drawing.Size(140, 28);
			this.label8.Text = "*Click 'Next' to continue the Achieve Setup Wizard...";
			// 
			// tabPage3
			// 
			this.tabPage3.Controls.Add(this.udnBodyFat);
			this.tabPage3.Controls.Add(this.label28);
			this.tabPage3.Controls.Add(this.udnMaxHeartRate);
			this.tabPage3.Controls.Add(this.label11);
			this.tabPage3.Controls.Add(this.udnRHeartRate);
			this.tabPage3.Controls.Add(this.label12);
			this.tabPage3.Controls.Add(this.label29);
			this.tabPage3.Controls.Add(this.button7);
			this.tabPage3.Controls.Add(this.label30);
			this.tabPage3.Location = new System.Drawing.Point(4, 4);
			this.tabPage3.Size = new System.Drawing.Size(242, 238);
			this.tabPage3.Text = "Step 3";
			// 
			// udnBodyFat
			// 
			this.udnBodyFat.Location = new System.Drawing.Point(159, 96);
			this.udnBodyFat.ReadOnly = true;
			this.udnBodyFat.Size = new System.Drawing.Size(56, 20);
			this.udnBodyFat.ValueChanged += new System.EventHandler(this.udnBodyFat_ValueChanged);
			// 
			// label28
			// 
			this.label28.Location = new System.Drawing.Point(16, 96);
			this.label28.Size = new System.Drawing.Size(136, 16);
			this.label28.Text = "Your % Body Fat Today";
			// 
			// udnMaxHeartRate
			// 
			this.udnMaxHeartRate.Location = new System.Drawing.Point(144, 160);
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
																													 150,
																													 0,
																													 0,
																													 0});
			this.udnMaxHeartRate.ValueChanged += new System.EventHandler(this.udnMaxHeartRate_ValueChanged_1);
			// 
			// label11
			// 
			this.label11.Location = new System.Drawing.Point(18, 160);
			this.label11.Size = new System.Drawing.Size(104, 16);
			this.label11.Text = "Active(max) HeartRate";
			// 
			// udnRHeartRate
			// 
			this.udnRHeartRate.Location = new System.Drawing.Point(144, 128);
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
			this.udnRHeartRate.Value = new decimal(new int[] {
																												 70,
																												 0,
																												 0,
																												 0});
			this.udnRHeartRate.ValueChanged += new System.EventHandler(this.udnRHeartRate_ValueChanged_1);
			// 
			// label12
			// 
			this.label12.Location = new System.Drawing.Point(18, 128);
			this.label12.Size = new System.Drawing.Size(104, 16);
			this.label12.Text = "Resting HeartRate";
			// 
			// label29
			// 
			this.label29.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.label29.Location = new System.Drawing.Point(5, 7);
			this.label29.Size = new System.Drawing.Size(232, 81);
			this.label29.Text = "Next we need some baseline metabolic measurements. Your max Heart Rate has been " +
				"calculated from your age and weight, use it as a starting point only! Adjust the" +
				" values to your physical capabilities.";
			this.label29.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// button7
			// 
			this.button7.Location = new System.Drawing.Point(184, 207);
			this.button7.Size = new System.Drawing.Size(44, 20);
			this.button7.Text = "Next";
			this.button7.Click += new System.EventHandler(this.button7_Click);
			// 
			// label30
			// 
			this.label30.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.label30.ForeColor = System.Drawing.Color.DarkBlue;
			this.label30.Location = new System.Drawing.Point(20, 203);
			this.label30.Size = new System.Drawing.Size(140, 28);
			this.label30.Text = "*Click 'Next' to continue the Achieve Setup Wizard...";
			// 
			// tabPage4
			// 
			this.tabPage4.Controls.Add(this.panel1);
			this.tabPage4.Controls.Add(this.label18);
			this.tabPage4.Controls.Add(this.button4);
			this.tabPage4.Controls.Add(this.label9);
			this.tabPage4.Location = new System.Drawing.Point(4, 4);
			this.tabPage4.Size = new System.Drawing.Size(242, 238);
			this.tabPage4.Text = "Step 4";
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.label20);
			this.panel1.Controls.Add(this.label19);
			this.panel1.Controls.Add(this.radioButton2);
			this.panel1.Controls.Add(this.radioButton1);
			this.panel1.Location = new System.Drawing.Point(8, 80);
			this.panel1.Size = new System.Drawing.Size(232, 96);
			// 
			// label20
			// 
			this.label20.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.label20.ForeColor = System.Drawing.Color.Red;
			this.label20.Location = new System.Drawing.Point(12, 68);
			this.label20.Size = new System.Drawing.Size(224, 16);
			this.label20.Text = "(can be customized after wizard completes)";
			// 
			// label19
			// 
			this.label19.Location = new System.Drawing.Point(100, 32);
			this.label19.Size = new System.Drawing.Size(28, 16);
			this.label19.Text = "-or-";
			// 
			// radioButton2
			// 
			this.radioButton2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.radioButton2.Location = new System.Drawing.Point(8, 48);
			this.radioButton2.Size = new System.Drawing.Size(216, 20);
			this.radioButton2.Text = "I track food \"units\" Consumed daily";
			this.radioButton2.CheckedChanged += new System.EventHandler(this.radioButton2_CheckedChanged);
			// 
			// radioButton1
			// 
			this.radioButton1.Checked = true;
			this.radioButton1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.radioButton1.Location = new System.Drawing.Point(8, 12);
			this.radioButton1.Size = new System.Drawing.Size(220, 20);
			this.radioButton1.Text = "I track Calories Consumed daily";
			this.radioButton1.CheckedChanged += new System.EventHandler(this.radioButton1_CheckedChanged);
			// 
			// label18
			// 
			this.label18.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.label18.Location = new System.Drawing.Point(5, 12);
			this.label18.Size = new System.Drawing.Size(232, 60);
			this.label18.Text = "This software will help track your daily food intake by monitoring a food nutrie" +
				"nt or a equivalent food \"Units\", How Do You Track the Food You Eat?";
			this.label18.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// button4
			// 
			this.button4.Location = new System.Drawing.Point(184, 208);
			this.button4.Size = new System.Drawing.Size(44, 20);
			this.button4.Text = "Next";
			this.button4.Click += new System.EventHandler(this.button4_Click);
			// 
			// label9
			// 
			this.label9.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.label9.ForeColor = System.Drawing.Color.DarkBlue;
			this.label9.Location = new System.Drawing.Point(20, 200);
			this.label9.Size = new System.Drawing.Size(140, 28);
			this.label9.Text = "*Click 'Next' to continue the Achieve Setup Wizard...";
			// 
			// tabPage5
			// 
			this.tabPage5.Controls.Add(this.panel2);
			this.tabPage5.Controls.Add(this.label23);
			this.tabPage5.Controls.Add(this.button5);
			this.tabPage5.Controls.Add(this.label24);
			this.tabPage5.Location = new System.Drawing.Point(4, 4);
			this.tabPage5.Size = new System.Drawing.Size(242, 238);
			this.tabPage5.Text = "Step 5";
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.label21);
			this.panel2.Controls.Add(this.label22);
			this.panel2.Controls.Add(this.radioButton3);
			this.panel2.Controls.Add(this.radioButton4);
			this.panel2.Location = new System.Drawing.Point(7, 88);
			this.panel2.Size = new System.Drawing.Size(232, 84);
			// 
			// label21
			// 
			this.label21.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.label21.ForeColor = System.Drawing.Color.Red;
			this.label21.Location = new System.Drawing.Point(12, 60);
			this.label21.Size = new System.Drawing.Size(224, 16);
			this.label21.Text = "(can be customized after wizard completes)";
			// 
			// label22
			// 
			this.label22.Location = new System.Drawing.Point(100, 24);
			this.label22.Size = new System.Drawing.Size(28, 16);
			this.label22.Text = "-or-";
			// 
			// radioButton3
			// 
			this.radioButton3.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.radioButton3.Location = new System.Drawing.Point(8, 40);
			this.radioButton3.Size = new System.Drawing.Size(216, 20);
			this.radioButton3.Text = "Make Reserve Allowance for Primary.";
			this.radioButton3.CheckedChanged += new System.EventHandler(this.radioButton3_CheckedChanged);
			// 
			// radioButton4
			// 
			this.radioButton4.Checked = true;
			this.radioButton4.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.radioButton4.Location = new System.Drawing.Point(8, 4);
			this.radioButton4.Size = new System.Drawing.Size(220, 20);
			this.radioButton4.Text = "I Want to track A Secondary Nutrient.";
			this.radioButton4.CheckedChanged += new System.EventHandler(this.radioButton4_CheckedChanged);
			// 
			// label23
			// 
			this.label23.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.label23.Location = new System.Drawing.Point(4, 8);
			this.label23.Size = new System.Drawing.Size(232, 68);
			this.label23.Text = "In adition to Tracking a Primary Nutrient, You have the option to track a Seconda" +
				"ry Nutrient or provide a reserve allowance for the Primary Nutrient. Please sele" +
				"ct your preference...";
			this.label23.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// button5
			// 
			this.button5.Location = new System.Drawing.Point(184, 208);
			this.button5.Size = new System.Drawing.Size(44, 20);
			this.button5.Text = "Next";
			this.button5.Click += new System.EventHandler(this.button5_Click);
			// 
			// label24
			// 
			this.label24.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.label24.ForeColor = System.Drawing.Color.DarkBlue;
			this.label24.Location = new System.Drawing.Point(20, 200);
			this.label24.Size = new System.Drawing.Size(140, 28);
			this.label24.Text = "*Click 'Next' to continue the Achieve Setup Wizard...";
			// 
			// tabPage6
			// 
			this.tabPage6.Controls.Add(this.label37);
			this.tabPage6.Controls.Add(this.udnTargetPro);
			this.tabPage6.Controls.Add(this.label36);
			this.tabPage6.Controls.Add(this.udnTargetFat);
			this.tabPage6.Controls.Add(this.label35);
			this.tabPage6.Controls.Add(this.udnTargetCarb);
			this.tabPage6.Controls.Add(this.label33);
			this.tabPage6.Controls.Add(this.button8);
			this.tabPage6.Controls.Add(this.label34);
			this.tabPage6.Location = new System.Drawing.Point(4, 4);
			this.tabPage6.Size = new System.Drawing.Size(242, 238);
			this.tabPage6.Text = "Step 6";
			// 
			// label37
			// 
			this.label37.Location = new System.Drawing.Point(32, 168);
			this.label37.Text = "% Proteins";
			// 
			// udnTargetPro
			// 
			this.udnTargetPro.Increment = new decimal(new int[] {
																														 5,
																														 0,
																														 0,
																														 0});
			this.udnTargetPro.Location = new System.Drawing.Point(152, 168);
			this.udnTargetPro.ReadOnly = true;
			this.udnTargetPro.Size = new System.Drawing.Size(56, 20);
			this.udnTargetPro.Value = new decimal(new int[] {
																												30,
																												0,
																												0,
																												0});
			this.udnTargetPro.ValueChanged += new System.EventHandler(this.udnTargetPro_ValueChanged);
			// 
			// label36
			// 
			this.label36.Location = new System.Drawing.Point(32, 136);
			this.label36.Text = "% Fats";
			// 
			// udnTargetFat
			// 
			this.udnTargetFat.Increment = new decimal(new int[] {
																														 5,
																														 0,
																														 0,
																														 0});
			this.udnTargetFat.Location = new System.Drawing.Point(152, 136);
			this.udnTargetFat.ReadOnly = true;
			this.udnTargetFat.Size = new System.Drawing.Size(56, 20);
			this.udnTargetFat.Value = new decimal(new int[] {
																												40,
																												0,
																												0,
																												0});
			this.udnTargetFat.ValueChanged += new System.EventHandler(this.udnTargetFat_ValueChanged);
			// 
			// label35
			// 
			this.label35.Location = new System.Drawing.Point(32, 104);
			this.label35.Text = "% Carbohydrates";
			// 
			// udnTargetCarb
			// 
			this.udnTargetCarb.Increment = new decimal(new int[] {
																															5,
																															0,
																															0,
																															0});
			this.udnTargetCarb.Location = new System.Drawing.Point(152, 104);
			this.udnTargetCarb.ReadOnly = true;
			this.udnTargetCarb.Size = new System.Drawing.Size(56, 20);
			this.udnTargetCarb.Value = new decimal(new int[] {
																												 30,
																												 0,
																												 0,
																												 0});
			this.udnTargetCarb.ValueChanged += new System.EventHandler(this.udnTargetCarb_ValueChanged);
			// 
			// label33
			// 
			this.label33.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.label33.Location = new System.Drawing.Point(5, 9);
			this.label33.Size = new System.Drawing.Size(232, 79);
			this.label33.Text = "Does your diet target macronutrient zones? Your performance can be evaluated bas" +
				"ed on that ratio. Enter the percentage of Carbohydrates to Fat to Protein ratio " +
				"below or, accept the default \"balanced diet\" ratio as your entry.";
			this.label33.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// button8
			// 
			this.button8.Location = new System.Drawing.Point(185, 209);
			this.button8.Size = new System.Drawing.Size(44, 20);
			this.button8.Text = "Next";
			this.button8.Click += new System.EventHandler(this.button8_Click);
			// 
			// label34
			// 
			this.label34.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.label34.ForeColor = System.Drawing.Color.DarkBlue;
			this.label34.Location = new System.Drawing.Point(21, 201);
			this.label34.Size = new System.Drawing.Size(140, 28);
			this.label34.Text = "*Click 'Next' to continue the Achieve Setup Wizard...";
			// 
			// tabPage7
			// 
			this.tabPage7.Controls.Add(this.label32);
			this.tabPage7.Controls.Add(this.label26);
			this.tabPage7.Controls.Add(this.txtRegCode);
			this.tabPage7.Controls.Add(this.button6);
			this.tabPage7.Controls.Add(this.label27);
			this.tabPage7.Controls.Add(this.label25);
			this.tabPage7.Location = new System.Drawing.Point(4, 4);
			this.tabPage7.Size = new System.Drawing.Size(242, 238);
			this.tabPage7.Text = "Finish";
			// 
			// label32
			// 
			this.label32.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.label32.ForeColor = System.Drawing.Color.Red;
			this.label32.Location = new System.Drawing.Point(28, 140);
			this.label32.Size = new System.Drawing.Size(196, 16);
			this.label32.Text = "(leave blank for Trial Mode)";
			this.label32.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// label26
			// 
			this.label26.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.label26.ForeColor = System.Drawing.Color.Red;
			this.label26.Location = new System.Drawing.Point(24, 96);
			this.label26.Size = new System.Drawing.Size(196, 16);
			this.label26.Text = "Registration Key:";
			this.label26.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// txtRegCode
			// 
			this.txtRegCode.Location = new System.Drawing.Point(20, 112);
			this.txtRegCode.Size = new System.Drawing.Size(204, 22);
			this.txtRegCode.Text = "";
			// 
			// button6
			// 
			this.button6.Location = new System.Drawing.Point(48, 212);
			this.button6.Size = new System.Drawing.Size(152, 20);
			this.button6.Text = "Finish Setup";
			this.button6.Click += new System.EventHandler(this.button6_Click);
			// 
			// label27
			// 
			this.label27.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.label27.ForeColor = System.Drawing.Color.Blue;
			this.label27.Location = new System.Drawing.Point(5, 164);
			this.label27.Size = new System.Drawing.Size(232, 44);
			this.label27.Text = "The ZenveZo.com team would like to wish you Best Luck towards achieving your h" +
				"ealth Goals! Click finish to launch ValteRia";
			this.label27.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// label25
			// 
			this.label25.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold);
			this.label25.Location = new System.Drawing.Point(5, 8);
			this.label25.Size = new System.Drawing.Size(232, 80);
			this.label25.Text = "The Basic ValteRia Setup for the first User is now complete. For further cust" +
				"omization, please use the Configuration form located in the Setup Menu.";
			this.label25.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// lblGoalDate
			// 
			this.lblGoalDate.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.lblGoalDate.ForeColor = System.Drawing.Color.Black;
			this.lblGoalDate.Location = new System.Drawing.Point(112, 164);
			this.lblGoalDate.Size = new System.Drawing.Size(108, 16);
			this.lblGoalDate.Text = "lblGoalDate";
			// 
			// SetupForm
			// 
			this.ClientSize = new System.Drawing.Size(250, 312);
			this.ControlBox = false;
			this.Controls.Add(this.tabSetup);
			this.MaximizeBox = false;
			this.Menu = this.mainMenu1;
			this.MinimizeBox = false;
			this.Text = "Setup Wizard";
			this.Load += new System.EventHandler(this.SetupForm_Load);

		}
		#endregion

		#region GUI Event Functions
		/// <summary>
		/// Builds all designer controls; must run before Init.
		/// </summary>
		public void InitUI()
		{
			InitializeComponent();
		}

		private void button1_Click(object sender, System.EventArgs e)
		{
			tabSetup.SelectedIndex +=1;
		}
		private void tabSetup_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			Global.PlaySound("MenuCMD.wav");
		}
		private void label2_ParentChanged(object sender, System.EventArgs e)
		{
		
		}

		/// <summary>
		/// Bound to both TextChanged and ValueChanged. It resets the max heart rate to 220 minus
		/// age, so age 30 gives 190, and it stores the age.
		/// </summary>
		private void udnAge_ValueChanged(object sender, System.EventArgs e)
		{
			udnMaxHeartRate.Value = 220 - udnAge.Value;
			Global.ActiveUser.AGE = (int)udnAge.Value;
		}

		private void udnGender_SelectedItemChanged(object sender, System.EventArgs e)
		{
			Global.ActiveUser.Gender = udnGender.Text;
		}

		private void txtFirstName_TextChanged(object sender, System.EventArgs e)
		{
			Global.ActiveUser.FullName = txtFirstName.Text;
		}

		/// <summary>
		/// Always stores today's weight; after loading it also copies the goal weight (the
		/// control's minimum is 1, so the nonzero test passes).
		/// </summary>
		private void udnWeight_ValueChanged(object sender, System.EventArgs e)
		{
			Global.ActiveUser.Weight= (double)udnWeight.Value;
			if(this.formLoaded && udnGoalWeight.Value !=0)
			{
				Global.ActiveUser.GoalWeight= (double)udnGoalWeight.Value;
			}
		}

		private void udnGoalWeight_ValueChanged(object sender, System.EventArgs e)
		{
			Global.ActiveUser.Weight= (double)udnWeight.Value;
			Global.ActiveUser.GoalWeight= (double)udnGoalWeight.Value;
		}

		/// <summary>
		/// Stores the feet value, then estimates an ideal weight at a body-mass index of 25 from
		/// the rounded height in inches. Example: 69 in / 39.4 = 1.751 m, squared 3.067, times 25 =
		/// 76.7 kg, times 2.2 = 169 lb after rounding; with the Metric setting that becomes 169 *
		/// 0.453592 = 76.66. Only after loading does this replace the goal weight.
		/// </summary>
		private void udnHeightMajor_ValueChanged(object sender, System.EventArgs e)
		{
			Global.ActiveUser.HeightMajor = (int)udnHeightMajor.Value;
			double goalWeight =0;
			goalWeight =Math.Round(Global.ActiveUser.HeightInIN);
			bool useMetric = Global.Settings.GetBool("Metric");
			double ideal = Math.Round(25 * (goalWeight/39.4)*(goalWeight/39.4)*2.2);
			if(Global.Settings.GetBool("Metric"))
			{ideal *=.453592;}
			if(this.formLoaded)
			{
				udnGoalWeight.Value = (decimal)ideal;
				udnGoalWeight.Text = ideal.ToString();
			}
		}

		/// <summary>
		/// Same estimate as udnHeightMajor_ValueChanged, triggered by the inches value.
		/// </summary>
		private void udnHeightMinor_ValueChanged(object sender, System.EventArgs e)
		{
			Global.ActiveUser.HeightMinor = (int)udnHeightMinor.Value;
			double goalWeight =0;
			goalWeight =Math.Round(Global.ActiveUser.HeightInIN);
			bool useMetric = Global.Settings.GetBool("Metric");
			double ideal = Math.Round(25 * (goalWeight/39.4)*(goalWeight/39.4)*2.2);
			if(Global.Settings.GetBool("Metric"))
			{ideal *=.453592;}
			if(this.formLoaded)
			{
				udnGoalWeight.Value = (decimal)ideal;
				udnGoalWeight.Text = ideal.ToString();
			}
		}

		private void udnRHeartRate_ValueChanged(object sender, System.EventArgs e)
		{
			Global.ActiveUser.RestingHeartRate = (int)udnRHeartRate.Value;
		}

		private void udnMaxHeartRate_ValueChanged(object sender, System.EventArgs e)
		{
			Global.ActiveUser.ActiveHeartRate = (int)udnMaxHeartRate.Value;
		}
		

		/// <summary>
		/// After loading, choosing calories recomputes the daily limit. It calls Health.setVars,
		/// copies height and weight from the controls into the user, and rounds the BMR from
		/// kilograms, centimetres, age and the gender text into UnitMax. The last check runs even
		/// when this button becomes unchecked. With reserve allowance chosen it overwrites the
		/// "unit" set inside, so ReserveType ends as "calorie" while the weekly settings remain.
		/// </summary>
		private void radioButton1_CheckedChanged(object sender, System.EventArgs e)
		{
			if(this.formLoaded)
			{
				if( radioButton1.Checked)
				{
					MessageBox.Show("The primary unit will be set to Calories, \nThis setting can be changed later by going into the Configuation Panel.");
					Global.ActiveUser.UnitType = "calorie";
					//calculate and set the BMR as the UnitMax here, Reset Theplans MaxUnit to BMR
					Health.setVars();
					Global.ActiveUser.HeightMajor = (int)this.udnHeightMajor.Value;
					Global.ActiveUser.HeightMinor = (int)this.udnHeightMinor.Value;
					Global.ActiveUser.Weight = (double)udnWeight.Value;

					double bmr = Math.Round(Health.calcBMR(Global.ActiveUser.WeightInKg,Global.ActiveUser.HeightInCM,(double)Global.ActiveUser.AGE,this.udnGender.Text));
					if(this.formLoaded) MessageBox.Show("Based on the values you have entered, Your BMR(Basal Metabolic Rate, calories/day) is "+bmr.ToString() +", This will be your initial default. You can change this value in the configuration form.","BMR");
					Global.ActiveUser.UnitMax = Math.Round(bmr);
					Global.ActiveUser.UnitMin = 0;
					if(this.radioButton3.Checked)//Reserve allowance method
					{	Global.ActiveUser.ReserveType="unit";
						Global.Settings.SetValue("GoalBarType","weekly");
						Global.Settings.SetValue("ReserveResetInterval","weekly");
						Global.Settings.SetValue("SecondaryBar","Week");
					}
					else
					{ Global.ActiveUser.ReserveType="carb";
						Global.Settings.SetValue("GoalBarType","daily");
						Global.Settings.SetValue("ReserveResetInterval","daily");
						Global.Settings.SetValue("SecondaryBar","Today");
					}
				}
				if(this.radioButton3.Checked)//reserve allowance method
				{Global.ActiveUser.ReserveType="calorie";}
			}
		}

		/// <summary>
		/// Checked sets units with a limit of 35 and weekly bar and reset settings. Unchecked
		/// switches GoalBarType and ReserveResetInterval back to daily and leaves SecondaryBar as
		/// it was. In both branches ReserveType follows radioButton3.
		/// </summary>
		private void radioButton2_CheckedChanged(object sender, System.EventArgs e)
		{
			if(this.formLoaded)
			{
				if(this.radioButton2.Checked)
				{
					MessageBox.Show("The primary unit will be set to Units (WW compatible).\n The default Unit Max will be set to 35. \nThis setting can be changed later by going into the Configuation Panel.");
					Global.ActiveUser.UnitType = "unit";
					Global.ActiveUser.UnitMax = 35;
					Global.ActiveUser.UnitMin = 0;
					Global.Settings.SetValue("GoalBarType","total");
					Global.Settings.SetValue("ReserveResetInterval","weekly");
					Global.Settings.SetValue("SecondaryBar","Week");
					if(this.radioButton3.Checked)//Reserve allowance method
					{	Global.ActiveUser.ReserveType="unit";
					}
					else
					{ Global.ActiveUser.ReserveType="carb";
					}
				}
				else //Set Values for  a calorie based plan
				{
					Global.Settings.SetValue("GoalBarType","daily");
					Global.Settings.SetValue("ReserveResetInterval","daily");
					if(this.radioButton3.Checked)//reserve allowance method
					{Global.ActiveUser.ReserveType="calorie";}
					else
					{Global.ActiveUser.ReserveType="carb";}
				}
			}
		}
		/// <summary>
		/// Only reacts when checked after loading: secondary tracking uses carbohydrates, shown per
		/// day.
		/// </summary>
		private void radioButton4_CheckedChanged(object sender, System.EventArgs e)
		{
			if(this.formLoaded && radioButton4.Checked)
			{
				MessageBox.Show("The secondary unit will be set to Carbohydrates, \nThis setting can be changed later by going into the Configuation Panel.");
				Global.ActiveUser.ReserveType = "carb";
				Global.Settings.SetValue("SecondaryBar","Today");
				Global.Settings.SetValue("ReserveResetInterval","daily");
			}
		}

		/// <summary>
		/// Runs even during Init. With calories chosen the reserve is in calories and resets daily;
		/// otherwise it is in units and resets weekly. Both cases show the weekly secondary bar.
		/// </summary>
		private void radioButton3_CheckedChanged(object sender, System.EventArgs e)
		{
		
			if(this.radioButton3.Checked)
			{
			
				MessageBox.Show("This setting can be changed later by going into the Configuation Panel.");
				if(radioButton1.Checked)
				{
					Global.ActiveUser.ReserveType = "calorie";
					Global.Settings.SetValue("ReserveResetInterval","daily");
				}
				else
				{
					Global.ActiveUser.ReserveType = "unit";
					Global.Settings.SetValue("ReserveResetInterval","weekly");
				}
				Global.Settings.SetValue("SecondaryBar","Week");
			}
		}
		
		private void button2_Click(object sender, System.EventArgs e)
		{
			this.tabSetup.SelectedIndex +=1;
		}

		/// <summary>
		/// Estimates the active heart rate from age and weight in pounds before moving on. For age
		/// 40 and 150 lb: male 220 - 20 - 7.5 + 3 = 195.5, female 220 - 20 - 1.5 = 198.5. Gender
		/// text other than male or female leaves maxHeart at 0. The stored value is the estimate
		/// rounded to a whole number.
		/// </summary>
		private void button3_Click(object sender, System.EventArgs e)
		{
			double maxHeart = 0.0;
			switch(udnGender.Text.ToLower())
			{
				case "male":
					maxHeart = 220-Global.ActiveUser.AGE/2 - (Global.ActiveUser.WeightInLbs*0.05)+3;
					break;
				case "female":
					maxHeart = 220-Global.ActiveUser.AGE/2 - (Global.ActiveUser.WeightInLbs*0.01);
					break;
			}
			udnMaxHeartRate.Value = (decimal)maxHeart;
			udnMaxHeartRate.Text= maxHeart.ToString();
			Global.ActiveUser.ActiveHeartRate = (int)Math.Round(maxHeart,0);
			this.tabSetup.SelectedIndex +=1;

		}

		private void button4_Click(object sender, System.EventArgs e)
		{
			this.tabSetup.SelectedIndex +=1;

		}

		private void button5_Click(object sender, System.EventArgs e)
		{
			this.tabSetup.SelectedIndex +=1;
		}

		/// <summary>
		/// Checks the inputs in order and returns at the first failure, sending the user to the
		/// page at fault. Only on success does it save and leave the wizard.
		/// </summary>
		private void button6_Click(object sender, System.EventArgs e)
		{
			// Copied before validation, so it is set even when Finish fails.
			Global.ActiveUser.LoginName = Global.ActiveUser.FullName;
			// The three percentages must total exactly 100; the defaults 30 + 40 + 30 pass. Any
			// other total returns to Step 6, index 6.
			if(udnTargetCarb.Value+udnTargetPro.Value +udnTargetFat.Value >100)
			{
				MessageBox.Show("Your percentages can not exceed 100%, Please check your values.");
				tabSetup.SelectedIndex=6;
				return;
			}
			else 
			{
				if(udnTargetCarb.Value+udnTargetPro.Value +udnTargetFat.Value < 100)
				{
					MessageBox.Show("Your percentages do not add up to 100%, Please check your values.");
					tabSetup.SelectedIndex=6;
					return;
				}
			}

			// Goal weight equal to today's weight is accepted; a larger one returns to Step 2,
			// index 2.
			if(udnGoalWeight.Value> udnWeight.Value && udnWeight.Value != 0)
			{
				MessageBox.Show("Please set the Goal Weight Value less than you starting Weight!","Alert",
					MessageBoxButtons.OK,MessageBoxIcon.Warning);
				this.tabSetup.SelectedIndex = 2;
				return;
			}
			// Only a truly empty box means trial mode. Spaces alone reach the validity check,
			// which receives an empty string after Trim.
			if(txtRegCode.Text=="")
			{
				MessageBox.Show("Without a Registration Key ValteRia will run in Trial Mode for 14 days. \nA Registration Key can be entered through the Help Menu at any Time.","Trial",
					MessageBoxButtons.OK,MessageBoxIcon.Warning);
			}
			else
			{
				if(Global.RCisValid(txtRegCode.Text.Trim()))
				{
					// A valid key continues setup whether or not parseRC succeeds; its result only
					// decides the thank-you message.
					if(Global.parseRC(txtRegCode.Text.Trim()))
					{
						MessageBox.Show("Thank You For Registering ValteRia","ZenveZo");
					}
				}
				else
				{
					MessageBox.Show("The Reg Number you have entered is Invalid, Please be sure that it is entered exactly as you recieved it, The Reg Code is Case Sensitive. \n OR Leave the field Blank to run in trial mode.","ERROR",
						MessageBoxButtons.OK,MessageBoxIcon.Warning);
					return;
				}
			}
			// Set before Close so that OnClosing does not show the not-configured warning.
			configured =true;
			Global.ActiveUser.AddUser();
			Global.Settings.SetValue("LastUserID",Global.ActiveUser.ID);
			Global.Settings.SetValue("Configured","true");
			// Queues the main form on the application stack; closing this form then only hides it
			// through OnClosing.
			App.Stack.Push(Global.GetType("MainForm"));
			this.Close();
		}

		private void tabPage2_EnabledChanged(object sender, System.EventArgs e)
		{
		}

		private void tabPage1_EnabledChanged(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Each tap flips the input panel, so a second tap hides the keyboard again.
		/// </summary>
		private void txtFirstName_Click(object sender, System.EventArgs e)
		{
			this.inputPanel1.Enabled=!this.inputPanel1.Enabled;
		}

		private void txtLastName_Click(object sender, System.EventArgs e)
		{
			this.inputPanel1.Enabled=!this.inputPanel1.Enabled;
		}

		private void SetupForm_Load(object sender, System.EventArgs e)
		{
			WaitCursor.Show(false);
		}

		private void numericUpDown1_ValueChanged(object sender, System.EventArgs e)
		{
			Global.ActiveUser.BodyFat = (double)udnBodyFat.Value;
		}

		private void button7_Click(object sender, System.EventArgs e)
		{
			this.tabSetup.SelectedIndex +=1;
		}
		#endregion
 

		/// <summary>
		/// Accepts a date at or after the current moment. An earlier date is ignored during Init.
		/// After loading it is replaced with tomorrow, which raises this handler again and then
		/// passes.
		/// </summary>
		private void dtmGoalDate_ValueChanged(object sender, System.EventArgs e)
		{
			if(this.dtmGoalDate.Value.CompareTo(DateTime.Now)>-1)
			{
				Global.ActiveUser.GoalDate = dtmGoalDate.Value;
			}
			else if(this.formLoaded)
			{
				MessageBox.Show("Select a Date Greater than Today!");
				this.dtmGoalDate.Value=DateTime.Today.AddDays(1);
			}
		}

		private void udnBodyFat_ValueChanged(object sender, System.EventArgs e)
		{
			Global.ActiveUser.BodyFat= (double)udnBodyFat.Value;
		}

		

		private void udnRHeartRate_ValueChanged_1(object sender, System.EventArgs e)
		{
			Global.ActiveUser.RestingHeartRate = (int)udnRHeartRate.Value;
		}

		private void udnMaxHeartRate_ValueChanged_1(object sender, System.EventArgs e)
		{
			Global.ActiveUser.ActiveHeartRate = (int)udnMaxHeartRate.Value;
		}

		/// <summary>
		/// Only blocks totals over 100 here; totals below 100 pass this page and are caught by
		/// Finish.
		/// </summary>
		private void button8_Click(object sender, System.EventArgs e)
		{
			if(this.udnTargetCarb.Value+this.udnTargetPro.Value+this.udnTargetFat.Value>100)
			{
				MessageBox.Show("Your percentages can not exceed 100%, Please check your values.");
				return;
			}
			else
			{
				this.tabSetup.SelectedIndex+=1;
			}
		}


		/// <summary>
		/// Each target percentage is written to the user as soon as it changes, in steps of 5.
		/// </summary>
		private void udnTargetCarb_ValueChanged(object sender, System.EventArgs e)
		{
			Global.ActiveUser.TargetCarb=(double)udnTargetCarb.Value;
		}

		private void udnTargetFat_ValueChanged(object sender, System.EventArgs e)
		{
			Global.ActiveUser.TargetFat=(double)udnTargetFat.Value;
		}

		private void udnTargetPro_ValueChanged(object sender, System.EventArgs e)
		{
			Global.ActiveUser.TargetPro=(double)udnTargetPro.Value;
		}

	}
}
