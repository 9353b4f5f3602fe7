/*
 * A Windows CE settings screen with four tabs: Registration, Logs, Main and Network. Callers must
 * call InitUI before UpdateData, because InitUI creates the progress control and builds the
 * controls. UpdateData then picks a starting tab from Global.ConfigMode and fills the controls
 * from Global.Settings. Each change handler writes its value straight into Global.Settings as the
 * user edits, so closing the form does no separate save. Closing is cancelled: the form is hidden
 * and popped off App.Stack so it can be shown again. The Registration tab shows trial or
 * registered status and accepts a typed code or requests one online through Global.Service.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlServerCe;
using Microsoft.WindowsCE.Forms;

namespace ObtaNex
{
	#region Class ConfigurationForm 

	public class ConfigurationForm : System.Windows.Forms.Form, IStackable
	{
		#region Event Handlers
		
		/// <summary>
		/// Raised by OnDataChanged, only when at least one handler is subscribed.
		/// </summary>
		public event EventHandler DataChanged;

		#endregion

		#region Class Members
		/// <summary>
		/// Set true by UpdateData and menuUpdate_Click, and false by menuCancel_Click.
		/// </summary>
		private bool m_autoUpdate = true;
		#endregion

		/// <summary>
		/// Left empty because the controls are created by InitializeComponent, which InitUI calls.
		/// </summary>
		public ConfigurationForm()
		{
		}

		/// <summary>
		/// Tab pages are added in the order Registration (0), Logs (1), Main (2), Network (3).
		/// UpdateData and button1_Click select tabs by these indexes. Item order in the
		/// reset-interval combos (Daily, Weekly, Monthly) is also relied on by their handlers.
		/// </summary>
		private void InitializeComponent()
		{
			this.tabControl = new System.Windows.Forms.TabControl();
			this.tabPageDetails = new System.Windows.Forms.TabPage();
			this.label1 = new System.Windows.Forms.Label();
			this.button1 = new System.Windows.Forms.Button();
			this.lblReg = new System.Windows.Forms.Label();
			this.btnRegActivate = new System.Windows.Forms.Button();
			this.txtRegID = new System.Windows.Forms.TextBox();
			this.label27 = new System.Windows.Forms.Label();
			this.txtRegNumber = new System.Windows.Forms.TextBox();
			this.label26 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.tabPageLogs = new System.Windows.Forms.TabPage();
			this.label21 = new System.Windows.Forms.Label();
			this.cboAudioMode = new System.Windows.Forms.ComboBox();
			this.cbxAllowFractions = new System.Windows.Forms.CheckBox();
			this.cbxFoodLogAutoAdv = new System.Windows.Forms.CheckBox();
			this.chkActivityAutoAdv = new System.Windows.Forms.CheckBox();
			this.tabPageMain = new System.Windows.Forms.TabPage();
			this.cboGoalType = new System.Windows.Forms.ComboBox();
			this.label50 = new System.Windows.Forms.Label();
			this.label34 = new System.Windows.Forms.Label();
			this.cboRound = new System.Windows.Forms.ComboBox();
			this.cboCounterResetDay = new System.Windows.Forms.ComboBox();
			this.label32 = new System.Windows.Forms.Label();
			this.cboCounterResetInterval = new System.Windows.Forms.ComboBox();
			this.label33 = new System.Windows.Forms.Label();
			this.cboReserveResetDay = new System.Windows.Forms.ComboBox();
			this.label30 = new System.Windows.Forms.Label();
			this.cboReserveResetInterval = new System.Windows.Forms.ComboBox();
			this.label31 = new System.Windows.Forms.Label();
			this.cboUnitResetDay = new System.Windows.Forms.ComboBox();
			this.label29 = new System.Windows.Forms.Label();
			this.cboUnitResetInterval = new System.Windows.Forms.ComboBox();
			this.label28 = new System.Windows.Forms.Label();
			this.tabPageNetwork = new System.Windows.Forms.TabPage();
			this.cbxSync = new System.Windows.Forms.CheckBox();
			this.txtServiceLoc = new System.Windows.Forms.TextBox();
			this.label24 = new System.Windows.Forms.Label();
			this.cbxOffline = new System.Windows.Forms.CheckBox();
			this.txtLogin = new System.Windows.Forms.TextBox();
			this.label19 = new System.Windows.Forms.Label();
			this.txtPassword = new System.Windows.Forms.TextBox();
			this.label9 = new System.Windows.Forms.Label();
			this.lblGoalDate = new System.Windows.Forms.Label();
			this.inputPanel1 = new Microsoft.WindowsCE.Forms.InputPanel();
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			// 
			// tabControl
			// 
			this.tabControl.Controls.Add(this.tabPageDetails);
			this.tabControl.Controls.Add(this.tabPageLogs);
			this.tabControl.Controls.Add(this.tabPageMain);
			this.tabControl.Controls.Add(this.tabPageNetwork);
			this.tabControl.SelectedIndex = 0;
			this.tabControl.Size = new System.Drawing.Size(242, 272);
			// 
			// tabPageDetails
			// 
			this.tabPageDetails.Controls.Add(this.label1);
			this.tabPageDetails.Controls.Add(this.button1);
			this.tabPageDetails.Controls.Add(this.lblReg);
			this.tabPageDetails.Controls.Add(this.btnRegActivate);
			this.tabPageDetails.Controls.Add(this.txtRegID);
			this.tabPageDetails.Controls.Add(this.label27);
			this.tabPageDetails.Controls.Add(this.txtRegNumber);
			this.tabPageDetails.Controls.Add(this.label26);
			this.tabPageDetails.Controls.Add(this.label6);
			this.tabPageDetails.Location = new System.Drawing.Point(4, 4);
			this.tabPageDetails.Size = new System.Drawing.Size(234, 246);
			this.tabPageDetails.Text = "Registration";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 192);
			this.label1.Size = new System.Drawing.Size(64, 16);
			this.label1.Text = "Activation:";
			this.label1.Visible = false;
			// 
			// button1
			// 
			this.button1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.button1.Location = new System.Drawing.Point(72, 176);
			this.button1.Size = new System.Drawing.Size(152, 24);
			this.button1.Text = "Emailled Activation Code";
			this.button1.Click += new System.EventHandler(this.button1_Click_1);
			// 
			// lblReg
			// 
			this.lblReg.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
			this.lblReg.ForeColor = System.Drawing.Color.Red;
			this.lblReg.Location = new System.Drawing.Point(16, 22);
			this.lblReg.Size = new System.Drawing.Size(208, 82);
			this.lblReg.Text = "Determining Registration Status...";
			this.lblReg.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// btnRegActivate
			// 
			this.btnRegActivate.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.btnRegActivate.Location = new System.Drawing.Point(72, 208);
			this.btnRegActivate.Size = new System.Drawing.Size(152, 24);
			this.btnRegActivate.Text = "Online Activation";
			this.btnRegActivate.Click += new System.EventHandler(this.button1_Click);
			// 
			// txtRegID
			// 
			this.txtRegID.Enabled = false;
			this.txtRegID.Location = new System.Drawing.Point(64, 112);
			this.txtRegID.MaxLength = 64;
			this.txtRegID.Size = new System.Drawing.Size(152, 22);
			this.txtRegID.Text = "";
			this.txtRegID.WordWrap = false;
			// 
			// label27
			// 
			this.label27.Location = new System.Drawing.Point(16, 112);
			this.label27.Size = new System.Drawing.Size(48, 16);
			this.label27.Text = "Reg ID:";
			// 
			// txtRegNumber
			// 
			this.txtRegNumber.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.txtRegNumber.Location = new System.Drawing.Point(64, 144);
			this.txtRegNumber.Size = new System.Drawing.Size(160, 21);
			this.txtRegNumber.Text = "";
			// 
			// label26
			// 
			this.label26.Location = new System.Drawing.Point(4, 144);
			this.label26.Size = new System.Drawing.Size(64, 16);
			this.label26.Text = "Reg Code:";
			// 
			// label6
			// 
			this.label6.Font = new System.Drawing.Font("Tahoma", 14.25F, System.Drawing.FontStyle.Bold);
			this.label6.Size = new System.Drawing.Size(240, 24);
			this.label6.Text = "ValteRia";
			this.label6.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// tabPageLogs
			// 
			this.tabPageLogs.Controls.Add(this.label21);
			this.tabPageLogs.Controls.Add(this.cboAudioMode);
			this.tabPageLogs.Controls.Add(this.cbxAllowFractions);
			this.tabPageLogs.Controls.Add(this.cbxFoodLogAutoAdv);
			this.tabPageLogs.Controls.Add(this.chkActivityAutoAdv);
			this.tabPageLogs.Location = new System.Drawing.Point(4, 4);
			this.tabPageLogs.Size = new System.Drawing.Size(234, 246);
			this.tabPageLogs.Text = "Logs";
			// 
			// label21
			// 
			this.label21.Location = new System.Drawing.Point(16, 16);
			this.label21.Size = new System.Drawing.Size(56, 16);
			this.label21.Text = "Sounds:";
			// 
			// cboAudioMode
			// 
			this.cboAudioMode.Items.Add("All");
			this.cboAudioMode.Items.Add("Voice");
			this.cboAudioMode.Items.Add("Buttons");
			this.cboAudioMode.Items.Add("None");
			this.cboAudioMode.Location = new System.Drawing.Point(80, 8);
			this.cboAudioMode.Size = new System.Drawing.Size(120, 22);
			this.cboAudioMode.SelectedIndexChanged += new System.EventHandler(this.cboAudioMode_SelectedIndexChanged);
			// 
			// cbxAllowFractions
			// 
			this.cbxAllowFractions.Checked = true;
			this.cbxAllowFractions.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbxAllowFractions.Location = new System.Drawing.Point(16, 88);
			this.cbxAllowFractions.Size = new System.Drawing.Size(144, 20);
			this.cbxAllowFractions.Text = "Allow Fractional Units";
			this.cbxAllowFractions.CheckStateChanged += new System.EventHandler(this.cbxAllowFractions_CheckStateChanged);
			// 
			// cbxFoodLogAutoAdv
			// 
			this.cbxFoodLogAutoAdv.Checked = true;
			this.cbxFoodLogAutoAdv.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbxFoodLogAutoAdv.Location = new System.Drawing.Point(16, 64);
			this.cbxFoodLogAutoAdv.Size = new System.Drawing.Size(208, 20);
			this.cbxFoodLogAutoAdv.Text = "Food Log Auto Advance Tabs";
			this.cbxFoodLogAutoAdv.CheckStateChanged += new System.EventHandler(this.cbxFoodLogAutoAdv_CheckStateChanged);
			// 
			// chkActivityAutoAdv
			// 
			this.chkActivityAutoAdv.Checked = true;
			this.chkActivityAutoAdv.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkActivityAutoAdv.Location = new System.Drawing.Point(16, 40);
			this.chkActivityAutoAdv.Size = new System.Drawing.Size(200, 20);
			this.chkActivityAutoAdv.Text = "Activity Log Auto Advance Tabs";
			this.chkActivityAutoAdv.CheckStateChanged += new System.EventHandler(this.chkActivityAutoAdv_CheckStateChanged);
			// 
			// tabPageMain
			// 
			this.tabPageMain.Controls.Add(this.cboGoalType);
			this.tabPageMain.Controls.Add(this.label50);
			this.tabPageMain.Controls.Add(this.label34);
			this.tabPageMain.Controls.Add(this.cboRound);
			this.tabPageMain.Controls.Add(this.cboCounterResetDay);
			this.tabPageMain.Controls.Add(this.label32);
			this.tabPageMain.Controls.Add(this.cboCounterResetInterval);
			this.tabPageMain.Controls.Add(this.label33);
			this.tabPageMain.Controls.Add(this.cboReserveResetDay);
			this.tabPageMain.Controls.Add(this.label30);
			this.tabPageMain.Controls.Add(this.cboReserveResetInterval);
			this.tabPageMain.Controls.Add(this.label31);
			this.tabPageMain.Controls.Add(this.cboUnitResetDay);
			this.tabPageMain.Controls.Add(this.label29);
			this.tabPageMain.Controls.Add(this.cboUnitResetInterval);
			this.tabPageMain.Controls.Add(this.label28);
			this.tabPageMain.Location = new System.Drawing.Point(4, 4);
			this.tabPageMain.Size = new System.Drawing.Size(234, 246);
			this.tabPageMain.Text = "Main";
			// 
			// cboGoalType
			// 
			this.cboGoalType.Items.Add("Total Goal");
			this.cboGoalType.Items.Add("Daily Goal");
			this.cboGoalType.Location = new System.Drawing.Point(120, 208);
			this.cboGoalType.Size = new System.Drawing.Size(104, 22);
			this.cboGoalType.SelectedIndexChanged += new System.EventHandler(this.comboBox1_SelectedIndexChanged);
			// 
			// label50
			// 
			this.label50.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.label50.Location = new System.Drawing.Point(16, 214);
			this.label50.Size = new System.Drawing.Size(96, 16);
			this.label50.Text = "Goal Bar Displays";
			// 
			// label34
			// 
			this.label34.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.label34.Location = new System.Drawing.Point(9, 8);
			this.label34.Size = new System.Drawing.Size(136, 16);
			this.label34.Text = "Round Units to Nearest";
			// 
			// cboRound
			// 
			this.cboRound.Items.Add(".25");
			this.cboRound.Items.Add(".30");
			this.cboRound.Items.Add(".50");
			this.cboRound.Items.Add(".60");
			this.cboRound.Items.Add(".75");
			this.cboRound.Location = new System.Drawing.Point(161, 8);
			this.cboRound.Size = new System.Drawing.Size(64, 22);
			this.cboRound.SelectedIndexChanged += new System.EventHandler(this.cboRound_SelectedIndexChanged);
			// 
			// cboCounterResetDay
			// 
			this.cboCounterResetDay.Items.Add("Monday");
			this.cboCounterResetDay.Items.Add("Tuesday");
			this.cboCounterResetDay.Items.Add("Wednesday");
			this.cboCounterResetDay.Items.Add("Thursday");
			this.cboCounterResetDay.Items.Add("Friday");
			this.cboCounterResetDay.Items.Add("Saturday");
			this.cboCounterResetDay.Items.Add("Sunday");
			this.cboCounterResetDay.Location = new System.Drawing.Point(127, 176);
			this.cboCounterResetDay.Size = new System.Drawing.Size(98, 22);
			this.cboCounterResetDay.SelectedIndexChanged += new System.EventHandler(this.cboCounterResetDay_SelectedIndexChanged);
			// 
			// label32
			// 
			this.label32.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.label32.Location = new System.Drawing.Point(15, 184);
			this.label32.Size = new System.Drawing.Size(112, 16);
			this.label32.Text = "Counter Reset Day";
			// 
			// cboCounterResetInterval
			// 
			this.cboCounterResetInterval.Items.Add("Daily");
			this.cboCounterResetInterval.Items.Add("Weekly");
			this.cboCounterResetInterval.Items.Add("Monthly");
			this.cboCounterResetInterval.Location = new System.Drawing.Point(139, 152);
			this.cboCounterResetInterval.Size = new System.Drawing.Size(86, 22);
			this.cboCounterResetInterval.SelectedIndexChanged += new System.EventHandler(this.cboCounterResetInterval_SelectedIndexChanged);
			// 
			// label33
			// 
			this.label33.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.label33.Location = new System.Drawing.Point(7, 160);
			this.label33.Size = new System.Drawing.Size(128, 16);
			this.label33.Text = "Counter Reset Interval";
			// 
			// cboReserveResetDay
			// 
			this.cboReserveResetDay.Items.Add("Monday");
			this.cboReserveResetDay.Items.Add("Tuesday");
			this.cboReserveResetDay.Items.Add("Wednesday");
			this.cboReserveResetDay.Items.Add("Thursday");
			this.cboReserveResetDay.Items.Add("Friday");
			this.cboReserveResetDay.Items.Add("Saturday");
			this.cboReserveResetDay.Items.Add("Sunday");
			this.cboReserveResetDay.Location = new System.Drawing.Point(129, 120);
			this.cboReserveResetDay.Size = new System.Drawing.Size(96, 22);
			this.cboReserveResetDay.SelectedIndexChanged += new System.EventHandler(this.cboReserveResetDay_SelectedIndexChanged);
			// 
			// label30
			// 
			this.label30.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
			this.label30.Location = new System.Drawing.Point(20, 120);
			this.label30.Size = new System.Drawing.Size(112, 16);
			this.label30.Text = "Secondary Reset Day";
			// 
			// cboReserveResetInterval
			// 
			this.cboReserveResetInterval.Items.Add("Daily");
			this.cboReserveResetInterval.Items.Add("Weekly");
			this.cboReserveResetInterval.Items.Add("Monthly");
			this.cboReserveResetInterval.Location = new System.Drawing.Point(141, 96);
			this.cboReserveResetInterval.Size = new System.Drawing.Size(84, 22);
			this.cboReserveResetInterval.SelectedIndexChanged += new System.EventHandler(this.cboReserveResetInterval_SelectedIndexChanged);
			// 
			// label31
			// 
			this.label31.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
			this.label31.Location = new System.Drawing.Point(9, 96);
			this.label31.Size = new System.Drawing.Size(151, 16);
			this.label31.Text = "Secondary Reset Interval";
			// 
			// cboUnitResetDay
			// 
			this.cboUnitResetDay.Items.Add("Monday");
			this.cboUnitResetDay.Items.Add("Tuesday");
			this.cboUnitResetDay.Items.Add("Wednesday");
			this.cboUnitResetDay.Items.Add("Thursday");
			this.cboUnitResetDay.Items.Add("Friday");
			this.cboUnitResetDay.Items.Add("Saturday");
			this.cboUnitResetDay.Items.Add("Sunday");
			this.cboUnitResetDay.Location = new System.Drawing.Point(121, 64);
			this.cboUnitResetDay.Size = new System.Drawing.Size(104, 22);
			this.cboUnitResetDay.SelectedIndexChanged += new System.EventHandler(this.cboUnitResetDay_SelectedIndexChanged);
			// 
			// label29
			// 
			this.label29.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
			this.label29.Location = new System.Drawing.Point(19, 64);
			this.label29.Size = new System.Drawing.Size(112, 16);
			this.label29.Text = "Primary Reset Day";
			// 
			// cboUnitResetInterval
			// 
			this.cboUnitResetInterval.Items.Add("Daily");
			this.cboUnitResetInterval.Items.Add("Weekly");
			this.cboUnitResetInterval.Items.Add("Monthly");
			this.cboUnitResetInterval.Location = new System.Drawing.Point(129, 40);
			this.cboUnitResetInterval.Size = new System.Drawing.Size(96, 22);
			this.cboUnitResetInterval.SelectedIndexChanged += new System.EventHandler(this.cboUnitResetInterval_SelectedIndexChanged);
			// 
			// label28
			// 
			this.label28.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
			this.label28.Location = new System.Drawing.Point(8, 40);
			this.label28.Size = new System.Drawing.Size(128, 16);
			this.label28.Text = "Primary Reset Interval";
			// 
			// tabPageNetwork
			// 
			this.tabPageNetwork.Controls.Add(this.cbxSync);
			this.tabPageNetwork.Controls.Add(this.txtServiceLoc);
			this.tabPageNetwork.Controls.Add(this.label24);
			this.tabPageNetwork.Controls.Add(this.cbxOffline);
			this.tabPageNetwork.Controls.Add(this.txtLogin);
			this.tabPageNetwork.Controls.Add(this.label19);
			this.tabPageNetwork.Controls.Add(this.txtPassword);
			this.tabPageNetwork.Controls.Add(this.label9);
			this.tabPageNetwork.Location = new System.Drawing.Point(4, 4);
			this.tabPageNetwork.Size = new System.Drawing.Size(234, 246);
			this.tabPageNetwork.Text = "Network";
			// 
			// cbxSync
			// 
			this.cbxSync.Location = new System.Drawing.Point(48, 24);
			this.cbxSync.Size = new System.Drawing.Size(136, 20);
			this.cbxSync.Text = "Sync With Desktop";
			this.cbxSync.Visible = false;
			this.cbxSync.CheckStateChanged += new System.EventHandler(this.cbxSync_CheckStateChanged);
			// 
			// txtServiceLoc
			// 
			this.txtServiceLoc.Location = new System.Drawing.Point(80, 56);
			this.txtServiceLoc.Size = new System.Drawing.Size(144, 22);
			this.txtServiceLoc.Text = "";
			this.txtServiceLoc.TextChanged += new System.EventHandler(this.txtServiceLoc_TextChanged);
			// 
			// label24
			// 
			this.label24.Location = new System.Drawing.Point(8, 56);
			this.label24.Size = new System.Drawing.Size(72, 16);
			this.label24.Text = "Service URL:";
			// 
			// cbxOffline
			// 
			this.cbxOffline.Checked = true;
			this.cbxOffline.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbxOffline.Enabled = false;
			this.cbxOffline.Location = new System.Drawing.Point(48, 8);
			this.cbxOffline.Size = new System.Drawing.Size(96, 20);
			this.cbxOffline.Text = "Work Offline";
			this.cbxOffline.Visible = false;
			// 
			// txtLogin
			// 
			this.txtLogin.Location = new System.Drawing.Point(80, 88);
			this.txtLogin.Size = new System.Drawing.Size(144, 22);
			this.txtLogin.Text = "";
			this.txtLogin.TextChanged += new System.EventHandler(this.txtLogin_TextChanged);
			// 
			// label19
			// 
			this.label19.Location = new System.Drawing.Point(9, 88);
			this.label19.Size = new System.Drawing.Size(56, 16);
			this.label19.Text = "Email";
			// 
			// txtPassword
			// 
			this.txtPassword.Location = new System.Drawing.Point(80, 128);
			this.txtPassword.PasswordChar = '*';
			this.txtPassword.Size = new System.Drawing.Size(144, 22);
			this.txtPassword.Text = "";
			this.txtPassword.Visible = false;
			this.txtPassword.TextChanged += new System.EventHandler(this.txtPassword_TextChanged);
			// 
			// label9
			// 
			this.label9.Location = new System.Drawing.Point(8, 128);
			this.label9.Size = new System.Drawing.Size(56, 16);
			this.label9.Text = "Password";
			this.label9.Visible = false;
			// 
			// lblGoalDate
			// 
			this.lblGoalDate.Location = new System.Drawing.Point(83, 53);
			this.lblGoalDate.Size = new System.Drawing.Size(125, 16);
			this.lblGoalDate.Text = "lblGoalDate";
			// 
			// ConfigurationForm
			// 
			this.BackColor = System.Drawing.Color.SkyBlue;
			this.ClientSize = new System.Drawing.Size(242, 295);
			this.Controls.Add(this.tabControl);
			this.Menu = this.mainMenu1;
			this.MinimizeBox = false;
			this.Text = "Configuration";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.DetailForm_Closing);
			this.Load += new System.EventHandler(this.DetailForm_Load);

		}

		private void DetailForm_Load(object sender, System.EventArgs e)
		{
		}

		private void menuUpdate_Click(object sender, System.EventArgs e)
		{
			// Close raises Closing, which DetailForm_Closing cancels, so the form is hidden and
			// popped rather than disposed.
			m_autoUpdate = true;
			this.Close();
		}

		private void menuCancel_Click(object sender, System.EventArgs e)
		{
			m_autoUpdate = false;
			this.Close();
		}

		private void DetailForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Runs before wrapup, while the form is still visible and on the stack.
			GetAllValues();
			wrapup(e);
		}

		private void wrapup(System.ComponentModel.CancelEventArgs e)
		{
			// Cancelling keeps the form instance alive so the stack can show it again later.
			// Without this, Close would dispose it.
			e.Cancel = true;
			Visible = false;
			// Removes one entry from the application's form stack, returning to whatever was shown
			// beneath this form.
			App.Stack.Pop(1);
		}

		private void PopulateLookups()
		{
			// Six ticks match the six NextPosition calls below, from "Loading Lookups" through
			// "Completed".
			m_progress.Ticks = 6;
			m_progress.Show();
		
			m_progress.NextPosition("Loading Lookups...");
			m_progress.NextPosition("Loading Achieve settings...");
		
			// Setting Checked raises CheckStateChanged only when the value differs. The handler
			// then writes the same value back to Global.Settings. For cbxSync, that also
			// re-registers or clears the sync event.
			cbxSync.Checked = Global.Settings.GetBool("KeepInSync");
			cbxAllowFractions.Checked = Global.Settings.GetBool("UseFractionUnits"); 

			// Assigning Text can change the selected index, which fires the SelectedIndexChanged
			// handler and stores the matching item back into settings.
			cboRound.Text = Global.Settings.GetString("RoundFactor"); 

			cboUnitResetInterval.Text = Global.Settings.GetString("UnitResetInterval");
			cboUnitResetDay.Text = Global.Settings.GetString("UnitResetDay"); 

			cboReserveResetInterval.Text = Global.Settings.GetString("ReserveResetInterval");
			cboReserveResetDay.Text = Global.Settings.GetString("ReserveResetDay"); 

			cboCounterResetInterval.Text = Global.Settings.GetString("CounterResetInterval");								
			cboCounterResetDay.Text = Global.Settings.GetString("CounterResetDay");
			
			cboAudioMode.Text = Global.Settings.GetString("AudioMode");												
			
			// Shown in a disabled box so it cannot be edited. button1_Click sends this exact text
			// to ActivateOnline.
			txtRegID.Text = Global.applyRPN(Global.GetDeviceID()); 
			m_progress.NextPosition("Loading User Settings...");
			
			txtLogin.Text = Global.Settings.GetString("LoginName"); 
			// Loaded even though the password box is hidden, because button1_Click passes it to
			// Global.Service.Login.
			txtPassword.Text= Global.Settings.GetString("LoginPassword");
			cboCounterResetDay.Text= Global.Settings.GetString("CounterResetDay"); 
			txtServiceLoc.Text= Global.Settings.GetString("ServiceLocation");
			// Only the exact string "daily" selects index 1. Any other stored value, including
			// empty, selects "Total Goal". The resulting index change makes
			// comboBox1_SelectedIndexChanged save "total".
			switch(Global.Settings.GetString("GoalBarType"))
			{
				case ("daily"):
					cboGoalType.SelectedIndex=1;
					break;
				default:
					cboGoalType.SelectedIndex=0;
					break;
			}
		
			// A missing Global.getRC() value means trial mode, and the remaining count from
			// Global.getCT() is put into the status text.
			if (Global.getRC()=="" || Global.getRC()==null)
			{
				//Registration Code
				string days;
				days=Global.getCT();
				lblReg.Text = "Achieve is Currently Operating in Trial Mode with " + days + " Days remaining. \nRegistration to make it the full version is available from www."+ Global.distributor +".com \n(C)2004 vendor.example";
			}
			else
			{
				// If a value is present but fails RCisValid, lblReg is left as it was and the
				// registration controls stay visible.
				if(Global.RCisValid(Global.getRC()))
				{
					lblReg.Text = "User Registered, Full Version. \nUsing Registration Number:\n" + Global.getRC();
			
					//hide the registration controls once registered
					label26.Visible =false;
					// Hides only the manual-entry and activation controls. txtRegID and its label
					// stay visible.
					txtRegNumber.Visible =false;
					button1.Visible =false;
					btnRegActivate.Visible =false;
					label1.Visible =false;
				
				}
			}

			m_progress.NextPosition("Loading Activity Settings...");
			chkActivityAutoAdv.Checked = Global.Settings.GetBool("ALogAutoAdvance");
		
			m_progress.NextPosition("Loading Food Log Settings...");
			cbxFoodLogAutoAdv.Checked = Global.Settings.GetBool("FLogAutoAdvance");
			m_progress.NextPosition("Completed...");

			// Closed here so the progress control does not stay over the form after loading
			// finishes.
			m_progress.Close();

		}

		private void SaveSelections()
		{
		}

		protected virtual void OnDataChanged(EventArgs e)
		{
			// Checking for null avoids invoking an event with no subscribers.
			if (DataChanged != null)
				DataChanged(this, e);

			// Set whether or not anyone is subscribed to DataChanged.
			Global.FoodDetailDataChanged = true;
		}


		#region Methods

		private string GetAllValues()
		{
			return "";
		}

		#endregion

		#region IStackable Members

		public void UpdateData()
		{
			// "reg" opens the Registration tab, and any other mode opens Logs.
			if( Global.ConfigMode == "reg" )
                tabControl.SelectedIndex = 0;
            else
                tabControl.SelectedIndex = 1;

            // Resetting the mode means the next UpdateData opens on Logs unless a caller sets
            // "reg" again first.
            Global.ConfigMode = "config";
            m_autoUpdate = true;

		    // Repaints the newly selected tab before the slower settings load starts.
		    this.Update();
			WaitCursor.Show(true);
			PopulateLookups();
			WaitCursor.Show(false);
		}

		
		/// <summary>
		/// Lets the stack hold this object as an IStackable and still reach it as a Form.
		/// </summary>
		public Form This()
		{
			return this;
		}

		public void InitUI()
		{
			// m_progress is shared with PopulateLookups and button1_Click, so this must run before
			// either of them.
			m_progress = new ProgressControl();
			m_progress.Height = 70;
			m_progress.Width = 200;
			// Centred horizontally from the current width; for example, a width of 240 gives Left
			// = (240 - 200) / 2 = 20.
			m_progress.Top=Bounds.Height/2;
			m_progress.Left = (Width - m_progress.Width )/2;
			Controls.Add(m_progress);

			m_progress.Ticks = 3;
			m_progress.Show();
			
			m_progress.NextPosition("Building Forms...");
			// All tabs and controls come into existence here, not in the constructor.
			InitializeComponent();
			m_progress.NextPosition("Completed...");
			m_progress.Close();
		}

		#endregion

		#region Generated Members
		private System.Windows.Forms.TabControl tabControl;
		private System.Windows.Forms.TabPage tabPageDetails;
		private Microsoft.WindowsCE.Forms.InputPanel inputPanel1;
		private System.Windows.Forms.TabPage tabPageNetwork;
		private System.Windows.Forms.TextBox txtLogin;
		private System.Windows.Forms.Label label19;
		private System.Windows.Forms.TextBox txtPassword;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.CheckBox cbxOffline;
		private System.Windows.Forms.CheckBox chkActivityAutoAdv;
		private System.Windows.Forms.TabPage tabPageLogs;
		private System.Windows.Forms.CheckBox cbxFoodLogAutoAdv;
		private System.Windows.Forms.TabPage tabPageMain;
		private System.Windows.Forms.Label label34;
		private System.Windows.Forms.ComboBox cboRound;
		private System.Windows.Forms.ComboBox cboCounterResetDay;
		private System.Windows.Forms.Label label32;
		private System.Windows.Forms.ComboBox cboCounterResetInterval;
		private System.Windows.Forms.Label label33;
		private System.Windows.Forms.ComboBox cboReserveResetDay;
		private System.Windows.Forms.Label label30;
		private System.Windows.Forms.ComboBox cboReserveResetInterval;
		private System.Windows.Forms.Label label31;
		private System.Windows.Forms.ComboBox cboUnitResetDay;
		private System.Windows.Forms.Label label29;
		private System.Windows.Forms.ComboBox cboUnitResetInterval;
		private System.Windows.Forms.Label label28;
		private System.Windows.Forms.CheckBox cbxAllowFractions;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.MainMenu mainMenu1;		
		private System.Windows.Forms.Label label24;
		private System.Windows.Forms.Label label26;
		private System.Windows.Forms.Label label27;
		private System.Windows.Forms.TextBox txtRegID;		
		private System.Windows.Forms.Label lblReg;
		private System.Windows.Forms.Button btnRegActivate;
		private System.Windows.Forms.TextBox txtRegNumber;
		private System.Windows.Forms.Label label21;
		private System.Windows.Forms.ComboBox cboAudioMode;
		private System.Windows.Forms.CheckBox cbxSync;
		private System.Windows.Forms.Label lblGoalDate;
		private DateTimePicker dtmGoalDate;
		private System.Windows.Forms.Label label50;
		private System.Windows.Forms.ComboBox cboGoalType;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtServiceLoc;		

		/// <summary>
		/// Created once in InitUI and reused by every progress display on this form.
		/// </summary>
		private ProgressControl m_progress;

		private string m_orgValues;

		#endregion


		private void LoadDefaults()
		{			
		}

		private void cbxAllowFractions_CheckStateChanged(object sender, System.EventArgs e)
		{
			// Booleans are stored as the text of bool.ToString(), "True" or "False".
			Global.Settings.SetValue("UseFractionUnits",cbxAllowFractions.Checked.ToString());
		}

		private void cboRound_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Stores the item text, such as ".25", and not the index.
			Global.Settings.SetValue("RoundFactor",cboRound.SelectedItem.ToString());
		}

		private void cboUnitResetInterval_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Also drives the main bar period: Daily maps to "Today", Weekly to "Week" and Monthly
			// to "Month".
			Global.Settings.SetValue("UnitResetInterval",cboUnitResetInterval.SelectedItem.ToString());
			if(cboUnitResetInterval.SelectedIndex ==0)
				Global.Settings.SetValue("MainBar","Today");
			if(cboUnitResetInterval.SelectedIndex ==1)
				Global.Settings.SetValue("MainBar","Week");		
			if(cboUnitResetInterval.SelectedIndex ==2)
				Global.Settings.SetValue("MainBar","Month");
		}

		private void cboUnitResetDay_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			Global.Settings.SetValue("UnitResetDay",cboUnitResetDay.SelectedItem.ToString());
		}

		private void cboReserveResetInterval_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Same index mapping as the primary interval, but written to "SecondaryBar".
			Global.Settings.SetValue("ReserveResetInterval",cboReserveResetInterval.SelectedItem.ToString());
			if(cboReserveResetInterval.SelectedIndex ==0)
				Global.Settings.SetValue("SecondaryBar","Today");
			if(cboReserveResetInterval.SelectedIndex ==1)
				Global.Settings.SetValue("SecondaryBar","Week");		
			if(cboReserveResetInterval.SelectedIndex ==2)
				Global.Settings.SetValue("SecondaryBar","Month");
		}

		private void cboReserveResetDay_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			Global.Settings.SetValue("ReserveResetDay",cboReserveResetDay.SelectedItem.ToString());
		}

		private void cboCounterResetInterval_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			Global.Settings.SetValue("CounterResetInterval",cboCounterResetInterval.SelectedItem.ToString());
		}

		private void cboCounterResetDay_SelectedIndexChanged(object sender, System.EventArgs e)
		{
		
			Global.Settings.SetValue("CounterResetDay",cboCounterResetDay.SelectedItem.ToString());
		}

		private void txtLogin_TextChanged(object sender, System.EventArgs e)
		{
			// Fires on every keystroke, so the stored login tracks each intermediate edit.
			Global.Settings.SetValue("LoginName",txtLogin.Text);
		}

		private void txtPassword_TextChanged(object sender, System.EventArgs e)
		{
			Global.Settings.SetValue("LoginPassword",txtPassword.Text);
		}

		private void chkActivityAutoAdv_CheckStateChanged(object sender, System.EventArgs e)
		{
			Global.Settings.SetValue("ALogAutoAdvance",chkActivityAutoAdv.Checked.ToString());
		}

		private void cbxFoodLogAutoAdv_CheckStateChanged(object sender, System.EventArgs e)
		{
			Global.Settings.SetValue("FLogAutoAdvance",cbxFoodLogAutoAdv.Checked.ToString());
		}

		private void cboAudioMode_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			Global.Settings.SetValue("AudioMode",cboAudioMode.SelectedItem.ToString());
		}

		private void button1_Click(object sender, System.EventArgs e)
		{
			
			//activate online
			string result;
			// Online activation needs the email from the Network tab. Without it, the user is sent
			// to tab 3 and focus moves to the login box.
			if(txtLogin.Text=="")
			{
				MessageBox.Show("Please Enter Your Email Address on the Network Tab First Code First.",
					"ERROR",MessageBoxButtons.OK,
					MessageBoxIcon.Exclamation,MessageBoxDefaultButton.Button1);
				tabControl.SelectedIndex = 3;
				txtLogin.Focus();
				return;
			}
			m_progress.Ticks = 5;
			m_progress.NextPosition("Connecting...");
            m_progress.Show();
            Refresh();
			// On a failed login, Global.LoggedIn is cleared and the method returns before any
			// activation request is made.
			if(!Global.Service.Login(txtLogin.Text, txtPassword.Text))
			{
				MessageBox.Show("There was a problem logging you in. Please confirm that You are connected to the internet, or your device is inthe cradle and Your login Name(Email) is set correctly in the network configuration section.");

				m_progress.NextPosition("Done...");
				m_progress.Hide();	
				Global.LoggedIn = false;
				return;
			}

			m_progress.NextPosition("Requesting Activation...");
			// The service reply decides the branch. Null shows an error, and "active" (any case)
			// means the user is already activated. Any other reply is trimmed and treated as a
			// candidate code.
			result=Global.Service.ActivateOnline(txtRegID.Text);

			if (result !=null)
			{
				if (result.ToLower()=="active")
				{
					m_progress.NextPosition("Activation Denied...");
					MessageBox.Show("ValteRia has already been activated for this User. \n If you recieve this message in error or require additional assistance, please contact support@vendor.example",
						"Vendor",MessageBoxButtons.OK,
						MessageBoxIcon.None,MessageBoxDefaultButton.Button1);
					m_progress.Hide();
					return;
				}
				else
				{
					// The reply is checked with RCisValid before parseRC is called. A successful
					// parse shows the thank-you message and updates the status label.
					if(Global.RCisValid(result.Trim()))
					{
						m_progress.NextPosition("Confirming...");
						if(Global.parseRC(result.Trim()))
						{
							MessageBox.Show("Thank You For Registering ValteRia",
								"Vendor",MessageBoxButtons.OK,
								MessageBoxIcon.None,MessageBoxDefaultButton.Button1);
							lblReg.Text = "User Registered, Full Version.\n an Email has been sent to you with the your Registration Key for your records.";
						}
					}
					else
					{
						MessageBox.Show("An Error has occured!\nIf you have purchased ValteRia, please send the regid to registration@vendor.example to recieve your registration code.",
							"ERROR",MessageBoxButtons.OK,
							MessageBoxIcon.Exclamation,MessageBoxDefaultButton.Button1);
					}
				}

			}
			else
			{
				MessageBox.Show("An Error has occured!\nIf you have purchased ValteRia, please send the regid to registration@vendor.example to recieve your registration code.",
					"ERROR",MessageBoxButtons.OK,
					MessageBoxIcon.Exclamation,MessageBoxDefaultButton.Button1);
			}

			// Reached on every path except the empty-login, failed-login and already-active
			// returns.
			m_progress.NextPosition("Finished...");
			m_progress.Hide();
			
		}

		private void cbxSync_CheckStateChanged(object sender, System.EventArgs e)
		{
			try
			{
				Global.Settings.SetValue("KeepInSync",cbxSync.Checked.ToString());

				// Registers ASync.exe from the application folder to run when a desktop sync ends.
				// When unchecked, it registers the same program with NOTIFICATION_EVENT_NONE
				// instead.
				if (cbxSync.Checked)				
					ObtaNex.Sync.CeRunAppAtEvent(System.IO.Path.Combine(Global.AppPath,"ASync.exe"),ObtaNex.Sync.NOTIFICATION_EVENT_SYNC_END);
				else
					ObtaNex.Sync.CeRunAppAtEvent(System.IO.Path.Combine(Global.AppPath,"ASync.exe"),ObtaNex.Sync.NOTIFICATION_EVENT_NONE);
			}
			catch (Exception ex)
			{
				// Any failure while saving the setting or registering the program goes to
				// Global.HandleError, so it is not raised to the caller.
				Global.HandleError(this, ex);
			}

		}

		private void comboBox1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Index 0 stores "total" and index 1 stores "daily", the strings PopulateLookups reads
			// back. Any other index, such as -1, stores nothing.
			switch(cboGoalType.SelectedIndex)
			{			
				case 0:
					Global.Settings.SetValue("GoalBarType","total");
					break;
				case 1:
					Global.Settings.SetValue("GoalBarType","daily");
					break;
				default:
					break;
			}
		}

		private void txtServiceLoc_TextChanged(object sender, System.EventArgs e)
		{
			// Copies the current stored location into "ServiceLastLocation" before overwriting it
			// with the box's text.
			Global.Settings.SetValue("ServiceLastLocation",Global.Settings.GetString("ServiceLocation"));
			Global.Settings.SetValue("ServiceLocation",txtServiceLoc.Text);
			
		}

		private void button1_Click_1(object sender, System.EventArgs e)
		{
			// Manual registration takes the typed code, trims it, and applies the same
			// RCisValid-then-parseRC sequence used for online activation.
			if(txtRegNumber.Text=="")
				{
					MessageBox.Show("Please Enter Your Registration Code First.",
						"ERROR",MessageBoxButtons.OK,
						MessageBoxIcon.Exclamation,MessageBoxDefaultButton.Button1);
					return;
				}
				if(Global.RCisValid(txtRegNumber.Text.Trim()))
				{
					if(Global.parseRC(txtRegNumber.Text.Trim()))
					{
						MessageBox.Show("Thank You For Registering ValteRia",
							"Vendor",MessageBoxButtons.OK,
							MessageBoxIcon.None,MessageBoxDefaultButton.Button1);
						lblReg.Text = "User Registered, Full Version.";
					}
				}
				else
				{
					MessageBox.Show("The Reg Number you have entered is Invalid, Please be sure that it is entered exactly as you recieved it, The Reg Code is Case Sensitive.",
						"ERROR",MessageBoxButtons.OK,
						MessageBoxIcon.Exclamation,MessageBoxDefaultButton.Button1);
				}
		}
	}		

	#endregion
}
