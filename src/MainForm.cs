/*
 * Main window of a Windows CE app. It shows the active user's daily log on a GoalGauge control and
 * offers menus to switch users, view BMI and BMR, purge logs, back up, restore or import data, and
 * reset. InitUI must run first: it builds the controls and wires the gauge's events. MainForm_Load
 * then fills the user menu and sets m_DoneLoading, after which each OnActivated calls UpdateData.
 * UpdateData loads or creates the UserLog row for the gauge's date, copies it into Global.Counters
 * and pushes the derived values back into the gauge. Other screens are opened by pushing a form
 * type, looked up by name, onto App.Stack.
 */
using System;
using System.IO;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using System.Collections;
using System.Diagnostics;
using System.Text;

namespace ObtaNex
{
	/// <summary>
	/// Summary description for MainForm.
	/// </summary>
	public class MainForm : System.Windows.Forms.Form, IStackable
	{
		#region Designer generated code
		/// <summary>
		/// While false, OnActivated skips its reload. It is set true only at the end of
		/// MainForm_Load and by the backup and restore handlers. UpdateData clears it when loading
		/// fails.
		/// </summary>
		bool m_DoneLoading = false;
		/// <summary>
		/// Set by the DateChanged handler so the next UpdateData skips its new-day check once.
		/// UpdateData clears it again.
		/// </summary>
		bool m_ignoreDate  = false;
		/// <summary>
		/// Off-screen bitmap kept at the form's size by CreateMemoryBitmap.
		/// </summary>
		private Bitmap m_bmp;
		private GoalGauge m_GoalGauge;
		/// <summary>
		/// Config file beside the executable. The reset handlers delete it.
		/// </summary>
		internal static String FileName 
		{
			get { return Path.Combine(theLocation,"ObtaNex.exe.config"); }
		}
		/// <summary>
		/// Progress overlay; each long operation sets Ticks, advances with NextPosition and hides
		/// it at the end.
		/// </summary>
		private ProgressControl m_progress;
		private System.Windows.Forms.OpenFileDialog openFile;
		private System.Windows.Forms.Label lblMain;
		/// <summary>
		/// Cached UserLog row for the gauge's date. Handlers set it to null after switching users,
		/// purging or deleting a day so UpdateData treats the next load as a first load.
		/// </summary>
		private DataRow userLogData = null;
		private MainMenu mainMenu;
		private MenuItem menuItem1;
		private MenuItem menuItem3;
		private MenuItem menuItem4;
		private MenuItem menuItem9;
		private MenuItem menuItem12;
		private MenuItem menuDBBackup;
		private MenuItem menuAbout;
		private MenuItem menuRegister;
		private MenuItem menuWebsite;
		private MenuItem menuEmail;
		private MenuItem menuDBRestore;
		private MenuItem menuItem5;
		private MenuItem menuDBData;
		private MenuItem menuDBImport;
		private MenuItem menuDBExport;
		private MenuItem menuItem6;
		private MenuItem mnuPurgeUserLog;
		private MenuItem mnuPurgeFoodLog;
		private MenuItem menuItem11;
		private MenuItem menuItem8;
		private MenuItem menuItem13;
		private MenuItem menuItem14;
		private MenuItem mnuDeleteToday;
		private MenuItem menuItem16;
		private MenuItem menuItem15;
		private MenuItem menuItem10;
		/// <summary>
		/// Soft input panel, turned on and off by the gauge's OpenInputPanel and CloseInputPanel
		/// events.
		/// </summary>
		private InputPanel inputPanel1;
		private MenuItem menuItem2;

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		static void Main() 
		{
			// Startup is handed to App.Main. This form's controls are built later in InitUI.
			App.Main();
		}

		/// <summary>
		/// Empty on purpose. InitUI must be called before the form loads, because MainForm_Load
		/// uses m_GoalGauge and the menu items that InitializeComponent creates there.
		/// </summary>
		public MainForm()
		{
		}
		
		#endregion
		#region Events

