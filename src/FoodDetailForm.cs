/*
 * Shows and edits one food record on a reusable stacked form. InitUI builds the controls once.
 * UpdateData then loads the menu list and either the stored record or, for a new food (ID "0"),
 * defaults taken from saved settings, and snapshots every field into m_orgValues. The Update menu
 * closes the form, and the Closing handler saves through Global.Data when the fields differ from
 * the snapshot or the food is new. Every close is cancelled, and the form is instead hidden and
 * popped from App.Stack so it can be shown again.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlServerCe;


namespace ObtaNex
{
	public class FoodDetailForm : System.Windows.Forms.Form,IStackable
	{
		/// <summary>
		/// Declare our data-aware event.
		/// </summary>
		public event EventHandler DataChanged;
		/// <summary>
		/// Created in InitUI, so InitUI must run before DeleteItem or UpdateItem use it.
		/// </summary>
		private ProgressControl m_progress;
		/// <summary>
		/// Concatenated field text taken at the end of UpdateData. DetailForm_Closing compares the
		/// current text against it to decide whether anything was edited.
		/// </summary>
		private string m_orgValues;
		private System.Windows.Forms.MainMenu mainMenu;
		private System.Windows.Forms.MenuItem menuUpdate;
		private System.Windows.Forms.MenuItem menuDelete;
		private System.Windows.Forms.MenuItem menuCancel;
		private System.Windows.Forms.TabControl tabControl;
		private System.Windows.Forms.TabPage tabPageDetails;
		private System.Windows.Forms.TabPage tabPageNotes;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.TextBox textDescription;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.TextBox txtGmWtDesc;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.NumericUpDown udnGmWt;
		private System.Windows.Forms.NumericUpDown udnFat;
		private System.Windows.Forms.NumericUpDown udnFiber;
		private System.Windows.Forms.NumericUpDown udnCals;
		private System.Windows.Forms.NumericUpDown udnCarbs;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.ComboBox listMenus;
		private System.Windows.Forms.Label lblFoodDetails;
		private System.Windows.Forms.TextBox textFoodName;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.NumericUpDown udnUnits;
		private System.Windows.Forms.CheckBox cbxAutoCalc;
		private Microsoft.WindowsCE.Forms.InputPanel inputPanel1;
		private System.Windows.Forms.NumericUpDown udnSodium;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.NumericUpDown udnProtein;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.Label label3;

		/// <summary>
		/// "0" marks a new food: PopulateValues sets new-food defaults, RestoreSelections runs,
		/// closing always saves, and UpdateItem adds a record instead of updating one.
		/// </summary>
		string m_FoodID = "0";
		string m_MenuID = "0";
		/// <summary>
		/// Decides whether closing saves. Update sets it true; Cancel and a successful Delete set
		/// it false.
		/// </summary>
		bool m_autoUpdate = true;
		/// <summary>
		/// False while UpdateData fills the form, so resetting the tab index there plays no sound;
		/// UpdateData plays the description sound itself once loading is done.
		/// </summary>
		bool m_loaded = false;

		public string FoodID { get{return(this.m_FoodID);} set{this.m_FoodID = value;} }
		public string MenuID { get{return(this.m_MenuID);} set{this.m_MenuID = value;} }

		/// <summary>
		/// Controls are not built here; InitUI calls InitializeComponent.
		/// </summary>
		public FoodDetailForm()
		{
		}

		private void InitializeComponent()
		{
			this.listMenus = new System.Windows.Forms.ComboBox();
			this.mainMenu = new System.Windows.Forms.MainMenu();
			this.menuUpdate = new System.Windows.Forms.MenuItem();
			this.menuDelete = new System.Windows.Forms.MenuItem();
			this.menuCancel = new System.Windows.Forms.MenuItem();
			this.tabControl = new System.Windows.Forms.TabControl();
			this.tabPageDetails = new System.Windows.Forms.TabPage();
			this.label9 = new System.Windows.Forms.Label();
			this.textFoodName = new System.Windows.Forms.TextBox();
			this.udnGmWt = new System.Windows.Forms.NumericUpDown();
			this.label7 = new System.Windows.Forms.Label();
			this.txtGmWtDesc = new System.Windows.Forms.TextBox();
			this.label6 = new System.Windows.Forms.Label();
			this.textDescription = new System.Windows.Forms.TextBox();
			this.lblFoodDetails = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.tabPageNotes = new System.Windows.Forms.TabPage();
			this.udnProtein = new System.Windows.Forms.NumericUpDown();
			this.label12 = new System.Windows.Forms.Label();
			this.udnSodium = new System.Windows.Forms.NumericUpDown();
			this.label11 = new System.Windows.Forms.Label();
			this.cbxAutoCalc = new System.Windows.Forms.CheckBox();
			this.udnUnits = new System.Windows.Forms.NumericUpDown();
			this.label10 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.udnCarbs = new System.Windows.Forms.NumericUpDown();
			this.udnCals = new System.Windows.Forms.NumericUpDown();
			this.udnFiber = new System.Windows.Forms.NumericUpDown();
			this.udnFat = new System.Windows.Forms.NumericUpDown();
			this.label4 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.inputPanel1 = new Microsoft.WindowsCE.Forms.InputPanel();

			this.listMenus.Location = new System.Drawing.Point(82, 136);
			this.listMenus.Size = new System.Drawing.Size(144, 22);

			this.mainMenu.MenuItems.Add(this.menuUpdate);
			this.mainMenu.MenuItems.Add(this.menuDelete);
			this.mainMenu.MenuItems.Add(this.menuCancel);

			this.menuUpdate.Text = "Update";
			this.menuUpdate.Click += new System.EventHandler(this.menuUpdate_Click);
			this.menuDelete.Text = "Delete";
			this.menuDelete.Click += new System.EventHandler(this.menuDelete_Click);
			this.menuCancel.Text = "Cancel";
			this.menuCancel.Click += new System.EventHandler(this.menuCancel_Click);

			this.tabControl.Controls.Add(this.tabPageDetails);
			this.tabControl.Controls.Add(this.tabPageNotes);
			this.tabControl.SelectedIndex = 0;
			this.tabControl.Size = new System.Drawing.Size(240, 268);
			this.tabControl.SelectedIndexChanged += new System.EventHandler(this.tabControl_SelectedIndexChanged);

			this.tabPageDetails.Controls.Add(this.label9);
			this.tabPageDetails.Controls.Add(this.textFoodName);
			this.tabPageDetails.Controls.Add(this.udnGmWt);
			this.tabPageDetails.Controls.Add(this.label7);
			this.tabPageDetails.Controls.Add(this.txtGmWtDesc);
			this.tabPageDetails.Controls.Add(this.label6);
			this.tabPageDetails.Controls.Add(this.textDescription);
			this.tabPageDetails.Controls.Add(this.lblFoodDetails);
			this.tabPageDetails.Controls.Add(this.listMenus);
			this.tabPageDetails.Controls.Add(this.label3);
			this.tabPageDetails.Location = new System.Drawing.Point(4, 4);
			this.tabPageDetails.Size = new System.Drawing.Size(232, 242);
			this.tabPageDetails.Text = "Food";
			this.tabPageDetails.EnabledChanged += new System.EventHandler(this.tabPageDetails_EnabledChanged);

			this.label9.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.label9.Location = new System.Drawing.Point(16, 42);
			this.label9.Size = new System.Drawing.Size(40, 16);
			this.label9.Text = "Name";

			this.textFoodName.Location = new System.Drawing.Point(63, 39);
			this.textFoodName.Size = new System.Drawing.Size(160, 22);
			this.textFoodName.Text = "";

			this.udnGmWt.Location = new System.Drawing.Point(128, 200);
			this.udnGmWt.Maximum = new System.Decimal(new int[] {
																 5000,
																 0,
																 0,
																 0});
			this.udnGmWt.Minimum = new System.Decimal(new int[] {
																 1,
																 0,
																 0,
																 65536});
			this.udnGmWt.Size = new System.Drawing.Size(96, 20);
			this.udnGmWt.Value = new System.Decimal(new int[] {
																  1,
																  0,
																  0,
																  0});

			this.label7.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.label7.Location = new System.Drawing.Point(8, 208);
			this.label7.Size = new System.Drawing.Size(120, 16);
			this.label7.Text = "Measurement Amount:";

			this.txtGmWtDesc.Location = new System.Drawing.Point(128, 168);
			this.txtGmWtDesc.Size = new System.Drawing.Size(96, 22);
			this.txtGmWtDesc.Text = "cup";

			this.label6.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.label6.Location = new System.Drawing.Point(8, 168);
			this.label6.Size = new System.Drawing.Size(120, 32);
			this.label6.Text = "Measurement Name: (cup, teaspoon)";

			this.textDescription.Location = new System.Drawing.Point(11, 72);
			this.textDescription.Multiline = true;
			this.textDescription.Size = new System.Drawing.Size(212, 48);
			this.textDescription.Text = "Description";

			this.lblFoodDetails.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold);
			this.lblFoodDetails.Location = new System.Drawing.Point(8, 8);
			this.lblFoodDetails.Size = new System.Drawing.Size(216, 16);
			this.lblFoodDetails.Text = "< Food >";

			this.label3.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.label3.Location = new System.Drawing.Point(8, 136);
			this.label3.Size = new System.Drawing.Size(72, 16);
			this.label3.Text = "Menu";

			this.tabPageNotes.Controls.Add(this.udnProtein);
			this.tabPageNotes.Controls.Add(this.label12);
			this.tabPageNotes.Controls.Add(this.udnSodium);
			this.tabPageNotes.Controls.Add(this.label11);
			this.tabPageNotes.Controls.Add(this.cbxAutoCalc);
			this.tabPageNotes.Controls.Add(this.udnUnits);
			this.tabPageNotes.Controls.Add(this.label10);
			this.tabPageNotes.Controls.Add(this.label8);
			this.tabPageNotes.Controls.Add(this.udnCarbs);
			this.tabPageNotes.Controls.Add(this.udnCals);
			this.tabPageNotes.Controls.Add(this.udnFiber);
			this.tabPageNotes.Controls.Add(this.udnFat);
			this.tabPageNotes.Controls.Add(this.label4);
			this.tabPageNotes.Controls.Add(this.label2);
			this.tabPageNotes.Controls.Add(this.label1);
			this.tabPageNotes.Controls.Add(this.label5);
			this.tabPageNotes.Location = new System.Drawing.Point(4, 4);
			this.tabPageNotes.Size = new System.Drawing.Size(232, 242);
			this.tabPageNotes.Text = "Nutrients";

			this.udnProtein.Location = new System.Drawing.Point(112, 152);
			this.udnProtein.Maximum = new System.Decimal(new int[] {
																	   5000,
																	   0,
																	   0,
																	   0});

			this.label12.Location = new System.Drawing.Point(24, 152);
			this.label12.Size = new System.Drawing.Size(72, 14);
			this.label12.Text = "Protein:";

			this.udnSodium.Location = new System.Drawing.Point(112, 128);
			this.udnSodium.Maximum = new System.Decimal(new int[] {
																	  5000,
																	  0,
																	  0,
																	  0});

			this.label11.Location = new System.Drawing.Point(24, 128);
			this.label11.Size = new System.Drawing.Size(72, 14);
			this.label11.Text = "Sodium:";

			this.cbxAutoCalc.Location = new System.Drawing.Point(112, 176);
			this.cbxAutoCalc.Size = new System.Drawing.Size(104, 20);
			this.cbxAutoCalc.Text = "Auto Calculate";
			this.cbxAutoCalc.CheckStateChanged += new System.EventHandler(this.cbxAutoCalc_CheckStateChanged);

			this.udnUnits.Location = new System.Drawing.Point(112, 200);
			this.udnUnits.Maximum = new System.Decimal(new int[] {
																	 1000,
																	 0,
																	 0,
																	 0});

			this.label10.Location = new System.Drawing.Point(24, 200);
			this.label10.Size = new System.Drawing.Size(72, 14);
			this.label10.Text = "Units:";
			this.label10.ParentChanged += new System.EventHandler(this.label10_ParentChanged);

			this.label8.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.label8.Location = new System.Drawing.Point(16, 8);
			this.label8.Size = new System.Drawing.Size(88, 16);
			this.label8.Text = "Nutrients:";

			this.udnCarbs.Location = new System.Drawing.Point(112, 104);
			this.udnCarbs.Maximum = new System.Decimal(new int[] {
																	 5000,
																	 0,
																	 0,
																	 0});
			this.udnCarbs.ValueChanged += new System.EventHandler(this.udnCarbs_ValueChanged);

			this.udnCals.Increment = new System.Decimal(new int[] {
																	  10,
																	  0,
																	  0,
																	  0});
			this.udnCals.Location = new System.Drawing.Point(112, 80);
			this.udnCals.Maximum = new System.Decimal(new int[] {
																	20000,
																	0,
																	0,
																	0});
			this.udnCals.Value = new System.Decimal(new int[] {
																  1,
																  0,
																  0,
																  0});
			this.udnCals.ValueChanged += new System.EventHandler(this.udnCals_ValueChanged);

			this.udnFiber.Location = new System.Drawing.Point(112, 56);
			this.udnFiber.Maximum = new System.Decimal(new int[] {
																	 5000,
																	 0,
																	 0,
																	 0});
			this.udnFiber.ValueChanged += new System.EventHandler(this.udnFiber_ValueChanged);

			this.udnFat.Location = new System.Drawing.Point(112, 32);
			this.udnFat.Maximum = new System.Decimal(new int[] {
																   5000,
																   0,
																   0,
																   0});	
			this.udnFat.ValueChanged += new System.EventHandler(this.udnFat_ValueChanged);

			this.label4.Location = new System.Drawing.Point(24, 104);
			this.label4.Size = new System.Drawing.Size(72, 14);
			this.label4.Text = "Carbs:";

			this.label2.Location = new System.Drawing.Point(24, 80);
			this.label2.Size = new System.Drawing.Size(72, 14);
			this.label2.Text = "Calories:";

			this.label1.Location = new System.Drawing.Point(24, 56);
			this.label1.Size = new System.Drawing.Size(72, 14);
			this.label1.Text = "Fiber:";

			this.label5.Location = new System.Drawing.Point(24, 32);
			this.label5.Size = new System.Drawing.Size(72, 16);
			this.label5.Text = "Fat:";

			// DetailForm
			this.BackColor = System.Drawing.Color.SandyBrown;
			this.ClientSize = new System.Drawing.Size(240, 295);
			this.Controls.Add(this.tabControl);
			this.Menu = this.mainMenu;
			this.MinimizeBox = false;
			this.Text = "Food Details";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.DetailForm_Closing);
			this.Load += new System.EventHandler(this.DetailForm_Load);
		}
		/// <summary>
		/// Runs on the form's first load and overrides the form's own back color; the tab pages
		/// keep the color InitUI gave them.
		/// </summary>
		private void DetailForm_Load(object sender, System.EventArgs e)
		{
			this.BackColor = System.Drawing.Color.Azure;
		}

		/// <summary>
		/// Saving happens in DetailForm_Closing, which Close triggers.
		/// </summary>
		private void menuUpdate_Click(object sender, System.EventArgs e)
		{
			this.m_autoUpdate = true;
			this.Close();
		}

		private void menuDelete_Click(object sender, System.EventArgs e)
		{
			if(System.Windows.Forms.MessageBox.Show("Are you sure you want to delete this FoodItem?", 
				"Delete Food",
				System.Windows.Forms.MessageBoxButtons.YesNo,
				System.Windows.Forms.MessageBoxIcon.Question,
				System.Windows.Forms.MessageBoxDefaultButton.Button1) == DialogResult.Yes)
			{
				// The save is suppressed only after a successful delete; if the delete fails, the
				// form stays open.
				if(this.DeleteItem())
				{
					this.m_autoUpdate = false;
					this.Close();
				}
			}
		}

		private void menuCancel_Click(object sender, System.EventArgs e)
		{
			this.m_autoUpdate = false;
			this.Close();
		}

		/// <summary>
		/// Example: a new food opened and closed without edits is still saved, because its ID is
		/// "0". A blank description skips the save but still closes. A failed save cancels the
		/// close before wrapup runs, so the form stays visible for correction.
		/// </summary>
		private void DetailForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			string strNow = this.GetAllValues();

			if(this.m_autoUpdate && (strNow != m_orgValues || this.m_FoodID == "0"))
			{
				if(this.textDescription.Text.Trim().Length > 0)
				{
					if(!this.UpdateItem())
					{
						e.Cancel = true;
						return;
					}
				}
			}
			wrapup(e);
		}

		/// <summary>
		/// Cancelling the real close keeps this instance alive for the next UpdateData; hiding it
		/// and popping the stack returns to the previous screen.
		/// </summary>
		private void wrapup(System.ComponentModel.CancelEventArgs e)
		{
			e.Cancel=true;
			this.Visible=false;
			App.Stack.Pop(1);
		}

		private void PopulateLookups()
		{
			// ListMenus
			DataTable dt = Global.Data.GetMenuList();
			this.listMenus.DataSource = dt;
			this.listMenus.DisplayMember="FdGrpName";
			this.listMenus.ValueMember="FdGrpID";
		}

		/// <summary>
		/// Populates the control with specific values when 
		/// editing a record.
		/// </summary>
		private void PopulateValues()
		{
			try
			{
				// No row is read for a new food, and Delete is disabled because nothing exists to
				// delete yet.
				if (this.m_FoodID == "0")
				{
					this.lblFoodDetails.Text = "New Food";
					this.textFoodName.Text = "New Food";
					this.textDescription.Text = "Food description";
					menuDelete.Enabled = false;
					menuUpdate.Text = "Add";
				}
				else
				{
					DataRow dsRow = Global.Data.GetFoodDetails(this.m_FoodID);
					// Update fields
					if (dsRow["FdName"] != DBNull.Value) this.lblFoodDetails.Text = "Food - " + dsRow["FdName"].ToString();
					if (dsRow["FdName"] != DBNull.Value) this.textFoodName.Text = dsRow["FdName"].ToString();
					if (dsRow["FdDesc"] != DBNull.Value) this.textDescription.Text = dsRow["FdDesc"].ToString();
					if (dsRow["GmWtDesc"] != DBNull.Value) this.txtGmWtDesc.Text = dsRow["GmWtDesc"].ToString();
					if (dsRow["GmWt"] != DBNull.Value) 
					{
						// udnGmWt's Minimum is 0.1, and assigning a value outside a control's
						// range throws, so stored weights below 1 are raised to 1; for example,
						// 0.5 becomes 1. The other fields are not clamped. If one of them is out
						// of range, the catch reports it and the fields after it keep their
						// previous values.
						decimal val = Decimal.Parse(dsRow["GmWt"].ToString());
						if(val < 1) val = 1;
						this.udnGmWt.Value = val;
					}
					if (dsRow["Fat"] != DBNull.Value) this.udnFat.Value = Decimal.Parse(dsRow["Fat"].ToString());
					if (dsRow["Fib"] != DBNull.Value) this.udnFiber.Value = Decimal.Parse(dsRow["Fib"].ToString());
					if (dsRow["Cal"] != DBNull.Value) this.udnCals.Value = Decimal.Parse(dsRow["Cal"].ToString());
					if (dsRow["Carb"] != DBNull.Value) this.udnCarbs.Value = Decimal.Parse(dsRow["Carb"].ToString());
					if (dsRow["FdUnits"] != DBNull.Value) this.udnUnits.Value = Decimal.Parse(dsRow["FdUnits"].ToString());
					if (dsRow["Protein"] != DBNull.Value) this.udnProtein.Value = Decimal.Parse(dsRow["Protein"].ToString());
					if (dsRow["Sodium"] != DBNull.Value) this.udnSodium.Value = Decimal.Parse(dsRow["Sodium"].ToString());
					if (dsRow["FdGrpID"] != DBNull.Value) this.listMenus.SelectedValue = dsRow["FdGrpID"].ToString();
					menuDelete.Enabled = true;
					menuUpdate.Text = "Update";
				}
			}
			catch (Exception ex)
			{
				Global.HandleError(this, ex, "Error populating fields.");
			}
		}

		/// <summary>
		/// Called only after adding a new food; RestoreSelections reads these keys back to prefill
		/// the next new food.
		/// </summary>
		private void SaveSelections()
		{
			Global.Settings.SetValue("LastMenuID", this.listMenus.SelectedValue);
			Global.Settings.SetValue("LastGmWtDesc", this.txtGmWtDesc.Text);
			Global.Settings.SetValue("LastGmWt", this.udnGmWt.Value.ToString());
			Global.Settings.SetValue("AutoUnitCalc", this.cbxAutoCalc.Checked.ToString());
		}

		/// <summary>
		/// The menu comes from m_MenuID, not from the saved LastMenuID. The nutrient fields are
		/// zeroed because the form is reused and would otherwise show the previous record.
		/// </summary>
		private void RestoreSelections()
		{
			this.listMenus.SelectedValue = m_MenuID;
			bool auto = Global.Settings.GetBool("AutoUnitCalc");
			this.cbxAutoCalc.CheckState = auto ? CheckState.Checked : CheckState.Unchecked;
			
			string val = Global.Settings.GetString("LastGmWt");
			if(val != String.Empty)
			{
				// SaveSelections stored this value with decimal ToString, so Parse reads back the
				// same format.
				this.udnGmWt.Value = Decimal.Parse(val);
			}
			else
			{
				this.udnGmWt.Value = 1;
			}

			val = Global.Settings.GetString("LastGmWtDesc");
			if(val != String.Empty)
			{
				this.txtGmWtDesc.Text = val;
			}
			else
			{
				this.txtGmWtDesc.Text = "Cup";
			}

			// Zeroing fat, fiber or calories fires chkUnitCalc and may set units. Units is zeroed
			// last, so the form always starts at 0 units.
			this.udnFat.Value = 0;
			this.udnFiber.Value = 0;
			this.udnCals.Value = 0;
			this.udnSodium.Value = 0;
			this.udnProtein.Value = 0;
			this.udnCarbs.Value = 0;
			this.udnUnits.Value = 0;
		}

		private bool DeleteItem()
		{
			bool b_rtnValue = false;
			
			try
			{
				// Three ticks, one for each NextPosition call below.
				m_progress.Ticks = 3;
				m_progress.Show();

				m_progress.NextPosition("Deleting food...");
				Global.Data.DeleteFood(this.m_FoodID);

				m_progress.NextPosition("Updating Food list...");
				// Notify that DataChanged
				this.OnDataChanged(EventArgs.Empty);

				Global.FoodDetailDataChanged = true;

				m_progress.NextPosition("Complete");
				m_progress.Close();
				b_rtnValue = true;
			}
			catch (Exception ex)
			{
				m_progress.Close();
				Global.HandleError(this, ex, "Error deleting food.");
			}
			return(b_rtnValue);
		}

		/// <summary>
		/// Inserts a new record or updates the existing one.
		/// </summary>
		private bool UpdateItem()
		{
			bool b_rtnValue = false;

			try
			{
				m_progress.Ticks = 3;
				m_progress.Show();
				m_progress.NextPosition((m_FoodID == "0") ? "Adding food..." : "Updating food...");

				if (m_FoodID == "0")
				{
					// SelectedValue.ToString throws if no menu is selected. The catch reports the
					// error and returns false, so Closing cancels the close.
					Global.Data.AddFood(
						Global.GetID(), 
						this.listMenus.SelectedValue.ToString(),
						this.textFoodName.Text, 
						this.textDescription.Text, 
						(double)udnUnits.Value, 
						(double)udnFat.Value,
						(double)udnFiber.Value,
						(double)udnCals.Value,
						(double)udnCarbs.Value,
						(double)udnProtein.Value,
						(double)udnSodium.Value,
						(double)udnGmWt.Value,
						this.txtGmWtDesc.Text
						);

					// Save for next copy
					this.SaveSelections();
				}
				else
					Global.Data.UpdateFood(
						this.m_FoodID, 
						this.listMenus.SelectedValue.ToString(),
						this.textFoodName.Text, 
						this.textDescription.Text, 
						(double)udnUnits.Value, 
						(double)udnFat.Value,
						(double)udnFiber.Value,
						(double)udnCals.Value,
						(double)udnCarbs.Value,
						(double)udnProtein.Value,
						(double)udnSodium.Value,
						(double)udnGmWt.Value,
						this.txtGmWtDesc.Text
						);

				// Both the add and the update path share the notification and progress steps from
				// here.
				m_progress.NextPosition("Updating list...");
				// Notify that DataChanged
				this.OnDataChanged(EventArgs.Empty);

				Global.FoodDetailDataChanged = true;

				m_progress.NextPosition("Complete");
				m_progress.Close();
				b_rtnValue = true;

				this.Refresh();
			}
			catch (Exception ex)
			{
				m_progress.Close();
				Global.HandleError(this, ex);
			}
			return(b_rtnValue);
		}

		/// <summary>
		/// Used to invoke the event handler from outside the class.
		/// </summary>
		/// <param name="e">Event args.</param>
		protected virtual void OnDataChanged(EventArgs e)
		{
			if (this.DataChanged != null)
				this.DataChanged(this, e);
			Global.FoodDetailDataChanged = true;
		}

		private string GetAllValues()
		{
			// Uses the menu's display text rather than its value. The result is only compared for
			// equality with the snapshot.
			return(this.textFoodName.Text + this.textDescription.Text + this.listMenus.Text + txtGmWtDesc.Text + udnGmWt.Value.ToString() + udnFat.Value.ToString() + udnFiber.Value.ToString() + udnCals.Value.ToString() + udnCarbs.Value.ToString() + udnSodium.Value.ToString() + udnProtein.Value.ToString() + udnUnits.Value.ToString());
		}

		private void label10_ParentChanged(object sender, System.EventArgs e)
		{
		
		}

		private void cbxAutoCalc_CheckStateChanged(object sender, System.EventArgs e)
		{
			this.chkUnitCalc();
		}

		private void udnFat_ValueChanged(object sender, System.EventArgs e)
		{
			this.chkUnitCalc();
		}

		private void udnFiber_ValueChanged(object sender, System.EventArgs e)
		{
			this.chkUnitCalc();
		}

		private void udnCals_ValueChanged(object sender, System.EventArgs e)
		{
			this.chkUnitCalc();
		}

		/// <summary>
		/// Units are recomputed only from fat, fiber and calories; the carbs handler is empty, so
		/// carbs never affect units. Checking the box recalculates at once, because the checkbox
		/// change also calls this.
		/// </summary>
		private void chkUnitCalc()
		{	
			if(this.cbxAutoCalc.CheckState == CheckState.Checked)
			{
				this.udnUnits.Value = (decimal)Global.GetUnitValue((double)this.udnFat.Value, (double)this.udnFiber.Value, (double)this.udnCals.Value);
			}
			
		}

		/// <summary>
		/// Order matters. The menu list is loaded before values so SelectedValue can match an
		/// entry. Settings are restored only for new foods, after PopulateValues. The snapshot is
		/// taken after all programmatic changes, so they don't count as user edits on close.
		/// </summary>
		public void UpdateData()
		{
			this.FoodID = Global.FoodID;
			this.MenuID = Global.MenuID;

			this.m_loaded = false;

			this.m_autoUpdate = true;
			tabControl.SelectedIndex=0;
			this.Hide();
			this.Update();
			WaitCursor.Show(true);

			this.PopulateLookups();
			this.PopulateValues();
			if (this.m_FoodID == "0")
			{
				this.RestoreSelections();
			}
			this.m_orgValues = this.GetAllValues();
			WaitCursor.Show(false);
			this.Show();

			Global.PlaySound("fooddescription.wav");

			this.m_loaded = true;
		}

		/// <summary>
		/// Returns the form itself for the IStackable stack.
		/// </summary>
		public Form This()
		{
			return(this);
		}

		/// <summary>
		/// Must run once before UpdateData. The progress control is added after
		/// InitializeComponent, so it sits on top of the tab control.
		/// </summary>
		public void InitUI()
		{
			this.InitializeComponent();

			ProgressControl progress = new ProgressControl();
			this.m_progress = progress;
			this.Controls.Add(progress);

			this.BackColor = Global.Const.FoodBackColor;
			this.tabControl.BackColor = Global.Const.FoodBackColor;
			this.tabPageDetails.BackColor = Global.Const.FoodBackColor;
			this.tabPageNotes.BackColor = Global.Const.FoodBackColor;

			if(Global.FoodID != "0")
			{
				this.FoodID = Global.FoodID;
			}
		}

		/// <summary>
		/// The load flag stops sounds while UpdateData resets the tab.
		/// </summary>
		private void tabControl_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			switch(tabControl.SelectedIndex)
			{
				case 0:
					if(this.m_loaded)
						Global.PlaySound("fooddescription.wav");
					break;
				case 1:
					if(this.m_loaded)
						Global.PlaySound("foodnutrients.wav");
					break;
			}
		}

		private void udnCarbs_ValueChanged(object sender, System.EventArgs e)
		{
		
		}

		private void tabPageDetails_EnabledChanged(object sender, System.EventArgs e)
		{
		
		}
	
	}
}
