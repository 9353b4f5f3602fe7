/*
 * Hosts the online tabs for listing, installing and uploading menus and activity categories, with
 * a centered progress box that steps through each stage. InitUI builds the controls and must run
 * before UpdateData or any tab event, because the constructor leaves m_ServiceTabs and m_progress
 * null. UpdateData logs in through Global.Service and records the result in Global.LoggedIn, which
 * the remote list and upload handlers check before calling the service. The remote list handlers
 * fill lstDownloads, whose selection InstallMenu stores into Global.Data.Local. The local list
 * handlers fill lstUploads, whose selection UploadMenu packs into a DataSet and sends, and each
 * handler passes exceptions to Global.HandleError.
 */
namespace ObtaNex
{
	using System;
	using System.Drawing;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Web.Services.Protocols;
	using System.Data;
	using System.Text;

	public class DownloadsForm : System.Windows.Forms.Form, IStackable
	{
		private ObtaNex.WebServiceTabs m_ServiceTabs;
		private ObtaNex.ProgressControl m_progress;
		private System.Windows.Forms.Label lblMain;



		private bool m_DoneLoading = false;

		public DownloadsForm()
		{
		}

		/// <summary>
		/// Only sizes the form and creates lblMain, whose bounds InitUI copies onto the tab
		/// control.
		/// </summary>
		private void InitializeComponent()
		{		
			// 
			// lblMain
			// 
			lblMain = new System.Windows.Forms.Label();
			lblMain.Location = new System.Drawing.Point(3, 1);
			lblMain.Size = new System.Drawing.Size(236,285);
			lblMain.Text = "Main Interface place holder";

			this.ClientSize = new System.Drawing.Size(234, 270);
			this.Text = "ValteRia";
			this.Load += new System.EventHandler(this.DownloadsForm_Load);

		}
		
		/// <summary>
		/// Cancelling the close keeps the form and its controls alive so it can be shown again; it
		/// is hidden instead and one entry is popped from App.Stack.
		/// </summary>
		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			e.Cancel = true;
			Visible = false;
			
			App.Stack.Pop(1);
		}

		public void UpdateData()
		{
			try
			{
				// Login runs only while Global.LoggedIn is false, so calls after a successful
				// login do nothing.
				if(!Global.LoggedIn) // first time logging on
				{
					// Two ticks match the two NextPosition calls, 'Logging In...' and 'Done...'.
					m_progress.Ticks = 2;
					m_progress.Show();
					m_progress.NextPosition("Logging In...");
					// Repaints now so the progress box is visible before the blocking Login call.
					this.Refresh();
					if(!Global.Service.Login(Global.Settings.GetString("LoginName"), Global.Settings.GetString("LoginPassword")))
					{
						MessageBox.Show("There was a problem logging you in. Online Services are for registered users ONLY. If you are a registered User, Please confirm that You are connected to the internet, or your device is inthe cradle and Your login Name(Email) is set correctly in the configuration Form.");
						m_progress.NextPosition("Done...");
						m_progress.Hide();
						// Leaving LoggedIn false lets the next UpdateData call try the login
						// again.
						Global.LoggedIn = false;
						return;
					}
					m_progress.NextPosition("Done...");
					m_progress.Hide();
					Global.LoggedIn = true;
				}					
			}
			catch(Exception e)
			{
				Global.HandleError(this, e);
			} 
		}

		public Form This()
		{
			return this;
		}

