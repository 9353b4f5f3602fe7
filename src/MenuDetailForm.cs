using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using ObtaNex;

namespace ObtaNex 
{
	/// <summary>
	/// Form for viewing and editing a menu.
	/// </summary>
	public class MenuDetailForm : Form, IStackable
	{
		#region Event Handlers
		//Event Subscriber - deals with events that I listen to. 
		//Event - notifies other components when I do something. 
		public event EventHandler DataChanged;
		#endregion

		#region Form fields
		private ProgressControl m_progress;							
		/// <summary>
		/// "0" marks a menu that is not stored yet. PopulateValues shows defaults for it, the
		/// Closing handler tries to save it even when unchanged, and UpdateItem adds instead of
		/// updating.
		/// </summary>
		private string m_MenuID = "0";							
		/// <summary>
		/// Snapshot from GetAllValues taken at the end of UpdateData. The Closing handler compares
		/// against it to decide whether anything changed.
		/// </summary>
		private string m_orgValues;
		/// <summary>
		/// When true, closing saves changed fields. Cancel and a successful Delete or Purge clear
		/// it; UpdateData and Update set it again.
		/// </summary>
		private bool m_autoUpdate = true;
		private bool m_loaded = false;

		private System.Windows.Forms.MainMenu mainMenu;
		private System.Windows.Forms.MenuItem menuUpdate;
		private System.Windows.Forms.MenuItem menuDelete;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.TextBox textMenuName;
		private System.Windows.Forms.TextBox textDescription;
		private System.Windows.Forms.Label lblMenuDetails;
		private System.Windows.Forms.Label label1;
		private Microsoft.WindowsCE.Forms.InputPanel inputPanel1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuCancel;
		#endregion

		#region Form properties
		public string MenuID { get { return m_MenuID; } set { m_MenuID = value; } }
		#endregion

		#region Constructors
		public MenuDetailForm()
		{
		}
		#endregion

		#region Clean up resources
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}
		#endregion

		#region Form initialization
		//must be called after the constructor. 
		//gets called after we have the arguments. 
		public void InitUI()
		{
			//Builds the details form
			InitializeComponent();
			
			//Dynamically added controls.
			m_progress = new ProgressControl();
			// m_progress exists only after this call, and DeleteItem, PurgeItem, UpdateItem and
			// UpdateData all use it, so InitUI must run first.
			this.Controls.Add(m_progress);

			//Form background color
			this.BackColor = Global.Const.MenuBackColor;
		}

		#region Designer generated code
		private void InitializeComponent()
		{
			this.mainMenu = new System.Windows.Forms.MainMenu();
			this.menuUpdate = new System.Windows.Forms.MenuItem();
			this.menuDelete = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuCancel = new System.Windows.Forms.MenuItem();
			this.label9 = new System.Windows.Forms.Label();
			this.textMenuName = new System.Windows.Forms.TextBox();
			this.textDescription = new System.Windows.Forms.TextBox();
			this.lblMenuDetails = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.inputPanel1 = new Microsoft.WindowsCE.Forms.InputPanel();

			// 
			// mainMenu
			// 
			this.mainMenu.MenuItems.Add(this.menuUpdate);
			this.mainMenu.MenuItems.Add(this.menuDelete);
			this.mainMenu.MenuItems.Add(this.menuItem1);
			this.mainMenu.MenuItems.Add(this.menuCancel);
			// 
			// menuUpdate
			// 
			this.menuUpdate.Text = "Update";
			this.menuUpdate.Click += new System.EventHandler(this.menuUpdate_Click);
			// 
			// menuDelete
			// 
			this.menuDelete.Text = "Delete";
			this.menuDelete.Click += new System.EventHandler(this.menuDelete_Click);
			// 
			// menuItem1
			// 
			this.menuItem1.Text = "Purge";
			this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);
			// 
			// menuCancel
			// 
			this.menuCancel.Text = "Cancel";
			this.menuCancel.Click += new System.EventHandler(this.menuCancel_Click);

