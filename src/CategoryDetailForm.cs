/*
 * Shows one category in a form where it can be added, updated or deleted; the form is shown and
 * hidden through the app's form stack. InitUI must run once to build the controls and the progress
 * control. After that, each UpdateData call reads Global.CategoryID, fills the fields and stores a
 * snapshot of them. The menu items set m_autoUpdate and call Close. The Closing handler saves only
 * when m_autoUpdate is set and the fields differ from the snapshot or the category is new; after a
 * successful save or delete, DataChanged is raised and Global.CategoryDetailDataChanged is set.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;


namespace ObtaNex
{
	 
	public class CategoryDetailForm : System.Windows.Forms.Form, IStackable
	{

		
		public event System.EventHandler DataChanged;

		public string CategoryID
		{
			set
			{
				m_CategoryID = value;
			}
			get
			{
				return m_CategoryID;
			}
		}
		/// <summary>
		/// The ID "0" marks a new category: PopulateValues shows default text and disables Delete,
		/// and UpdateItem adds the category instead of updating it.
		/// </summary>
		string m_CategoryID = "0";
		/// <summary>
		/// Tells the Closing handler whether to save. UpdateData and Update set it true, Cancel
		/// sets it false, and a successful delete also sets it false.
		/// </summary>
		bool m_autoUpdate = true;
		
		private ProgressControl m_progress;

		/// <summary>
		/// Holds the GetAllValues string taken at the end of UpdateData, which the Closing handler
		/// compares with the current fields.
		/// </summary>
		private string m_orgValues;

		public CategoryDetailForm()
		{
		}
		private System.Windows.Forms.MainMenu mainMenu;
		private System.Windows.Forms.MenuItem menuUpdate;
		private System.Windows.Forms.MenuItem menuDelete;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.TextBox textCategoryName;
		private System.Windows.Forms.TextBox textDescription;
		private System.Windows.Forms.Label lblCategoryDetails;
		private System.Windows.Forms.Label label1;
		private Microsoft.WindowsCE.Forms.InputPanel inputPanel1;
		private System.Windows.Forms.MenuItem menuCancel;

		private void InitializeComponent()
		{
            this.mainMenu = new System.Windows.Forms.MainMenu();
            this.menuUpdate = new System.Windows.Forms.MenuItem();
            this.menuDelete = new System.Windows.Forms.MenuItem();
            this.menuCancel = new System.Windows.Forms.MenuItem();
            this.label9 = new System.Windows.Forms.Label();
            this.textCategoryName = new System.Windows.Forms.TextBox();
            this.textDescription = new System.Windows.Forms.TextBox();
            this.lblCategoryDetails = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.inputPanel1 = new Microsoft.WindowsCE.Forms.InputPanel();
            this.mainMenu.MenuItems.Add(this.menuUpdate);
            this.mainMenu.MenuItems.Add(this.menuDelete);
            this.mainMenu.MenuItems.Add(this.menuCancel);
            this.menuUpdate.Text = "Update";
            this.menuUpdate.Click += new System.EventHandler(this.menuUpdate_Click);
            this.menuDelete.Text = "Delete";
            this.menuDelete.Click += new System.EventHandler(this.menuDelete_Click);
            this.menuCancel.Text = "Cancel";
            this.menuCancel.Click += new System.EventHandler(this.menuCancel_Click);
            this.label9.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.label9.Location = new System.Drawing.Point(8, 48);
            this.label9.Size = new System.Drawing.Size(40, 16);
            this.label9.Text = "Name";
            this.textCategoryName.Location = new System.Drawing.Point(64, 45);
            this.textCategoryName.Size = new System.Drawing.Size(160, 22);
            this.textCategoryName.Text = "";
            this.textCategoryName.LostFocus += new System.EventHandler(this.textCategoryName_lostfocus);
            this.textCategoryName.GotFocus += new System.EventHandler(this.textCategoryName_focus);
            this.textDescription.Location = new System.Drawing.Point(8, 101);
            this.textDescription.Multiline = true;
            this.textDescription.Size = new System.Drawing.Size(216, 67);
            this.textDescription.Text = "Description";
            this.lblCategoryDetails.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold);
            this.lblCategoryDetails.Location = new System.Drawing.Point(8, 8);
            this.lblCategoryDetails.Size = new System.Drawing.Size(216, 16);
            this.lblCategoryDetails.Text = "< Category >";
            this.label1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.label1.Location = new System.Drawing.Point(8, 80);
            this.label1.Size = new System.Drawing.Size(64, 16);
            this.label1.Text = "Description";
            this.BackColor = System.Drawing.Color.DarkSeaGreen;
            this.ClientSize = new System.Drawing.Size(240, 295);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.textCategoryName);
            this.Controls.Add(this.textDescription);
            this.Controls.Add(this.lblCategoryDetails);
            this.Menu = this.mainMenu;
            this.Text = "Category Details";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.DetailForm_Closing);
            this.Load += new System.EventHandler(this.DetailForm_Load);
        }
		
		private void DetailForm_Load(object sender, System.EventArgs e)
		{
			


		}


		private void menuUpdate_Click(object sender, System.EventArgs e)
		{
				m_autoUpdate = true;

			Close();
		}

		private void menuDelete_Click(object sender, System.EventArgs e)
		{
			if (MessageBox.Show("Are you sure you want to delete this Category and all of its Activity items?", "Delete Category?", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
			{
				// If DeleteItem fails, m_autoUpdate keeps its value, so the Closing handler may
				// still save changed fields.
				if (DeleteItem())
				{
					m_autoUpdate = false;
				}
				Close();
			}
		}

		private void menuCancel_Click(object sender, System.EventArgs e)
		{
			m_autoUpdate = false;
			Close();
		}


		private void DetailForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			//autoupdate on closing only occurrs when changes made to fields
			string CurrValues = this.GetAllValues();
            if (m_autoUpdate)
            {
                if (CurrValues != m_orgValues || m_CategoryID == "0")
                {
                    // For a new, unchanged category, this saves only if the description has text.
                    // The default "Category description" has text, so closing an untouched new
                    // form adds it.
                    if (textDescription.Text.Trim().Length != 0 || CurrValues != m_orgValues)
                    {
                        if (!UpdateItem())
                        {
                            // A failed save cancels the close and returns early, so the form stays
                            // open with the user's edits.
                            e.Cancel = true;
                            return;
                        }
                    }
                }
            }
			wrapup(e);
		}
		  
		private void wrapup( System.ComponentModel.CancelEventArgs e)
		{
			// The close is always cancelled and the form is hidden instead, so the same instance
			// can be reused by a later UpdateData.
			e.Cancel = true;
			Visible = false;
			App.Stack.Pop(1);
		}

		private void PopulateValues()
		{
			try
			{
				if (m_CategoryID == "0")
				{
					lblCategoryDetails.Text = "New Category";
					textCategoryName.Text = "New Category";
					textDescription.Text = "Category description";
					menuDelete.Enabled = false;
					menuUpdate.Text = "Add";
				}
				else
				{
					// If this lookup throws, HandleError reports it and the fields keep whatever
					// text they had before.
					DataRow dr = Global.Data.GetCategoryDetails(m_CategoryID);

					lblCategoryDetails.Text = "Category - " + m_CategoryID;
					textCategoryName.Text = dr["CategoryName"].ToString();
					textDescription.Text = dr["CatDesc"].ToString();
					menuDelete.Enabled = true;
					menuUpdate.Text = "Update";
				}
			}
			catch (Exception exc)
			{
				Global.HandleError(this, exc, "Error populating fields.");
			}
		}

		
		private bool DeleteItem()
		{
			bool result = false;

			try
			{
				// Four ticks match the four NextPosition calls below.
				m_progress.Ticks = 4;
				m_progress.Show();

				m_progress.NextPosition("Deleting Activities...");
				Global.Data.DeleteCategory(m_CategoryID);

				m_progress.NextPosition("Deleting Category...");

				m_progress.NextPosition("Updating Category list...");
				// Listeners and the global flag are told only after Global.Data.DeleteCategory
				// returns without throwing.
				OnDataChanged(EventArgs.Empty);
				Global.CategoryDetailDataChanged = true;

				m_progress.NextPosition("Complete");
				m_progress.Close();

				result = true;
			}
			catch (Exception exc)
			{
				m_progress.Close();
				Global.HandleError(this, exc, "Error deleting Category.");
			}

			return result;
		}
		
		private bool UpdateItem()
		{
			bool result = false;

			// An empty or whitespace-only description is rejected before the progress bar shows.
			// The false result makes the Closing handler cancel the close.
			if (textDescription.Text.Trim().Length == 0)
			{
				MessageBox.Show("Please enter a description for the Category.", "Update Category", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
				textDescription.Focus();
				return false;
			}

			try
			{
				// Three ticks match the three NextPosition calls that follow.
				m_progress.Ticks = 3;
				m_progress.Show();

				//add or update
				m_progress.NextPosition(m_CategoryID == "0" ? "Adding Category..." : "Updating Category...");
				if (m_CategoryID == "0")
				{
					Global.Data.AddCategory(textCategoryName.Text, textDescription.Text);
				}
				else
				{
					Global.Data.UpdateCategory(m_CategoryID, textCategoryName.Text, textDescription.Text);
				}

				m_progress.NextPosition("Updating Category list...");
				OnDataChanged(EventArgs.Empty);
				Global.CategoryDetailDataChanged = true;

				m_progress.NextPosition("Complete");
				m_progress.Close();

				result = true;
				this.Refresh();
			}
			catch (Exception exc)
			{
				m_progress.Close();

				Global.HandleError(this, exc);
			}

			return result;
		}


		protected virtual void OnDataChanged(EventArgs e)
		{
			// Copy to a temporary variable to be thread-safe.
			EventHandler temp = DataChanged; 
			if (temp != null)
				temp(this, e);
		}
		
		private string GetAllValues()
		{
			// Either text box changing makes this string differ from m_orgValues.
			return textCategoryName.Text + "|" + textDescription.Text;
		}

		private void textCategoryName_focus(object sender, System.EventArgs e)
		{
			// The input panel is turned on only while the name box has focus; the description box
			// does not toggle it.
			if (!inputPanel1.Enabled)
				inputPanel1.Enabled = true;
		}

		private void textCategoryName_lostfocus(object sender, System.EventArgs e)
		{
            try
            {
                // Any exception from turning off the panel is swallowed so that losing focus never
                // fails.
                if (inputPanel1.Enabled)
                    inputPanel1.Enabled = false;
            }
            catch
            { 
            }
		}

		public void UpdateData()
		{
			
			m_progress.Ticks = 3;
			m_progress.Show();
			
			m_progress.NextPosition("Loading Category Data...");

			// The ID comes from Global.CategoryID, so callers must set that before calling
			// UpdateData.
			CategoryID = Global.CategoryID;
			
			m_autoUpdate = true;

			// suppress flicker during refresh (screen is already blank if user
			// clicked 'New...' or a ListBox item)
			Hide();
			Update();

			WaitCursor.Show(true);

			//update UI
			m_progress.NextPosition("Populating Values...");
			PopulateValues();

			m_progress.NextPosition("Complete");
			m_progress.Close();

			//store original values - autoupdate occurs only if values change (on Closing)
			m_orgValues = GetAllValues();

			WaitCursor.Show(false);

			Show();
		}

		#region IStackable Implementation
		public Form This()
		{
			return this;
		}

		//call this once after instantiating and populating values
		public void InitUI()
		{
			// The constructor is empty, so InitUI must run before UpdateData, because UpdateData
			// uses m_progress, which is created here.
			InitializeComponent();

			m_progress = new ProgressControl();
			Controls.Add(m_progress);
		}
		#endregion


	}
}