		public void InitUI()
		{
			InitializeComponent();

			m_ServiceTabs = new WebServiceTabs();
			// The tab control takes lblMain's position and size, so changing lblMain in
			// InitializeComponent moves and resizes the tabs.
			m_ServiceTabs.Left = lblMain.Left;
			m_ServiceTabs.Top = lblMain.Top;
			m_ServiceTabs.Width = lblMain.Width;
			m_ServiceTabs.Height = lblMain.Height;
			// GetMenusButtonClicked is handled by m_ServiceTabs_GetDownloadsButtonClicked, which
			// fetches the remote menu list.
			m_ServiceTabs.GetMenusButtonClicked += new EventHandler(m_ServiceTabs_GetDownloadsButtonClicked);
			m_ServiceTabs.GetActivitiesButtonClicked += new EventHandler(m_ServiceTabs_GetActivitiesButtonClicked);
			m_ServiceTabs.MyMenusButtonClicked += new EventHandler(m_ServiceTabs_MyMenusButtonClicked);
			m_ServiceTabs.MyActivitiesButtonClicked += new EventHandler(m_ServiceTabs_MyActivitiesButtonClicked);
			this.Controls.Add(m_ServiceTabs);
			m_ServiceTabs.InstallMenu += new EventHandler(m_ServiceTabs_InstallMenu);
			m_ServiceTabs.UploadMenu += new EventHandler(m_ServiceTabs_UploadMenu);

			m_progress = new ProgressControl();
			Controls.Add(m_progress);
			m_progress.Height = 70;
			m_progress.Width = 200;
			// Centers the box on the form: for a form 234 pixels wide, Left is (234 - 200) / 2 =
			// 17, and the same rule on Height sets Top.
			m_progress.Top = (this.Height-m_progress.Height)/2;
			m_progress.Left = (this.Width-m_progress.Width)/2;

			this.MinimizeBox = false;
			
		}
		private void menuItem3_Click(object sender, System.EventArgs e)
		{
		
		}

		private void m_ServiceTabs_GetDownloadsButtonClicked(object sender, EventArgs e)
		{
			try
			{
				// Only the remote lists need a login; the local list handlers below read
				// Global.Data without one.
				if(Global.LoggedIn)
				{
					// Four ticks match the network check, request, loading and finished steps.
					m_progress.Ticks = 4;
					m_progress.Show();
					m_progress.NextPosition("Checking For Network...");
					if(Global.IsWebAccessible())
					{
						m_progress.NextPosition("Requesting Data...");
						// Clearing before the request leaves an empty list, not the previous rows,
						// if the service call throws.
						m_ServiceTabs.lstDownloads.ClearList();
						// Only the first table of the returned DataSet is read, and its rows must
						// carry FdGrpID, FdGrpName, FdGrpDesc and FdCount.
						DataTable tbl = Global.Service.GetMenuList().Tables[0];						
						
						m_progress.NextPosition("Loading Results...");
						if(tbl.Rows.Count > 0)
						{
							for(int i = 0; i < tbl.Rows.Count; i++)
							{							
								string id = tbl.Rows[i]["FdGrpID"].ToString();
								string name = tbl.Rows[i]["FdGrpName"].ToString();
								string desc = tbl.Rows[i]["FdGrpDesc"].ToString();
								// FdCount is parsed from its text form; a value that is not a
								// number throws into the catch, and the rows added before it stay
								// in the list.
								double count = double.Parse(tbl.Rows[i]["FdCount"].ToString());
								m_ServiceTabs.lstDownloads.AddItem(new CustomListBoxItem(id, name, desc, count));
							}
							m_ServiceTabs.lstDownloads.Refresh();
							this.Refresh();
						}
						m_progress.NextPosition("Finished...");
						m_progress.Hide();
					}
					else
					{
						m_progress.Hide();
						MessageBox.Show("You Are Not Connected to the Internet!");
					}
				}
				else
				{
					MessageBox.Show("You Are Not Logged In!");
				}
			}
			catch(Exception ex)
			{
				m_progress.Hide();
				Global.HandleError(this, ex);
			}
		}