		/// <summary>
		/// Unsaved counters are written before ExitApp so the last changes are not lost on close.
		/// </summary>
		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{

			if ( Global.Counters.DataChangedSinceSaved )
			{
				Global.Counters.SaveData();
			}
			App.Stack.ExitApp(this) ;
		
			base.OnClosing (e);
		}
		/// <summary>
		/// Builds four top-level menus: User, View, Tools and Info. Items whose Text is "-" are
		/// separators, Export starts disabled, and the two Support items have no Click handlers.
		/// User submenus are added at run time by addSubmenu.
		/// </summary>
		private void InitializeComponent()
		{
			this.openFile = new System.Windows.Forms.OpenFileDialog();
			this.lblMain = new System.Windows.Forms.Label();
			this.mainMenu = new System.Windows.Forms.MainMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem8 = new System.Windows.Forms.MenuItem();
			this.menuItem13 = new System.Windows.Forms.MenuItem();
			this.menuItem14 = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.mnuPurgeUserLog = new System.Windows.Forms.MenuItem();
			this.mnuPurgeFoodLog = new System.Windows.Forms.MenuItem();
			this.menuItem11 = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.menuDBBackup = new System.Windows.Forms.MenuItem();
			this.menuDBRestore = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.menuDBData = new System.Windows.Forms.MenuItem();
			this.menuDBImport = new System.Windows.Forms.MenuItem();
			this.menuDBExport = new System.Windows.Forms.MenuItem();
			this.menuItem16 = new System.Windows.Forms.MenuItem();
			this.mnuDeleteToday = new System.Windows.Forms.MenuItem();
			this.menuItem6 = new System.Windows.Forms.MenuItem();
			this.menuItem15 = new System.Windows.Forms.MenuItem();
			this.menuItem10 = new System.Windows.Forms.MenuItem();
			this.menuItem9 = new System.Windows.Forms.MenuItem();
			this.menuAbout = new System.Windows.Forms.MenuItem();
			this.menuRegister = new System.Windows.Forms.MenuItem();
			this.menuItem12 = new System.Windows.Forms.MenuItem();
			this.menuWebsite = new System.Windows.Forms.MenuItem();
			this.menuEmail = new System.Windows.Forms.MenuItem();
			this.inputPanel1 = new Microsoft.WindowsCE.Forms.InputPanel();
			// 
			// lblMain
			// 
			this.lblMain.Location = new System.Drawing.Point(3, 1);
			this.lblMain.Size = new System.Drawing.Size(236, 270);
			this.lblMain.Text = "Main Interface place holder";
			// 
			// mainMenu
			// 
			this.mainMenu.MenuItems.Add(this.menuItem1);
			this.mainMenu.MenuItems.Add(this.menuItem8);
			this.mainMenu.MenuItems.Add(this.menuItem3);
			this.mainMenu.MenuItems.Add(this.menuItem9);
			// 
			// menuItem1
			// 
			this.menuItem1.Text = "User";
			// 
			// menuItem8
			// 
			this.menuItem8.MenuItems.Add(this.menuItem13);
			this.menuItem8.MenuItems.Add(this.menuItem14);
			this.menuItem8.Text = "View";
			// 
			// menuItem13
			// 
			this.menuItem13.Text = "My BMI";
			this.menuItem13.Click += new System.EventHandler(this.menuItem13_Click_1);
			// 
			// menuItem14
			// 
			this.menuItem14.Text = "My BMR";
			this.menuItem14.Click += new System.EventHandler(this.menuItem14_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.MenuItems.Add(this.mnuPurgeUserLog);
			this.menuItem3.MenuItems.Add(this.mnuPurgeFoodLog);
			this.menuItem3.MenuItems.Add(this.menuItem11);
			this.menuItem3.MenuItems.Add(this.menuItem4);
			this.menuItem3.MenuItems.Add(this.menuItem16);
			this.menuItem3.MenuItems.Add(this.mnuDeleteToday);
			this.menuItem3.MenuItems.Add(this.menuItem6);
			this.menuItem3.MenuItems.Add(this.menuItem15);
			this.menuItem3.MenuItems.Add(this.menuItem10);
			this.menuItem3.Text = "Tools";
			// 
			// mnuPurgeUserLog
			// 
			this.mnuPurgeUserLog.Text = "Purge User Log";
			this.mnuPurgeUserLog.Click += new System.EventHandler(this.mnuPurgeUserLog_Click);
			// 
			// mnuPurgeFoodLog
			// 
			this.mnuPurgeFoodLog.Text = "Purge Food Log";
			this.mnuPurgeFoodLog.Click += new System.EventHandler(this.mnuPurgeFoodLog_Click);
			// 
			// menuItem11
			// 
			this.menuItem11.Text = "Purge Activity Log";
			this.menuItem11.Click += new System.EventHandler(this.menuItem11_Click);
			// 
			// menuItem4
			// 
			this.menuItem4.MenuItems.Add(this.menuDBBackup);
			this.menuItem4.MenuItems.Add(this.menuDBRestore);
			this.menuItem4.MenuItems.Add(this.menuItem2);
			this.menuItem4.MenuItems.Add(this.menuItem5);
			this.menuItem4.MenuItems.Add(this.menuDBData);
			this.menuItem4.Text = "Database";
			// 
			// menuDBBackup
			// 
			this.menuDBBackup.Text = "Backup";
			this.menuDBBackup.Click += new System.EventHandler(this.menuDBBackup_Click);
			// 
			// menuDBRestore
			// 
			this.menuDBRestore.Text = "Restore";
			this.menuDBRestore.Click += new System.EventHandler(this.menuDBRestore_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.Text = "Full Reset";
			this.menuItem2.Click += new System.EventHandler(this.menuItem2_Click_1);
			// 
			// menuItem5
			// 
			this.menuItem5.Text = "-";
			// 
			// menuDBData
			// 
			this.menuDBData.MenuItems.Add(this.menuDBImport);
			this.menuDBData.MenuItems.Add(this.menuDBExport);
			this.menuDBData.Text = "Data";
			// 
			// menuDBImport
			// 
			this.menuDBImport.Text = "Import";
			this.menuDBImport.Click += new System.EventHandler(this.menuDBImport_Click_1);
			// 
			// menuDBExport
			// 
			this.menuDBExport.Enabled = false;
			this.menuDBExport.Text = "Export";
			this.menuDBExport.Click += new System.EventHandler(this.menuDBExport_Click);
			// 
			// menuItem16
			// 
			this.menuItem16.Text = "-";
			// 
			// mnuDeleteToday
			// 
			this.mnuDeleteToday.Text = "Delete Day";
			this.mnuDeleteToday.Click += new System.EventHandler(this.mnuDeleteToday_Click);
			// 
			// menuItem6
			// 
			this.menuItem6.Text = "-";
			// 
			// menuItem15
			// 
			this.menuItem15.Text = "System Configuration";
			this.menuItem15.Click += new System.EventHandler(this.menuItem15_Click);
			// 
			// menuItem10
			// 
			this.menuItem10.Text = "User Maintenance";
			this.menuItem10.Click += new System.EventHandler(this.menuItem10_Click);
			// 
			// menuItem9
			// 
			this.menuItem9.MenuItems.Add(this.menuAbout);
			this.menuItem9.MenuItems.Add(this.menuRegister);
			this.menuItem9.MenuItems.Add(this.menuItem12);
			this.menuItem9.Text = "Info";
			// 
			// menuAbout
			// 
			this.menuAbout.Text = "About";
			this.menuAbout.Click += new System.EventHandler(this.menuAbout_Click);
			// 
			// menuRegister
			// 
			this.menuRegister.Text = "Registration";
			this.menuRegister.Click += new System.EventHandler(this.menuRegister_Click);
			// 
			// menuItem12
			// 
			this.menuItem12.MenuItems.Add(this.menuWebsite);
			this.menuItem12.MenuItems.Add(this.menuEmail);
			this.menuItem12.Text = "Support";
			// 
			// menuWebsite
			// 
			this.menuWebsite.Text = "WWW.Vendor.example";
			// 
			// menuEmail
			// 
			this.menuEmail.Text = "Support@Vendor.example";
			// 
			// MainForm
			// 
			this.ClientSize = new System.Drawing.Size(234, 270);
			this.Menu = this.mainMenu;
			this.Text = "ValteRia";
			this.Load += new System.EventHandler(this.MainForm_Load);

		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
		}

		
		/// <summary>
		/// Replaces the bitmap only when it is missing or its size differs from the form, so
		/// repeated calls at the same size reuse it.
		/// </summary>
		private void CreateMemoryBitmap()
		{
			if(m_bmp == null ||
				m_bmp.Width != this.Width ||
				m_bmp.Height != this.Height)
			{
				m_bmp = new Bitmap(this.Width, this.Height);
			}
		}

		/// <summary>
		/// Loads the logo from an embedded resource and draws it centred, with white made
		/// transparent by the colour key. For example, a 234x270 client area and a 100x50 logo give
		/// a target rectangle at (67,110).
		/// </summary>
		private void DoSplashScreen(Graphics gxPhys)
		{
			Assembly a = Assembly.GetExecutingAssembly();
			Bitmap m_bmp_log = new Bitmap(a.GetManifestResourceStream("ObtaNex.images.logo.bmp"));
			
			System.Drawing.Imaging.ImageAttributes iaSrc = new System.Drawing.Imaging.ImageAttributes();
			iaSrc.SetColorKey(Color.White,Color.White);
			Rectangle rcDest = new Rectangle(this.ClientRectangle.Width / 2 - m_bmp_log.Width / 2 ,
				this.ClientRectangle.Height / 2 - m_bmp_log.Height / 2 ,
				m_bmp_log.Width , m_bmp_log.Height);
			gxPhys.DrawImage(m_bmp_log, rcDest, 0, 0,
				m_bmp_log.Width, m_bmp_log.Height, GraphicsUnit.Pixel,
				iaSrc);
		}

		/// <summary>
		/// Each user name becomes an item under the User menu. mniUser_Click later uses the item's
		/// Text as the key into Global.UserList, so the text must match that key exactly.
		/// </summary>
		private void addSubmenu(String menu)
		{
			MenuItem sub = new MenuItem();
		
			// Set properties for the submenu item.
			sub.Text = menu;
		
			// Add the submenu items directly to the User menu. The User menu
			// effectively becomes the parent menu of the submenu.
			menuItem1.MenuItems.Add(sub);
			sub.Click +=new EventHandler(mniUser_Click);
		}
		/// <summary>
		/// Order matters: users and menus first, then the gauge, then settings. m_DoneLoading is
		/// set last, so activations during loading do not call UpdateData early.
		/// </summary>
		private void MainForm_Load(object sender, System.EventArgs e)
		{
			LoadUserList();

			foreach (DictionaryEntry item in Global.UserList)
			{
				addSubmenu(item.Key.ToString());
			}
			// lblMain only supplied the gauge's bounds in InitUI. It is added and then removed so
			// that only the gauge stays on the form.
			this.Controls.Add(lblMain);
			this.Controls.Add(m_GoalGauge);
			this.Controls.Remove(lblMain);
			// Graph data is loaded here once; OnActivated reloads it on each later activation.
			m_GoalGauge.LoadGraphData();
			this.Visible = false;
			this.FormBorderStyle = FormBorderStyle.FixedSingle;
			this.WindowState = FormWindowState.Normal;
			this.ControlBox = true;
			this.Visible = true;
			this.MinimizeBox = true;
			this.ClientSize = new System.Drawing.Size(234, 270);
			LoadSettings();
			UpdateApp();

			// Settings.AutoWrite is turned on only after loading finishes.
			Global.Settings.AutoWrite = true;

			m_DoneLoading = true;
		}

		/// <summary>
		/// Maps each FullName to its UserID as strings. It assigns through the indexer, so a
		/// repeated FullName replaces the earlier entry and the last row wins.
		/// </summary>
		void LoadUserList()
		{
			DataTable dt = Global.Data.Local.GetUserList();
			for (int i = 0; i < dt.Rows.Count; i++)
				Global.UserList[dt.Rows[i]["FullName"].ToString()] = dt.Rows[i]["UserID"].ToString();
		}

		void UpdateApp()
		{
			bool BootStrapNeeded = !LocalStorage.Exists;
		}
		private void LoadSettings()
		{
		}
		/// <summary>
		/// Both branches below leave loadNeeded true, so every call reloads the row. Later calls
		/// may first move the gauge to today. Any exception, including a failed double.Parse on an
		/// empty or DBNull column, lands in the catch.
		/// </summary>
		public void UpdateData()
		{

			try
			{
				bool loadNeeded = false;

				//if this is the first time data has been accessed, then load it
				if (userLogData == null)
				{
					loadNeeded = true;
				}
				else
				{
					// need to check to see if its a new day(this.value is current day's default date)
					if (!m_ignoreDate)//prevent loops if we are incrementing the date right now
					{
						// Compares today with the stored TodayDate setting. If TodayDate holds
						// yesterday, CompareTo returns a positive value and the gauge moves to
						// today.
						if (DateTime.Today.CompareTo(DateTime.Parse(Global.Settings.GetString("TodayDate")).Date) > 0)
						{
							m_GoalGauge.Value = DateTime.Today.Date ;

						}
					}
					loadNeeded = true;//reload
					m_ignoreDate = false;//clear the ignore date so we only ignore this once

	
				}
				if (loadNeeded)
				{
					// Dirty counters are saved before the reload below overwrites them.
					if (Global.Counters.DataChangedSinceSaved)
					{
						Global.Counters.SaveData();
					}
					userLogData= Global.Data.GetUserLog(m_GoalGauge.Value);
					
					// No row exists for the gauge's date yet, so one is created from the latest
					// earlier row or, failing that, from the user profile.
					if (userLogData == null)
					{
						userLogData = Global.Data.GetLastUserLog(m_GoalGauge.Value);
						double goalCals = 0.0;
						// No history at all: the new row takes the profile weight, zeros for every
						// counter, and goal calories computed from that weight.
						if (userLogData == null)
						{
							goalCals = Health.calcGoalCals(Global.ActiveUser.Weight);
							Global.Data.AddUserLogEntry(m_GoalGauge.Value,Global.ActiveUser.ID,Global.GetID(),
								Global.ActiveUser.Weight,// weight
								0,//units
								0,//reserve
								0,//Goal
								0,//CounterC
								0,//CounterA
								0,//CounterB
								0,//CounterD
								0,//heartRate
								0,//Sleep
								0,//BFat
								goalCals
								);
							userLogData = Global.Data.GetUserLog(m_GoalGauge.Value);
							
						}
						else
						{
							// Carry-over case: weight, goal, counters, heart rate, sleep and body
							// fat are copied from the earlier row, while units and reserve start
							// again at 0. The row is re-read afterwards so userLogData is the
							// stored copy.
							goalCals = Health.calcGoalCals(double.Parse(userLogData["Weight"].ToString()));
							Global.Data.AddUserLogEntry(m_GoalGauge.Value,Global.ActiveUser.ID,
								Global.GetID(),
								double.Parse(userLogData["Weight"].ToString()),// weight
								0,//units
								0,//reserve
								double.Parse(userLogData["Goal"].ToString()),//Goal
								double.Parse(userLogData["CounterC"].ToString()),//CounterC
								double.Parse(userLogData["CounterA"].ToString()),//CounterA
								double.Parse(userLogData["CounterB"].ToString()),//CounterB
								double.Parse(userLogData["CounterD"].ToString()),//CounterD
								double.Parse(userLogData["HeartRate"].ToString()),//heartRate
								double.Parse(userLogData["Sleep"].ToString()),//Sleep
								double.Parse(userLogData["BFat"].ToString()),//BFat
								goalCals
								);
							userLogData = Global.Data.GetUserLog(m_GoalGauge.Value);
							Global.PlaySound("anewday.wav");

						}
							
					}
					
					// Every column is copied into Global.Counters. The Reserve counter is read
					// from the Bank column.
					Global.Counters.BFat = double.Parse(userLogData["BFat"].ToString());
					Global.Counters.Sleep = double.Parse(userLogData["Sleep"].ToString());
					Global.Counters.HeartRate = double.Parse(userLogData["HeartRate"].ToString());
					Global.Counters.CounterC =double.Parse(userLogData["CounterC"].ToString()) ;
					Global.Counters.weight = double.Parse(userLogData["Weight"].ToString()) ;
					Global.Counters.Units = double.Parse(userLogData["Units"].ToString()) ;
					Global.Counters.Reserve = double.Parse(userLogData["Bank"].ToString()) ;
					Global.Counters.Goal = double.Parse(userLogData["Goal"].ToString()) ;
					Global.Counters.CounterA = double.Parse(userLogData["CounterA"].ToString()) ;
					Global.Counters.CounterB =  double.Parse(userLogData["CounterB"].ToString()) ;
					Global.Counters.CounterD = double.Parse(userLogData["CounterD"].ToString()) ;
					Global.Counters.GoalCals = double.Parse(userLogData["GoalCals"].ToString());
					Global.Counters.LogDate = DateTime.Parse(userLogData["LogDate"].ToString()) ;
					
					

					// When CheckCounterRules returns true, the counters are saved right away.
					if( Global.Counters.CheckCounterRules() )
					{
						Global.Counters.SaveData() ;
					}
				}

				// Weight still to lose, in the unit chosen by the Metric setting. For example, 180
				// lbs with a 160 lbs goal gives 20.
				m_GoalGauge.Goal = Global.Counters.weight - (Global.Settings.GetBool("Metric") ? Global.ActiveUser.GoalWeightInKg : Global.ActiveUser.GoalWeightInLbs);  ;
				// Remaining amount is the maximum minus the amount used. For example, UnitMax 20
				// with 7 used gives 13. Reserve is computed the same way.
				double units = Global.ActiveUser.UnitMax - Global.Counters.UsedUnits;
				m_GoalGauge.Units = units;
				double reserve = Global.ActiveUser.ReserveMax - Global.Counters.UsedReserve;
				m_GoalGauge.Reserve = reserve;
				m_GoalGauge.CounterA = Global.Counters.CounterA;
				m_GoalGauge.CounterB = Global.Counters.CounterB;
				m_GoalGauge.CounterD = Global.Counters.CounterD;
				m_GoalGauge.CounterC = Global.Counters.CounterC;
				m_GoalGauge.GoalCals = Global.Counters.GoalCals;
				m_GoalGauge.UnitMax = Global.ActiveUser.UnitMax + 1;
				m_GoalGauge.UnitMin = Global.ActiveUser.UnitMin;
				m_GoalGauge.ReserveMax = Global.ActiveUser.ReserveMax;
				m_GoalGauge.ReserveMin = Global.ActiveUser.ReserveMin;

				// The goal scale runs from 0 up to the profile weight minus the goal weight. For
				// example, a profile of 200 lbs and a goal of 160 gives GoalMax 40, so the Goal of
				// 20 above sits halfway.
				bool bMetric=Global.Settings.GetBool("Metric");
				if (!bMetric) 
				{ 
					m_GoalGauge.GoalMax = Global.ActiveUser.WeightInLbs - Global.ActiveUser.GoalWeightInLbs;
					m_GoalGauge.GoalMin = 0;
				}
				else if (bMetric)
				{ 
					m_GoalGauge.GoalMax = Global.ActiveUser.WeightInKg - Global.ActiveUser.GoalWeightInKg;
					m_GoalGauge.GoalMin = 0;
				}
			}
			catch(Exception x)
			{
				// After a failure, activations stop calling UpdateData until a backup or restore
				// sets the flag again.
				m_DoneLoading = false;
				Global.HandleError(this,x);
			}
		}
			
		/// <summary>
		/// Runs whenever the form is activated again, for example when a pushed form returns. The
		/// User menu is cleared before rebuilding so entries are not added twice. Global.UserList
		/// itself is not reloaded here.
		/// </summary>
		protected override void OnActivated(EventArgs e)
		{
			if (m_DoneLoading)
			{
				UpdateData();
				m_GoalGauge.LoadGraphData();
				menuItem1.MenuItems.Clear();

				foreach (DictionaryEntry item in Global.UserList)
				{
					addSubmenu(item.Key.ToString());
				}

			}
			base.OnActivated(e);
		}
		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
		}
		#endregion
		#region IStackable Members

		public Form This()
		{
			return this;
		}

		#endregion
		/// <summary>
		/// Sets TodayDate to today, places the gauge on lblMain's bounds, wires all six gauge
		/// events and centres the progress overlay. For example, a form 240 wide with a 200-wide
		/// overlay gives Left 20.
		/// </summary>
		public void InitUI()
		{
			InitializeComponent();
			Global.Settings.SetValue("TodayDate",DateTime.Today.ToShortDateString());
			m_GoalGauge = new GoalGauge();
			m_GoalGauge.Left = lblMain.Left;
			m_GoalGauge.Top = lblMain.Top  ;
			m_GoalGauge.Width = lblMain.Width ;
			m_GoalGauge.Height = lblMain.Height ;
			m_GoalGauge.ActivityButtonClicked +=new EventHandler(m_GoalGauge_ActivityButtonClicked);
			m_GoalGauge.FoodButtonClicked +=new EventHandler(m_GoalGauge_FoodButtonClicked);
			m_GoalGauge.OnlineButtonClicked +=new EventHandler(m_GoalGauge_OnlineButtonClicked);
			m_GoalGauge.DateChanged += new EventHandler(m_GoalGauge_DateChanged);
			m_GoalGauge.OpenInputPanel +=new EventHandler(m_GoalGauge_OpenInputPanel);
			m_GoalGauge.CloseInputPanel +=new EventHandler(m_GoalGauge_CloseInputPanel);
			m_progress = new ProgressControl();
			this.Controls.Add(m_progress);
			m_progress.Height = 70;
			m_progress.Width = 200;
			m_progress.Top = (this.Height - m_progress.Height) /2;
			m_progress.Left = (this.Width - m_progress.Width) /2;
			this.MinimizeBox = false;
		}
		/// <summary>
		/// Opens only when registration flag 0 is active, and saves the counters first. Otherwise
		/// the value from getRC is checked: if RCisValid accepts it, AddFeature runs; if not,
		/// Expired runs. The food button uses flag 1 and the online button uses flag 3.
		/// </summary>
		private void m_GoalGauge_ActivityButtonClicked(object sender, EventArgs e)
		{
			if (Global.RegFlagIsActive(0))
			{
				Global.PlaySound("activitylog.wav");
				Global.Counters.SaveData();
				App.Stack.Push(Global.GetType("ActivityLogForm")) ;
			}
			else
			{
				if (Global.RCisValid(Global.getRC()))
					Global.AddFeature();
				else
					Global.Expired();
			}
		
		}

		private void m_GoalGauge_FoodButtonClicked(object sender, EventArgs e)
		{
			if (Global.RegFlagIsActive(1))
			{
				Global.PlaySound("foodlog.wav");
				Global.Counters.SaveData();
				App.Stack.Push(Global.GetType("FoodLogForm")) ;
			}
			else
			{
				if (Global.RCisValid(Global.getRC()))
					Global.AddFeature();
				else
					Global.Expired();
			}
			
			
		}
		private void m_GoalGauge_OnlineButtonClicked(object sender, EventArgs e)
		{
			if (Global.RegFlagIsActive(3))
			{
				// The online form also needs a non-empty ServiceLocation setting; without it a
				// message is shown instead.
				if (Global.Settings.GetString("ServiceLocation") != "") 
				{
					Global.PlaySound("online.wav");
					App.Stack.Push(Global.GetType("DownloadsForm")) ;
				}
				else
				{
					MessageBox.Show("The Web Service Location Has Not Been Set in the Configuration Form!");
				}
			}
			else
			{
				if (Global.RCisValid(Global.getRC()))
					Global.AddFeature();
				else
					Global.Expired();
			}
		}//end void OnlineButtonClicked

		/// <summary>
		/// Each step advances the overlay. Most table creators run twice, with false and then true.
		/// An exception stops the remaining steps and goes to HandleError.
		/// </summary>
		private void createTables()
		{
			try
			{
				m_progress.Ticks = 9;
				m_progress.Show();
				m_progress.NextPosition("Creating Database...");
				Global.Data.Local.CreateDatabase();
				
				m_progress.NextPosition("Creating Food Def Table...");
				Global.Data.Local.CreateFoodDefTable(false);
				Global.Data.Local.CreateFoodDefTable(true);

				m_progress.NextPosition("Creating Group Table...");
				Global.Data.Local.CreateFoodGrpTable(false);
				Global.Data.Local.CreateFoodGrpTable(true);

				m_progress.NextPosition("Creating Food Log...");
				Global.Data.Local.CreateFoodLogTable(false);
				Global.Data.Local.CreateFoodLogTable(true);

				m_progress.NextPosition("Creating Activity Def Table...");
				Global.Data.Local.CreateActivityDefTable(false);
				Global.Data.Local.CreateActivityDefTable(true);

				m_progress.NextPosition("Creating Category Table...");
				Global.Data.Local.CreateActivityCatDefTable(false);
				Global.Data.Local.CreateActivityCatDefTable(true);

				m_progress.NextPosition("Creating Activity Log...");
				Global.Data.Local.CreateActivityLogTable(false);
				Global.Data.Local.CreateActivityLogTable(true);
	
				m_progress.NextPosition("Creating User Log...");
				Global.Data.Local.CreateUserLogTable();
				
				m_progress.NextPosition("Creating Lookup Tables...");
				Global.Data.Local.CreateLookupTables();
				
				
				m_progress.NextPosition("Finished...");
				m_progress.Hide();
			}
			catch(Exception e)
			{
				Global.HandleError(this,e);
			}
		}

		/// <summary>
		/// Ticks matches the NextPosition calls in each phase: two for loading and six for storing.
		/// Each of the four tables is stored only if the XML contains it; a missing table leaves
		/// its count at 0 in the summary.
		/// </summary>
		private void loadData()
		{
			openFile.Filter = "XML File|*.xml";
			if (openFile.ShowDialog() ==DialogResult.OK)
			{
				try
				{
					m_progress.Ticks = 2;
					m_progress.Show();
					m_progress.NextPosition("Loading XML...");
					DataSet dsInitial = Global.Data.GetXMLData(openFile.FileName);
					m_progress.NextPosition("...Loaded");
					if (MessageBox.Show("Continue to Add Items?","Load",MessageBoxButtons.YesNo,MessageBoxIcon.Question,MessageBoxDefaultButton.Button1) ==DialogResult.Yes)
					{
						m_progress.Ticks = 6;
						m_progress.Show();
						int groupCount = 0;
						int foodCount = 0;
						int catCount = 0;
						int actCount = 0;

						m_progress.NextPosition("Creating Food Groups...");
						if (dsInitial.Tables["FdGrpDefs"] != null)
							groupCount = Global.Data.Local.StoreFoodGroups(dsInitial.Tables["FdGrpDefs"]);

						m_progress.NextPosition("Creating Food Items...");
						if (dsInitial.Tables["FdDefs"] != null)
							foodCount = Global.Data.Local.StoreFood(dsInitial.Tables["FdDefs"]);

						m_progress.NextPosition(string.Format("Added {0} Menus, {1} Items",groupCount,foodCount));
						m_progress.NextPosition("Creating Activity Categories...");
						
						if (dsInitial.Tables["ActivityCatDefs"] != null)
							catCount = Global.Data.Local.StoreActivityCats(dsInitial.Tables["ActivityCatDefs"]);
						
						m_progress.NextPosition("Creating Activity Items...");
						if (dsInitial.Tables["ActivityDefs"] != null)
							actCount = Global.Data.Local.StoreActivities(dsInitial.Tables["ActivityDefs"]);
							
						m_progress.NextPosition(string.Format("Added {0} Categories, {1} Activities",catCount,actCount));
					}
					m_progress.Hide();
				}
				catch(Exception e)
				{
					Global.HandleError(this,e);
				}
			}
		}

		private void menuAbout_Click(object sender, System.EventArgs e) 
		{
			MessageBox.Show("ValteRia \n ©2003 DraroNix\n ver." + Assembly.GetExecutingAssembly().GetName().Version.ToString(),"About",  MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1) ;
		}

		private void menuDBCreate_Click(object sender, System.EventArgs e) 
		{
			createTables();
		}
		
		private void menuDBImport_Click(object sender, System.EventArgs e) 
		{
			loadData();
		}
		
		private void menuDBPurge_Click(object sender, System.EventArgs e) 
		{
			createTables();
		}

		private void menuDBImport_Click_1 (object sender, System.EventArgs e)
		{
			loadData();
		}

		/// <summary>
		/// The chosen date is stored as TodayDate, and m_ignoreDate keeps this UpdateData from
		/// moving the gauge back to today. A later unflagged call, such as on reactivation, moves
		/// it to today again when the chosen date is earlier.
		/// </summary>
		private void m_GoalGauge_DateChanged(object sender, System.EventArgs e)
		{			
			Global.Settings.SetValue("TodayDate",m_GoalGauge.Value.ToShortDateString());
			m_ignoreDate = true;//This ignore flag will prevent the update routine from resetting the date as current
			UpdateData();
            m_GoalGauge.Refresh();
        }

		/// <summary>
		/// Purge prompts default to No (Button2). With the history gone, UpdateData finds no
		/// earlier row and creates a fresh one from the profile weight.
		/// </summary>
		private void mnuPurgeUserLog_Click(object sender, System.EventArgs e)
		{
			if (MessageBox.Show("Are You Sure?, This will delete your daily histories!","Delete?",MessageBoxButtons.YesNo,MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
			{
				Global.Data.Local.DeleteUserLog();
				userLogData = null ;
				UpdateData();
				m_GoalGauge.LoadGraphData();
				m_GoalGauge.Refresh();
			}
		}

		private void mnuPurgeFoodLog_Click(object sender, System.EventArgs e)
		{
			if (MessageBox.Show("Are You Sure?, This will delete your food log entries!","Delete?",MessageBoxButtons.YesNo,MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
			{
				Global.Data.Local.DeleteFoodLog();
				UpdateData();
				m_GoalGauge.LoadGraphData();
				m_GoalGauge.Refresh();
			}		
		}
		/// <summary>
		/// Reloads the counters only; unlike the other purges, it does not reload or repaint the
		/// graph.
		/// </summary>
		private void menuItem11_Click(object sender, System.EventArgs e)
		{
			if (MessageBox.Show("Are You Sure?, This will delete your activity log entries!","Delete?",MessageBoxButtons.YesNo,MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
			{
				Global.Data.Local.DeleteActivityLog();
				UpdateData();
			}
		}

		private void menuItem13_Click(object sender, System.EventArgs e)
		{
		
		}

		/// <summary>
		/// m_DoneLoading stays false while the dialogs are shown, so activations do not reload
		/// data. The database is closed before its .sdf file is copied, and an existing backup file
		/// is overwritten.
		/// </summary>
		private void menuDBBackup_Click(object sender, System.EventArgs e)
		{
			m_DoneLoading = false;
			//Create DPData folder if it does not exist.
			string destpath = @"\My Documents\DPData\";
			DialogResult result = MessageBox.Show("Backup the ValteRia Database?","Backup",MessageBoxButtons.YesNo,MessageBoxIcon.Question,MessageBoxDefaultButton.Button1);		
			if (result == DialogResult.Yes)
			{
				Global.Data.Local.Close();
				if (!System.IO.Directory.Exists(destpath))
				{
					System.IO.Directory.CreateDirectory(destpath);
				}
				string sourcefile = System.IO.Path.Combine(Global.AppPath,"ObtaNex.sdf");
				string destfile = System.IO.Path.Combine(destpath,"ObtaNex.bak");
				System.IO.File.Copy(sourcefile, destfile, true);
				MessageBox.Show("Successfully Backed Up Database to " + System.IO.Path.Combine(destpath,"ObtaNex.bak"));
			}
			m_DoneLoading = true;
		}

		/// <summary>
		/// The chosen .bak file overwrites the live .sdf after the database is closed. UpdateData
		/// reloads from it even though userLogData is not cleared, because every call reloads.
		/// m_DoneLoading is set true again whether the user cancels, succeeds or fails.
		/// </summary>
		private void menuDBRestore_Click(object sender, System.EventArgs e)
		{
			openFile.Filter = "Backup Files|*.bak";
			openFile.InitialDirectory = @"\My Documents\DPData\";
			m_DoneLoading = false;
			if (openFile.ShowDialog() ==DialogResult.OK)
			{
				try
				{
					DialogResult result = MessageBox.Show("Restore the ValteRia Database?","Backup",MessageBoxButtons.YesNo,MessageBoxIcon.Question,MessageBoxDefaultButton.Button1);
					if (result == DialogResult.Yes)
					{
						Global.Data.Local.Close();
						System.IO.File.Copy(openFile.FileName, System.IO.Path.Combine(Global.AppPath,"ObtaNex.sdf"), true);
						UpdateData();
						m_GoalGauge.LoadGraphData();
						MessageBox.Show("Successfully Restored Database");
					}
				}
				catch(Exception x)
				{
					Global.HandleError(this,x,"Error Restoring Database!");
				}
			}
			m_DoneLoading = true;
		}

		private void menuDBExport_Click(object sender, System.EventArgs e)
		{
		
		}

		/// <summary>
		/// Global.ConfigMode selects the mode of ConfigurationForm: "reg" here and "config" from
		/// System Configuration.
		/// </summary>
		private void menuRegister_Click(object sender, System.EventArgs e)
		{
			Global.ConfigMode = "reg";
			App.Stack.Push(Global.GetType("ConfigurationForm")) ;
		}

		/// <summary>
		/// The chained ranges choose one message. For example, a BMI of 22 falls in the second
		/// branch, 26 in the third, 29 in the fourth and 45 in the last.
		/// </summary>
		private void menuItem13_Click_1(object sender, System.EventArgs e)
		{
			double BMI = Health.calcBMI();
			string Message= "";

			if (BMI < 20 ) 
			{
				Message = "UNDERWEIGHT - BMI Under 20\n Anyone who is underweight is at risk of underweight-related illness - such as disappearance of periods (women), bone loss, malnutrition and other conditions. The lower your BMI the greater these risks. For a full explanation, see your doctor." ;
				
			}
			else if (BMI > 19 && BMI <25) 
			{
				Message = "NORMAL WEIGHT - BMI 20-24.99\n You are inside the healthy weight range for your height. Your risk of weight-related health problems is very small. But check your Waist Circumference and keep it within the recommended limits." ;
			}
			else if ( BMI > 24.99 && BMI < 28)
			{
				Message = "OVERWEIGHT - BMI 25-29.99\n You have an increased risk of weight-related health problems. Try to avoid gaining weight - especially if you have any other Weight Risk Factors." ;
			}
			else if ( BMI > 27.99 && BMI < 30)
			{
				Message = "OVERWEIGHT - BMI 25-29.99\n Your risk of health problems is higher. Check your Waist Circumference and keep it with the recommended limits.";
			}
			else if ( BMI > 29.99 && BMI < 40)
			{
				Message = "OBESE - BMI 30-39.99\n A BMI of 30-39.99 means you are obese and your risk of weight-related illness is significantly increased, especially if you have a larger than recommended waist circumference or any other Weight Risk Factors. Consider reducing your weight by 5-10 percent. Such a weight reduction will result in considerable health improvements. It is very important that you see your doctor for a full explanation of your weight-reduction options.";
			}
			else if ( BMI >= 40)
			{
				Message = "VERY SERIOUS OBESITY - BMI 40+\nA BMI of 40+ means you have an extremely high risk of weight-related disease and premature death. You may already be suffering from a weight-related illness. It is very important to see your doctor and get specialist help for your condition. Weight Loss Surgery, drugs, counseling, very-low-calorie diets are all possible options.";
			}

			MessageBox.Show("Your BMI is " + Health.calcBMI().ToString() + "\n" + Message);
			
		}

		private void menuItem14_Click(object sender, System.EventArgs e)
		{
			// Math.Round with 0 digits rounds to even, so 1500.5 shows as 1500.
			MessageBox.Show("Your Basal Metabolic Rate(BMR) is " + Math.Round(Health.calcBMR(),0).ToString() + "\n This is the amount of calories your body burns in one day without additional activity.");
		}

		private void menuItem15_Click(object sender, System.EventArgs e)
		{
			Global.ConfigMode="config";
			App.Stack.Push(Global.GetType("ConfigurationForm"));
		}

		private void menuItem10_Click(object sender, System.EventArgs e)
		{
			App.Stack.Push(Global.GetType("UserMaintForm"));
		}

		/// <summary>
		/// Deletes the entries for the date shown on the gauge. UpdateData then recreates that
		/// day's row from the previous log or, if none exists, from the profile.
		/// </summary>
		private void mnuDeleteToday_Click(object sender, System.EventArgs e)
		{
			if (MessageBox.Show("Delete all information about Today for " +Global.ActiveUser.FullName+ "?","Delete",MessageBoxButtons.YesNo,MessageBoxIcon.Question,MessageBoxDefaultButton.Button1) ==DialogResult.Yes)
			{
				Global.Data.Local.DeleteLogDate(m_GoalGauge.Value);
				userLogData = null ;
				UpdateData();
				m_GoalGauge.LoadGraphData();
				m_GoalGauge.Refresh();		
			}

		}

		/// <summary>
		/// Ticks equals the seven NextPosition calls. The outgoing user's counters are saved before
		/// LoadUser. The clicked item's Text is the UserList key for the new user's ID, and
		/// LastUserID is stored at the end.
		/// </summary>
		private void mniUser_Click(object sender, System.EventArgs e)
		{
			m_progress.Ticks = 7 ;
			m_progress.Show();
			m_progress.NextPosition("Saving Current User...");
			MenuItem mni = (MenuItem)sender;
			Global.Counters.SaveData();
			m_progress.NextPosition("Loading User...");
			Global.ActiveUser.LoadUser(Global.UserList[mni.Text].ToString());
			userLogData = null;
			m_progress.NextPosition("Loading User State...");
			UpdateData();
			m_progress.NextPosition("Loading User Graphics...");
			m_GoalGauge.updateUserGraphics();
			m_progress.NextPosition("Loading User Meal Info...");
			m_GoalGauge.LoadGraphData();
			m_progress.NextPosition("Refreshing Screen...");
			m_GoalGauge.Refresh();
			Global.Settings.SetValue("LastUserID",Global.ActiveUser.ID);
			m_progress.NextPosition("Finished...");
			m_progress.Hide();
			}

		/// <summary>
		/// Asks twice, then deletes the config file and empties the user, log and log-update
		/// tables, leaving food and activity definitions in place before exiting.
		/// </summary>
		private void mnuResetApp_Click(object sender, System.EventArgs e)
		{
			if (MessageBox.Show("Delete all information and Reset the application?","Delete",MessageBoxButtons.YesNo,MessageBoxIcon.Question,MessageBoxDefaultButton.Button1) ==DialogResult.Yes)
			{
				if (MessageBox.Show("Are You Absolutely Sure You Want to Do This? \nAll Data and Settings Will Be Lost!","Delete",MessageBoxButtons.YesNo,MessageBoxIcon.Warning,MessageBoxDefaultButton.Button1) ==DialogResult.Yes)
				{
					
					//delete the software generated initial configuration
					File.Delete(FileName) ;
					Global.Data.Local.Execute("Delete from UserLog");
					Global.Data.Local.Execute("Delete from Users");
					Global.Data.Local.Execute("Delete from FoodLog");
					Global.Data.Local.Execute("Delete from FoodLogUpdate");
					Global.Data.Local.Execute("Delete from ActivityLog");
					Global.Data.Local.Execute("Delete from ActivityLogUpdate");
					
					App.Stack.ExitApp();
				}
			}

		}//menu close

		/// <summary>
		/// Directory of the running assembly; FileName is built from it.
		/// </summary>
		public static string theLocation 
		{
			get{return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);}
		}

		private void m_GoalGauge_OpenInputPanel(object sender, EventArgs e)
		{
			this.inputPanel1.Enabled = true;
		}

		private void m_GoalGauge_CloseInputPanel(object sender, EventArgs e)
		{
			this.inputPanel1.Enabled = false;
		}

		/// <summary>
		/// Full Reset handler: the same two confirmations, deletions and exit as mnuResetApp_Click.
		/// </summary>
		private void menuItem2_Click_1(object sender, System.EventArgs e)
		{
			if (MessageBox.Show("Delete all information and Reset the application?","Delete",MessageBoxButtons.YesNo,MessageBoxIcon.Question,MessageBoxDefaultButton.Button1) ==DialogResult.Yes)
			{
				if (MessageBox.Show("Are You Absolutely Sure You Want to Do This? \nAll Data and Settings Will Be Lost!","Delete",MessageBoxButtons.YesNo,MessageBoxIcon.Warning,MessageBoxDefaultButton.Button1) ==DialogResult.Yes)
				{
					
					//delete the software generated initial configuration
					File.Delete(FileName) ;
					Global.Data.Local.Execute("Delete from UserLog");
					Global.Data.Local.Execute("Delete from Users");
					Global.Data.Local.Execute("Delete from FoodLog");
					Global.Data.Local.Execute("Delete from FoodLogUpdate");
					Global.Data.Local.Execute("Delete from ActivityLog");
					Global.Data.Local.Execute("Delete from ActivityLogUpdate");
					
					App.Stack.ExitApp();
				}
			}
		}
	}//end mainForm
}