			//
			// label9
			// 
			this.label9.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.label9.Location = new System.Drawing.Point(8, 48);
			this.label9.Size = new System.Drawing.Size(40, 16);
			this.label9.Text = "Name";
			// 
			// textMenuName
			// 
			this.textMenuName.Location = new System.Drawing.Point(64, 45);
			this.textMenuName.Size = new System.Drawing.Size(160, 22);
			this.textMenuName.Text = "";
			this.textMenuName.LostFocus += new System.EventHandler(textMenuName_lostfocus);
			this.textMenuName.GotFocus += new System.EventHandler(textMenuName_focus);
			// 
			// textDescription
			// 
			this.textDescription.Location = new System.Drawing.Point(8, 101);
			this.textDescription.Multiline = true;
			this.textDescription.Size = new System.Drawing.Size(216, 67);
			this.textDescription.Text = "Description";
			// 
			// lblMenuDetails
			// 
			this.lblMenuDetails.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold);
			this.lblMenuDetails.Location = new System.Drawing.Point(8, 8);
			this.lblMenuDetails.Size = new System.Drawing.Size(216, 16);
			this.lblMenuDetails.Text = "< Menu >";
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.label1.Location = new System.Drawing.Point(8, 80);
			this.label1.Size = new System.Drawing.Size(64, 16);
			this.label1.Text = "Description";

			// 
			// DetailForm
			// 
			this.BackColor = System.Drawing.Color.LightYellow;
			this.ClientSize = new System.Drawing.Size(240, 295);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.label9);
			this.Controls.Add(this.textMenuName);			
			this.Controls.Add(this.textDescription);			
			this.Controls.Add(this.lblMenuDetails);
			this.Menu = this.mainMenu;
			this.MinimizeBox = false;
			this.Text = "ValteRia";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.DetailForm_Closing);
			this.Load += new System.EventHandler(this.DetailForm_Load);

		}
		#endregion

		#endregion

		#region User Interface events

		#region Form events
		private void DetailForm_Load(object sender, System.EventArgs e)
		{
		}

		private void menuUpdate_Click(object sender, System.EventArgs e)
		{
			//force refresh
			m_autoUpdate = true;

			Close();
		}

		private void menuDelete_Click(object sender, System.EventArgs e)
		{
			if (MessageBox.Show("Are you sure you want to delete this Menu and all of its food items?", "Delete Menu", MessageBoxButtons.YesNo,  MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
			{
				// If deletion fails, m_autoUpdate keeps its value, so the Closing handler that
				// follows may still save the fields.
				if (DeleteItem()) 
				{ 
					//no refresh
					m_autoUpdate = false;
				
				}
				Close();
			}
		}

		private void menuCancel_Click(object sender, System.EventArgs e)
		{
			// no refresh
			m_autoUpdate = false;

			Close();

		}

		private void DetailForm_Closing(object sender, CancelEventArgs e)
		{
		
			//Save the menu data if we click outside of this app and 
			//the data has changed
			
			//Snapshot the form fields
			string now = GetAllValues();

			//check for autoupdate flag
			if (m_autoUpdate)
			{
				//check for Add Mode
				if (now != m_orgValues || m_MenuID == "0")
				{
					// The description test matters only in add mode with unchanged fields, where a
					// blank description is not saved.
					if  (textDescription.Text.Trim().Length != 0 || now != m_orgValues)
					{
						if (!UpdateItem())
						{
							// A failed save or validation keeps the form open and skips wrapup, so
							// the user can correct the fields.
							e.Cancel = true;
							return;
						}
					}
				}
			}

			//Clean up
			wrapup(e);

		}
		#endregion

		#region Methods

		private void wrapup(CancelEventArgs e)
		{
			// The close is always cancelled: the form is only hidden and popped from App.Stack,
			// not disposed by this close.
			e.Cancel = true;
			Visible = false;
			App.Stack.Pop(1);	
		}


		private void PopulateValues()
		{
			try
			{
				// Delete and Purge are disabled in add mode because there is no stored menu to
				// remove.
				if (m_MenuID == "0")
				{
					lblMenuDetails.Text = "New Menu";
					textMenuName.Text = "New Menu";
					textDescription.Text = "Menu description";
					menuDelete.Enabled = false;
					menuItem1.Enabled = false;
					menuUpdate.Text = "Add";
				}
				else
				{

					//Query the database for menu info
					DataRow row = Global.Data.GetMenuDetails(m_MenuID);

					//populate the controls w/ the row data.	
					lblMenuDetails.Text = "Menu - " + m_MenuID;
					textMenuName.Text = row["FdGrpName"].ToString();
					textDescription.Text = row["FdGrpDesc"].ToString();
					menuDelete.Enabled = true;
					menuItem1.Enabled = true;
					menuUpdate.Text = "Update";

				}

			}
			catch (Exception exp) 
			{
				Global.HandleError(this, exp, "Error populating fields.");
			}
		}

		private bool DeleteItem()
		{
			//Returns a value indicating success of Deletion
			bool success = false;


			try
			{
				// Set ticks to nuimber of steps to track
				m_progress.Ticks = 4;

				// Show the control
				m_progress.Show();

				m_progress.NextPosition("Deleting Food...");
				Global.Data.DeleteMenu(m_MenuID);

				m_progress.NextPosition("Deleting Menu...");

				m_progress.NextPosition("Updating Menu list...");
				// Listeners and Global.MenuDetailDataChanged are told only after the data call
				// returned without an exception.
				OnDataChanged(EventArgs.Empty);
				Global.MenuDetailDataChanged = true;
				
				m_progress.NextPosition("Complete");
				m_progress.Close();

				// change return value
				success = true;
			}
			catch (Exception exp) 
			{
				// The progress control is closed on failure too, so it is not left over the error
				// message.
				m_progress.Close();
				Global.HandleError(this, exp, "Error deleting menu.");
			}

			return success;
		}
		
		private bool PurgeItem()
		{
			//Returns a value indicating success of Purge
			bool success = false;


			try
			{
				// Set ticks to nuimber of steps to track
				m_progress.Ticks = 4;

				// Show the control
				m_progress.Show();

				m_progress.NextPosition("Purging Food...");
				Global.Data.PurgeMenu(m_MenuID);

				m_progress.NextPosition("Purgeing Menu...");

				m_progress.NextPosition("Updating Menu list...");
				OnDataChanged(EventArgs.Empty);
				Global.MenuDetailDataChanged = true;
				
				m_progress.NextPosition("Complete");
				m_progress.Close();

				// change return value
				success = true;
			}
			catch (Exception exp) 
			{
				m_progress.Close();
				Global.HandleError(this, exp, "Error deleting menu.");
			}

			return success;
		}

		private bool UpdateItem()
		{
			//Returns a value indicating success of update
			bool success = false;

			//Validate description
			if (textDescription.Text.Trim().Length == 0)
			{
				MessageBox.Show("Please enter a description for the Menu.", "Update Menu", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
				textDescription.Focus();
				return false;
			}

			try
			{
				// Set ticks to nuimber of steps to track
				m_progress.Ticks = 3;

				// Show the control
				m_progress.Show();

				//Update/Insert
				m_progress.NextPosition(m_MenuID == "0"?  "Adding Menu...": "Updating Menu...");
				if ( m_MenuID == "0" ) 
				{
					//add
					Global.Data.AddMenu(textMenuName.Text, textDescription.Text);
				}
				else
				{
					//update
					Global.Data.UpdateMenu(m_MenuID, textMenuName.Text, textDescription.Text);
				}

				m_progress.NextPosition("Updating Menu list...");
				OnDataChanged(EventArgs.Empty);
				Global.MenuDetailDataChanged = true;

				m_progress.NextPosition("Complete");
				m_progress.Close();

				this.Refresh();

				// change return value
				success = true;
			
			}
			catch (Exception exp) 
			{
				m_progress.Close();
				Global.HandleError(this, exp);
			}

			return success;
		}

		protected virtual void OnDataChanged(System.EventArgs e)
		{
			//Raise an event if it exists.
			if (DataChanged != null)
			{
				//Raise the event
				DataChanged(this, e);
			}
		}
		
		#endregion

		#region Form Support Methods

		/// <summary>
		/// Joins both fields with "|". Name "Lunch" and description "Soup" give "Lunch|Soup".
		/// </summary>
		private string GetAllValues()
		{
			//returns a string that represents all the field values. 
			return textMenuName.Text + "|" + textDescription.Text;
		}

		private void textMenuName_focus(object sender, System.EventArgs e)
		{
			if (!inputPanel1.Enabled) { inputPanel1.Enabled = true; }
		}

		private void textMenuName_lostfocus(object sender, System.EventArgs e)
		{
			try
			{
				// Exceptions from disabling the panel are ignored, so losing focus raises no
				// error.
				if (inputPanel1.Enabled) { inputPanel1.Enabled = false; }
			}
			catch ( Exception ) {} //eats error when necessary
		}

		#endregion

		#endregion

		#region IStackable

		//IStackable
		public void UpdateData()
		{
			//Reset the progress control info
			m_progress.Ticks = 3;

			//Show the progress control
			m_progress.Show();
			m_progress.NextPosition("Loading Menu Data...");

			//Save changes on close by default
			m_autoUpdate = true;

			//Save off the Menu ID.
			MenuID = Global.MenuID;

			//Hide the form
			Hide();
			Update();

			//Wait cursor to communicate to user that something is going on
			WaitCursor.Show(true);

			//Populate all fields from database
			m_progress.NextPosition("Populating Values...");
			// Reads the ID copied from Global.MenuID above, so that must be set before UpdateData
			// is called.
			PopulateValues();

			//Remember original field values. 
			//GetAllValues returns a string concat of all values in form
			m_progress.NextPosition("Complete");
			m_progress.Close();
			// Taken after PopulateValues, so the loaded values, not the earlier control contents,
			// count as the unchanged state.
			m_orgValues = GetAllValues();

			//Restore cursor
			WaitCursor.Show(false);
			
			//Show the form
			Show();

			//Playsound
			Global.PlaySound("menudescription.wav");
		}

		//IStackable
		public Form This()
		{
			return this;
		}

		#endregion

		private void menuItem1_Click(object sender, System.EventArgs e)
		{
			if (MessageBox.Show("Are you sure you want to purge this Menu and all of its food items? \nYour historical data will be jeopardized if you have ever consumed any of the food items in this menu!", "Purge Menu", MessageBoxButtons.YesNo,  MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
			{
				if (PurgeItem()) 
				{ 
					//no refresh
					m_autoUpdate = false;
				
				}
				Close();
			}
		}
}
}