		/// <summary>
		/// Unlike the remote list and upload handlers, installing does not check Global.LoggedIn.
		/// </summary>
		private void m_ServiceTabs_InstallMenu(object sender, EventArgs e)
		{
			try
			{
				// Five ticks match the network check, the request, the two store steps and the
				// finished step.
				m_progress.Ticks = 5;
				m_progress.Show();
				m_progress.NextPosition("Checking For Network...");
				if(Global.IsWebAccessible())
				{
					DataSet ds;

					// DownloadType 0 installs a menu and 1 an activity category; any other value
					// reaches the Hide below with no request and no message.
					switch(m_ServiceTabs.DownloadType)
					{
						case 0:
							// GET CONTENT FOR 'MENU'
							m_progress.NextPosition("Requesting Menu...");
							// The ID comes from the item selected in lstDownloads, which one of
							// the remote list handlers filled.
							ds = Global.Service.GetMenu(m_ServiceTabs.lstDownloads.SelectedItemID);
							m_progress.NextPosition("Creating Menu...");
							// Tables are looked up by name, and the group table is stored before
							// the food item table.
							Global.Data.Local.StoreFoodGroups(ds.Tables["FdGrpDefs"]);						
							m_progress.NextPosition("Creating Food Items...");
							Global.Data.Local.StoreFood(ds.Tables["FdDefs"]);	
							m_progress.NextPosition("Finished...");
							m_progress.Hide();
							MessageBox.Show("The '"+m_ServiceTabs.lstDownloads.SelectedItem.Name+ "' Menu Is Now Installed!");
							break;
						case 1:
							// GET CONTENT FOR 'ACTIVITY CATEGORY'
							m_progress.NextPosition("Requesting Category...");
							ds = Global.Service.GetCategory(m_ServiceTabs.lstDownloads.SelectedItemID);
							m_progress.NextPosition("Creating Category...");
							Global.Data.Local.StoreActivityCats(ds.Tables["ActivityCatDefs"]);
							m_progress.NextPosition("Creating Activities...");
							Global.Data.Local.StoreActivities(ds.Tables["ActivityDefs"]);
							m_progress.NextPosition("Finished...");
							m_progress.Hide();
							MessageBox.Show("The '"+m_ServiceTabs.lstDownloads.SelectedItem.Name+ "' Activity Category Is Now Installed!");
							break;
					}
					// Also covers the path where neither case matched.
					m_progress.Hide();
				}
				else
				{
					m_progress.Hide();
					MessageBox.Show("Your Network connection could not be detected! \nIf you recieve this message in error, try re-docking your device or performing a soft-reset.");
				}
			}
			catch(Exception ex)
			{
				Global.HandleError(this, ex);
			}
		}

		private void m_ServiceTabs_GetActivitiesButtonClicked(object sender, EventArgs e)
		{
			try
			{
				if(Global.LoggedIn)
				{
					m_progress.Ticks = 4;
					m_progress.Show();
					m_progress.NextPosition("Checking For Network...");
					if(Global.IsWebAccessible())
					{
						m_progress.NextPosition("Requesting Data...");
						m_ServiceTabs.lstDownloads.ClearList();
						// Same flow as the menu list, reading the category columns ACatID,
						// CategoryName, CatDesc and ActivityCount instead.
						DataTable tbl = Global.Service.GetCategoryList().Tables[0];
						m_progress.NextPosition("Loading Results...");
						if(tbl.Rows.Count > 0)
						{
							for(int i = 0; i < tbl.Rows.Count; i++)
							{							
								string id = tbl.Rows[i]["ACatID"].ToString();
								string name = tbl.Rows[i]["CategoryName"].ToString();
								string desc = tbl.Rows[i]["CatDesc"].ToString();
								double count = double.Parse(tbl.Rows[i]["ActivityCount"].ToString());
								m_ServiceTabs.lstDownloads.AddItem(new CustomListBoxItem(id, name, desc, count));
							}
							m_ServiceTabs.lstDownloads.Refresh();
							this.Refresh();
						}
						m_progress.NextPosition("Finished...");
						m_progress.Hide();
					}
					else
					{
						m_progress.Hide();
						MessageBox.Show("You Are Not Connected to the Internet!");
					}
				}
				else
				{
					MessageBox.Show("You Are Not Logged in!");
				}
			}
			catch(Exception ex)
			{
				Global.HandleError(this, ex);
			}
		}

		private void m_ServiceTabs_MyMenusButtonClicked(object sender, EventArgs e)
		{
			try
			{
				// Reads Global.Data with no login or network check; three ticks match the request,
				// loading and finished steps.
				m_progress.Ticks = 3;
				m_progress.Show();
				m_progress.NextPosition("Requesting Data...");
				m_ServiceTabs.lstUploads.ClearList();
				DataTable tbl = Global.Data.GetMenuList();
				m_progress.NextPosition("Loading Menus...");
				if(tbl.Rows.Count > 0)
				{
					for(int i = 0; i < tbl.Rows.Count; i++)
					{							
						string id = tbl.Rows[i]["FdGrpID"].ToString();
						string name = tbl.Rows[i]["FdGrpName"].ToString();
						string desc = tbl.Rows[i]["FdGrpDesc"].ToString();
						// Local rows carry no count column, so 0 is passed.
						m_ServiceTabs.lstUploads.AddItem(new CustomListBoxItem(id, name, desc, 0));
					}
					m_ServiceTabs.lstUploads.Refresh();
					this.Refresh();
				}
				m_progress.NextPosition("Finished...");
				m_progress.Hide();
			}
			catch(Exception ex)
			{
				Global.HandleError(this, ex);
			}
		}

		private void m_ServiceTabs_MyActivitiesButtonClicked(object sender, EventArgs e)
		{
			try
			{
				m_progress.Ticks = 3;
				m_progress.Show();
				m_progress.NextPosition("Requesting Data...");
				m_ServiceTabs.lstUploads.ClearList();
				// Same as the local menu list, but with the category columns.
				DataTable tbl = Global.Data.GetCategoryList();
				m_progress.NextPosition("Loading My Categories...");
				if(tbl.Rows.Count > 0)
				{
					for(int i = 0; i < tbl.Rows.Count; i++)
					{							
						string id = tbl.Rows[i]["ACatID"].ToString();
						string name = tbl.Rows[i]["CategoryName"].ToString();
						string desc = tbl.Rows[i]["CatDesc"].ToString();
						m_ServiceTabs.lstUploads.AddItem(new CustomListBoxItem(id, name, desc, 0));
					}
					m_ServiceTabs.lstUploads.Refresh();
					this.Refresh();
				}
				m_progress.NextPosition("Finished...");
				m_progress.Hide();
			}
			catch(Exception ex)
			{
				Global.HandleError(this, ex);
			}
		}

		private void m_ServiceTabs_UploadMenu(object sender, EventArgs e)
		{
			try
			{
				if(Global.LoggedIn)
				{
					bool result = false;
					m_progress.Ticks = 4;
					m_progress.Show();
					m_progress.NextPosition("Checking For Network...");
					if(Global.IsWebAccessible())
					{
						DataSet ds;
						// UploadType 0 sends a menu and 1 a category, and the item selected in
						// lstUploads supplies the ID.
						switch(m_ServiceTabs.UploadType)
						{
							case 0:
								// BUILD DATASET FOR 'MENU'
								m_progress.NextPosition("Preparing Menu...");
								// Packs the chosen local menu into a DataSet for the service.
								ds = Global.Data.Local.CreateNewMenuDataSet(m_ServiceTabs.lstUploads.SelectedItemID);
								ds.WriteXml("wsTest.xml");
								// SEND THE DATASET TO THE WEBSERVICE
								m_progress.NextPosition("Sending Menu...");
								// The service reports success as a bool; false only shows a
								// message, while a thrown error goes to Global.HandleError.
								result = Global.Service.UploadMenu(ds);
								m_progress.NextPosition("Finished...");
								if(result)
								{
									MessageBox.Show("The '"+m_ServiceTabs.lstUploads.SelectedItem.Name+ "' Menu Has Been Uploaded! \n Thank You For Your Contribution!");
								}
								else
								{
									MessageBox.Show("There was an Error Uploading the '"+m_ServiceTabs.lstUploads.SelectedItem.Name+ "' Menu, Please Notify Web Administrator!");
								}
								break;
							case 1:
								// BUILD DATASET FOR 'CATEGORY'
								m_progress.NextPosition("Preparing Category...");
								ds = Global.Data.Local.CreateNewACatDataSet(m_ServiceTabs.lstUploads.SelectedItemID);
								ds.WriteXml("wsTest.xml");
								// SEND THE DATASET TO THE WEBSERVICE
								m_progress.NextPosition("Sending Category...");
								result = Global.Service.UploadCategory(ds);
								m_progress.NextPosition("Finished...");
								if(result)
								{
									MessageBox.Show("The '"+m_ServiceTabs.lstUploads.SelectedItem.Name+ "' Category Has Been Uploaded! \n Thank You For Your Contribution!");
								}
								else
								{
									MessageBox.Show("There was an Error Uploading the '"+m_ServiceTabs.lstUploads.SelectedItem.Name+ "' Category, Please Notify Web Administrator!");
								}
								break;
						}
						m_progress.Hide();
					}
					else
					{
						m_progress.Hide();
						MessageBox.Show("Your Network connection could not be detected! \nIf you recieve this message in error, try re-docking your device or performing a soft-reset.");
					}
				}
				else
				{
					MessageBox.Show("You Are Not Logged In!");
				}
			}
			catch(Exception ex)
			{
				Global.HandleError(this, ex);
			}
		}

		private void DownloadsForm_Load(object sender, EventArgs e)
		{
		
		}

	}
}
