/*
 * Edits one activity record. It can add a new one, update an existing one or delete it, and it is
 * reused each time it is shown instead of being rebuilt. InitUI builds the controls and the
 * progress control once. UpdateData runs on each showing: it reads Global.ActivityID and
 * Global.CategoryID, fills the lookups and fields, and takes a text snapshot of the field values.
 * When the form closes, the snapshot is compared with the current values to decide whether to
 * save, and the close is always cancelled so the form is only hidden and popped from App.Stack.
 * The selected type chooses which detail fields are shown and stored: 1 is resistance, 2 endurance
 * and 3 lifestyle. The intensity trackbar works in quarter METs.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Drawing.Imaging;
using System.Data.SqlServerCe;


namespace ObtaNex
{
    /// <summary>
    /// Detail form for a single activity.
    /// </summary>
    public class ActivityDetailForm : System.Windows.Forms.Form, IStackable
    {

        // Custom properties ......................................
        public event System.EventHandler DataChanged;
        /// <summary>
        /// Stays false while UpdateData fills the controls, so type changes made by code play no
        /// sound in listType_SelectedIndexChanged.
        /// </summary>
        private bool m_loaded = false;
        /// <summary>
        /// Created and added to Controls in InitUI. DeleteItem and UpdateItem set it to three
        /// ticks, one for each NextPosition call.
        /// </summary>
        private ProgressControl m_progress;

        // member variables .......................................
        private string m_ActivityID = "0";
        /// <summary>
        /// Used only by RestoreSelections, which preselects this category for a new activity.
        /// </summary>
        private string m_CategoryID = "0";
        /// <summary>
        /// Tells the Closing handler whether to save changes. Update sets it true; Cancel and a
        /// successful delete set it false.
        /// </summary>
        private bool m_autoUpdate = true;
        /// <summary>
        /// GetAllValues snapshot taken at the end of UpdateData; DetailForm_Closing compares it
        /// with the current values.
        /// </summary>
        private string m_orgValues;
        private System.Windows.Forms.MainMenu mainMenu;
        private System.Windows.Forms.MenuItem menuUpdate;
        private System.Windows.Forms.MenuItem menuDelete;
        private System.Windows.Forms.MenuItem menuCancel;
        private System.Windows.Forms.ComboBox listMenus;
        private System.Windows.Forms.TabPage tabPageDetails;
        private System.Windows.Forms.TabPage tabPageNotes;
        private System.Windows.Forms.TextBox textDescription;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.ComboBox listType;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Panel ResistancePanel;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.NumericUpDown udnWeight;
        private System.Windows.Forms.NumericUpDown udnSets;
        private System.Windows.Forms.NumericUpDown udnReps;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Panel EndurancePanel;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.NumericUpDown udnSpeed;
        private System.Windows.Forms.NumericUpDown udnLaps;
        private System.Windows.Forms.NumericUpDown udnDistance;
        private System.Windows.Forms.TextBox textActivityName;
        private System.Windows.Forms.Label lblActivityDetails;
        private System.Windows.Forms.TabPage tabPageIntensity;
        private System.Windows.Forms.Panel IntensityPanel;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.TabControl AtabControl;
        private System.Windows.Forms.TextBox mets;
        private System.Windows.Forms.TrackBar tbIntensity;
        private System.Windows.Forms.Label lblCalsHour;
        private System.Windows.Forms.Label label3;

        /// <summary>
        /// Empty constructor, so InitUI must run before UpdateData because InitializeComponent is
        /// only called there.
        /// </summary>
        public ActivityDetailForm()
        {
        }


        // Method wrappers .....................................

        public string ActivityID
        {
            get { return m_ActivityID; }
            set { m_ActivityID = value; }
        }


        public string CategoryID
        {
            get { return m_CategoryID; }
            set { m_CategoryID = value; }
        }


        // WinCE designer generated code ......................................
        private void InitializeComponent()
        {
            this.listMenus = new System.Windows.Forms.ComboBox();
            this.mainMenu = new System.Windows.Forms.MainMenu();
            this.menuUpdate = new System.Windows.Forms.MenuItem();
            this.menuDelete = new System.Windows.Forms.MenuItem();
            this.menuCancel = new System.Windows.Forms.MenuItem();
            this.AtabControl = new System.Windows.Forms.TabControl();
            this.tabPageDetails = new System.Windows.Forms.TabPage();
            this.listType = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.textActivityName = new System.Windows.Forms.TextBox();
            this.textDescription = new System.Windows.Forms.TextBox();
            this.lblActivityDetails = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.tabPageNotes = new System.Windows.Forms.TabPage();
            this.EndurancePanel = new System.Windows.Forms.Panel();
            this.label4 = new System.Windows.Forms.Label();
            this.udnSpeed = new System.Windows.Forms.NumericUpDown();
            this.udnLaps = new System.Windows.Forms.NumericUpDown();
            this.udnDistance = new System.Windows.Forms.NumericUpDown();
            this.label7 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.ResistancePanel = new System.Windows.Forms.Panel();
            this.label8 = new System.Windows.Forms.Label();
            this.udnWeight = new System.Windows.Forms.NumericUpDown();
            this.udnSets = new System.Windows.Forms.NumericUpDown();
            this.udnReps = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.tabPageIntensity = new System.Windows.Forms.TabPage();
            this.IntensityPanel = new System.Windows.Forms.Panel();
            this.lblCalsHour = new System.Windows.Forms.Label();
            this.mets = new System.Windows.Forms.TextBox();
            this.tbIntensity = new System.Windows.Forms.TrackBar();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            // 
            // listMenus
            // 
            this.listMenus.Location = new System.Drawing.Point(82, 136);
            this.listMenus.Size = new System.Drawing.Size(144, 22);
            // 
            // mainMenu
            // 
            this.mainMenu.MenuItems.Add(this.menuUpdate);
            this.mainMenu.MenuItems.Add(this.menuDelete);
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
            // menuCancel
            // 
            this.menuCancel.Text = "Cancel";
            this.menuCancel.Click += new System.EventHandler(this.menuCancel_Click);
            // 
            // AtabControl
            // 
            this.AtabControl.Controls.Add(this.tabPageDetails);
            this.AtabControl.Controls.Add(this.tabPageNotes);
            this.AtabControl.Controls.Add(this.tabPageIntensity);
            this.AtabControl.SelectedIndex = 0;
            this.AtabControl.Size = new System.Drawing.Size(240, 268);
            this.AtabControl.SelectedIndexChanged += new System.EventHandler(this.AtabControl_SelectedIndexChanged);
            // 
            // tabPageDetails
            // 
            this.tabPageDetails.Controls.Add(this.listType);
            this.tabPageDetails.Controls.Add(this.label6);
            this.tabPageDetails.Controls.Add(this.label9);
            this.tabPageDetails.Controls.Add(this.textActivityName);
            this.tabPageDetails.Controls.Add(this.textDescription);
            this.tabPageDetails.Controls.Add(this.lblActivityDetails);
            this.tabPageDetails.Controls.Add(this.listMenus);
            this.tabPageDetails.Controls.Add(this.label3);
            this.tabPageDetails.Location = new System.Drawing.Point(4, 4);
            this.tabPageDetails.Size = new System.Drawing.Size(232, 242);
            this.tabPageDetails.Text = "Activity";
            // 
            // listType
            // 
            this.listType.Location = new System.Drawing.Point(82, 176);
            this.listType.Size = new System.Drawing.Size(144, 22);
            this.listType.SelectedIndexChanged += new System.EventHandler(this.listType_SelectedIndexChanged);
            // 
            // label6
            // 
            this.label6.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.label6.Location = new System.Drawing.Point(8, 176);
            this.label6.Size = new System.Drawing.Size(72, 16);
            this.label6.Text = "Type";
            // 
            // label9
            // 
            this.label9.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.label9.Location = new System.Drawing.Point(16, 42);
            this.label9.Size = new System.Drawing.Size(40, 16);
            this.label9.Text = "Name";
            // 
            // textActivityName
            // 
            this.textActivityName.Location = new System.Drawing.Point(63, 39);
            this.textActivityName.Size = new System.Drawing.Size(160, 22);
            this.textActivityName.Text = "";
            // 
            // textDescription
            // 
            this.textDescription.Location = new System.Drawing.Point(11, 72);
            this.textDescription.Multiline = true;
            this.textDescription.Size = new System.Drawing.Size(212, 48);
            this.textDescription.Text = "Description";
            // 
            // lblActivityDetails
            // 
            this.lblActivityDetails.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold);
            this.lblActivityDetails.Location = new System.Drawing.Point(8, 8);
            this.lblActivityDetails.Size = new System.Drawing.Size(216, 16);
            this.lblActivityDetails.Text = "< Activity >";
            // 
            // label3
            // 
            this.label3.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.label3.Location = new System.Drawing.Point(8, 136);
            this.label3.Size = new System.Drawing.Size(72, 16);
            this.label3.Text = "Category";
            // 
            // tabPageNotes
            // 
            this.tabPageNotes.Controls.Add(this.EndurancePanel);
            this.tabPageNotes.Controls.Add(this.ResistancePanel);
            this.tabPageNotes.Location = new System.Drawing.Point(4, 4);
            this.tabPageNotes.Size = new System.Drawing.Size(232, 242);
            this.tabPageNotes.Text = "Details";
            // 
            // EndurancePanel
            // 
            this.EndurancePanel.Controls.Add(this.label4);
            this.EndurancePanel.Controls.Add(this.udnSpeed);
            this.EndurancePanel.Controls.Add(this.udnLaps);
            this.EndurancePanel.Controls.Add(this.udnDistance);
            this.EndurancePanel.Controls.Add(this.label7);
            this.EndurancePanel.Controls.Add(this.label10);
            this.EndurancePanel.Controls.Add(this.label11);
            this.EndurancePanel.Location = new System.Drawing.Point(8, 8);
            this.EndurancePanel.Size = new System.Drawing.Size(216, 224);
            this.EndurancePanel.Visible = false;
            this.EndurancePanel.GotFocus += new System.EventHandler(this.EndurancePanel_GotFocus);
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(10, 8);
            this.label4.Size = new System.Drawing.Size(118, 16);
            this.label4.Text = "Endurance Details:";
            // 
            // udnSpeed
            // 
            this.udnSpeed.Increment = new decimal(new int[] {
                                                                5,
                                                                0,
                                                                0,
                                                                0});
            this.udnSpeed.Location = new System.Drawing.Point(104, 144);
            this.udnSpeed.Maximum = new decimal(new int[] {
                                                              5000,
                                                              0,
                                                              0,
                                                              0});
            this.udnSpeed.Minimum = new decimal(new int[] {
                                                              1,
                                                              0,
                                                              0,
                                                              0});
            this.udnSpeed.Value = new decimal(new int[] {
                                                            1,
                                                            0,
                                                            0,
                                                            0});
            // 
            // udnLaps
            // 
            this.udnLaps.Location = new System.Drawing.Point(104, 64);
            this.udnLaps.Minimum = new decimal(new int[] {
                                                             1,
                                                             0,
                                                             0,
                                                             0});
            this.udnLaps.Value = new decimal(new int[] {
                                                           1,
                                                           0,
                                                           0,
                                                           0});
            // 
            // udnDistance
            // 
            this.udnDistance.Location = new System.Drawing.Point(104, 104);
            this.udnDistance.Maximum = new decimal(new int[] {
                                                                 9000,
                                                                 0,
                                                                 0,
                                                                 0});
            this.udnDistance.Minimum = new decimal(new int[] {
                                                                 1,
                                                                 0,
                                                                 0,
                                                                 0});
            this.udnDistance.Value = new decimal(new int[] {
                                                               1,
                                                               0,
                                                               0,
                                                               0});
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(18, 144);
            this.label7.Size = new System.Drawing.Size(72, 14);
            this.label7.Text = "Speed:";
            // 
            // label10
            // 
            this.label10.Location = new System.Drawing.Point(18, 64);
            this.label10.Size = new System.Drawing.Size(72, 14);
            this.label10.Text = "Laps:";
            // 
            // label11
            // 
            this.label11.Location = new System.Drawing.Point(18, 104);
            this.label11.Size = new System.Drawing.Size(72, 16);
            this.label11.Text = "Distance:";
            // 
            // ResistancePanel
            // 
            this.ResistancePanel.Controls.Add(this.label8);
            this.ResistancePanel.Controls.Add(this.udnWeight);
            this.ResistancePanel.Controls.Add(this.udnSets);
            this.ResistancePanel.Controls.Add(this.udnReps);
            this.ResistancePanel.Controls.Add(this.label2);
            this.ResistancePanel.Controls.Add(this.label1);
            this.ResistancePanel.Controls.Add(this.label5);
            this.ResistancePanel.Location = new System.Drawing.Point(8, 8);
            this.ResistancePanel.Size = new System.Drawing.Size(216, 224);
            this.ResistancePanel.Visible = false;
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(10, 8);
            this.label8.Size = new System.Drawing.Size(118, 16);
            this.label8.Text = "Resistance Details:";
            // 
            // udnWeight
            // 
            this.udnWeight.Increment = new decimal(new int[] {
                                                                 5,
                                                                 0,
                                                                 0,
                                                                 0});
            this.udnWeight.Location = new System.Drawing.Point(106, 144);
            this.udnWeight.Maximum = new decimal(new int[] {
                                                               5000,
                                                               0,
                                                               0,
                                                               0});
            this.udnWeight.Minimum = new decimal(new int[] {
                                                               1,
                                                               0,
                                                               0,
                                                               0});
            this.udnWeight.Value = new decimal(new int[] {
                                                             1,
                                                             0,
                                                             0,
                                                             0});
            // 
            // udnSets
            // 
            this.udnSets.Location = new System.Drawing.Point(106, 64);
            this.udnSets.Minimum = new decimal(new int[] {
                                                             1,
                                                             0,
                                                             0,
                                                             0});
            this.udnSets.Value = new decimal(new int[] {
                                                           1,
                                                           0,
                                                           0,
                                                           0});
            // 
            // udnReps
            // 
            this.udnReps.Location = new System.Drawing.Point(106, 104);
            this.udnReps.Maximum = new decimal(new int[] {
                                                             9000,
                                                             0,
                                                             0,
                                                             0});
            this.udnReps.Minimum = new decimal(new int[] {
                                                             1,
                                                             0,
                                                             0,
                                                             0});
            this.udnReps.Value = new decimal(new int[] {
                                                           1,
                                                           0,
                                                           0,
                                                           0});
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(18, 144);
            this.label2.Size = new System.Drawing.Size(72, 14);
            this.label2.Text = "Weight:";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(18, 64);
            this.label1.Size = new System.Drawing.Size(72, 14);
            this.label1.Text = "Sets:";
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(18, 104);
            this.label5.Size = new System.Drawing.Size(72, 16);
            this.label5.Text = "Reps";
            // 
            // tabPageIntensity
            // 
            this.tabPageIntensity.Controls.Add(this.IntensityPanel);
            this.tabPageIntensity.Location = new System.Drawing.Point(4, 4);
            this.tabPageIntensity.Size = new System.Drawing.Size(232, 242);
            this.tabPageIntensity.Text = "Intensity";
            // 
            // IntensityPanel
            // 
            this.IntensityPanel.Controls.Add(this.lblCalsHour);
            this.IntensityPanel.Controls.Add(this.mets);
            this.IntensityPanel.Controls.Add(this.tbIntensity);
            this.IntensityPanel.Controls.Add(this.textBox1);
            this.IntensityPanel.Controls.Add(this.label12);
            this.IntensityPanel.Location = new System.Drawing.Point(8, 9);
            this.IntensityPanel.Size = new System.Drawing.Size(216, 224);
            // 
            // lblCalsHour
            // 
            this.lblCalsHour.Location = new System.Drawing.Point(16, 32);
            this.lblCalsHour.Size = new System.Drawing.Size(184, 32);
            this.lblCalsHour.Text = "This Activity will burn 0 Calories/Hour.";
            this.lblCalsHour.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // mets
            // 
            this.mets.Location = new System.Drawing.Point(144, 8);
            this.mets.Size = new System.Drawing.Size(56, 22);
            this.mets.Text = "0";
            // 
            // tbIntensity
            // 
            this.tbIntensity.Location = new System.Drawing.Point(0, 72);
            this.tbIntensity.Maximum = 100;
            this.tbIntensity.Minimum = 1;
            this.tbIntensity.Size = new System.Drawing.Size(216, 32);
            this.tbIntensity.TickFrequency = 4;
            this.tbIntensity.Value = 1;
            this.tbIntensity.ValueChanged += new System.EventHandler(this.trackBar1_ValueChanged);
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(8, 112);
            this.textBox1.Multiline = true;
            this.textBox1.Size = new System.Drawing.Size(200, 106);
            this.textBox1.Text = "The Intensity level is a measure of physical exertion, activities that do not mak" +
                "e you sweat are generally (1-3), Activities that make you break a sweat with inc" +
                "reased breathing (4-8), Vigorous competitive sports(9+)";
            this.textBox1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label12
            // 
            this.label12.Location = new System.Drawing.Point(10, 8);
            this.label12.Size = new System.Drawing.Size(118, 16);
            this.label12.Text = "Intensity (METS):";
            // 
            // ActivityDetailForm
            // 
            this.BackColor = System.Drawing.Color.SteelBlue;
            this.ClientSize = new System.Drawing.Size(240, 295);
            this.Controls.Add(this.AtabControl);
            this.Menu = this.mainMenu;
            this.MinimizeBox = false;
            this.Text = "Activity Details";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.DetailForm_Closing);
            this.Load += new System.EventHandler(this.DetailForm_Load);

        }
        //--------------------------
        private void DetailForm_Load(object sender, System.EventArgs e)
        {

        }


        //-----------------------------------
        private void menuUpdate_Click(object sender, System.EventArgs e)
        {
            // Does not save here; the Closing handler saves because m_autoUpdate is true.
            m_autoUpdate = true;
            this.Close();
        }

        //-----------------------------------
        private void menuDelete_Click(object sender, System.EventArgs e)
        {
            // DeleteItem runs only after the user answers Yes.
            if (MessageBox.Show("Are you sure you want to delete this Activity?", "Delete Activity",
                                MessageBoxButtons.YesNo, MessageBoxIcon.Question,
                                MessageBoxDefaultButton.Button1) == DialogResult.Yes)
            {
                // If the delete fails, DeleteItem has already reported the error and the form
                // stays open.
                if (DeleteItem())
                {
                    // Item deleted so shut down without updating
                    m_autoUpdate = false;
                    this.Close();
                }
            }
        }     


        //-----------------------------------
        private void menuCancel_Click(object sender, System.EventArgs e)
        {
            // With m_autoUpdate false, the Closing handler skips saving, so edits are discarded.
            m_autoUpdate = false;
            this.Close();
        }



        //-----------------------------------
        private void DetailForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // If a field changed then save the changes
            string newValues = GetAllValues();

            // A save is attempted when the values differ from the snapshot, or when the activity
            // is new even if nothing was edited.
            if (m_autoUpdate)
            {
                if ((newValues != m_orgValues) || (m_ActivityID == "0"))
                {
                    // For a new activity whose values are unchanged, the default description
                    // "Activity description" is non-empty, so it is still added.
                    if (textDescription.Text.Trim().Length > 0 || newValues != m_orgValues)
                    {
                        // A failed or rejected save cancels the close and returns before wrapup,
                        // so the form stays visible for correction.
                        if (!UpdateItem())
                        {
                            e.Cancel = true;
                            return;
                        }
                    }
                }
            }

            wrapup(e);

        }
        //-------------------------
        private void wrapup(System.ComponentModel.CancelEventArgs e)
        {
            // The close is cancelled so the form object survives for the next UpdateData; it is
            // hidden and removed from the navigation stack instead.
            e.Cancel = true;
            this.Visible = false;
            App.Stack.Pop(1);

        }
        //-----
        private void PopulateLookups()
        {

            // populate Activity types
            listType.DataSource = ActivityTypeList.Values;
            // The items' Value (1, 2 or 3) is what every type switch in this form tests.
            listType.DisplayMember = "DisplayText";
            listType.ValueMember = "Value";

            DataTable lookup;

            // populate category details
            lookup = Global.Data.GetCategoryList();
            // Binding to the category table with ACatID as ValueMember makes SelectedValue the
            // category id that is saved.
            listMenus.DataSource = lookup;
            listMenus.DisplayMember = "CategoryName";
            listMenus.ValueMember = "ACatID";

        }


        //-----------------------------------
        private void PopulateValues()
        {
            try
            {
                if (m_ActivityID == "0")
                {
                    lblActivityDetails.Text = "New Activity";
                    textActivityName.Text = "New Activity";
                    textDescription.Text = "Activity description";
                    menuDelete.Enabled = false;
                    menuUpdate.Text = "Add";
                }
                else
                {
                    // VarA, VarB and VarC hold different fields depending on AType; see the switch
                    // below.
                    DataRow row = Global.Data.GetActivityDetails(m_ActivityID);

                    lblActivityDetails.Text = "Activity - " + m_ActivityID;
                    textActivityName.Text = row["ActivityName"].ToString();
                    textDescription.Text = row["ActivityDesc"].ToString();

                    // Setting SelectedValue on listType raises listType_SelectedIndexChanged,
                    // which shows the matching panel; m_loaded is false here, so no sound plays.
                    listMenus.SelectedValue = row["ACatID"].ToString();
                    listType.SelectedValue = Int32.Parse(row["AType"].ToString());
                    ActivityTypeItem item = (ActivityTypeItem)listType.SelectedItem;


                    // BFactor is stored in METs and the trackbar counts quarter METs. For example,
                    // BFactor 2.5 divided by 0.25 gives trackbar value 10. The trackbar range of 1
                    // to 100 covers BFactor 0.25 to 25.
                    int intens = (int)Math.Round(Double.Parse(row["BFactor"].ToString()) / 0.25d, 0);

                    switch (item.Value)
                    {
                        // Resistance: VarA is sets, VarB is reps, VarC is weight.
                        case 1:
                            // Resistance
                            udnSets.Value = Decimal.Parse(row["VarA"].ToString());
                            udnReps.Value = Decimal.Parse(row["VarB"].ToString());
                            udnWeight.Value = Decimal.Parse(row["VarC"].ToString());
                            tbIntensity.Value = intens;
                            break;

                        // Endurance: VarA is laps, VarB is distance, VarC is speed.
                        case 2:
                            // Endurance
                            udnLaps.Value = Decimal.Parse(row["VarA"].ToString());
                            udnDistance.Value = Decimal.Parse(row["VarB"].ToString());
                            udnSpeed.Value = Decimal.Parse(row["VarC"].ToString());
                            tbIntensity.Value = intens;
                            break;
                        // Lifestyle has no detail fields, so only the intensity is loaded.
                        case 3:
                            // Lifestyle
                            tbIntensity.Value = intens;
                            break;

                    }

                    menuDelete.Enabled = true;
                    menuUpdate.Text = "Update";

                }
            }
            catch (Exception ex)
            {
                // Any parse or lookup error is reported here, and the form is then shown with
                // whatever fields were set before the error.
                Global.HandleError(this, ex, "Error populating fields.");
            }
        }


        //-----------------------------------
        private void SaveSelections()
        {
            // Stores the last category and type in settings. Only UpdateItem calls this, and only
            // after adding a new activity.
            Global.Settings.SetValue("LastCategoryID", listMenus.SelectedValue);
            Global.Settings.SetValue("LastType", listType.SelectedValue);

        }
        //-------------------------
        private void RestoreSelections()
        {
            // New activities start in the category passed through Global.CategoryID with type 1,
            // which is resistance.
            listMenus.SelectedValue = m_CategoryID;
            listType.SelectedValue = 1;
        }
        //------------------------------
        private bool DeleteItem()
        {
            // Returns true only if DeleteActivity and the change notification both complete
            // without an exception.
            bool isUpdated = false;

            try
            {
                m_progress.Ticks = 3;
                m_progress.Show();

                m_progress.NextPosition("Deleting Activity...");
                Global.Data.DeleteActivity(m_ActivityID);

                m_progress.NextPosition("Updating Activity list...");
                // OnDataChanged already sets Global.ActivityDetailDataChanged, so the next line
                // sets it again.
                OnDataChanged(EventArgs.Empty);
                Global.ActivityDetailDataChanged = true;

                m_progress.NextPosition("Complete");
                m_progress.Close();
                isUpdated = true;
            }
            catch (Exception ex)
            {
                m_progress.Close();
                Global.HandleError(this, ex, "Error deleting Activity.");
            }

            return isUpdated;
        }



        //-------------------------
        private bool UpdateItem()
        {
            bool isUpdated = false;

            // The check runs before the progress control is shown. Returning false makes the
            // Closing handler cancel the close.
            if (textDescription.Text.Trim().Length == 0)
            {
                MessageBox.Show("Please enter a description for the activity.", "Update activity",
                                MessageBoxButtons.OK, MessageBoxIcon.Asterisk,
                                MessageBoxDefaultButton.Button1);
                textDescription.Focus();
                return false;
            }

            // Add / Update item
            try
            {
                m_progress.Ticks = 3;
                m_progress.Show();
                if (m_ActivityID == "0")
                {
                    m_progress.NextPosition("Adding Activity...");
                }
                else
                {
                    m_progress.NextPosition("Updating Activity...");
                }

                // These three generic values map to VarA, VarB and VarC in the same way
                // PopulateValues reads them back.
                double sets = 0.0;
                double reps = 0.0;
                double weight = 0.0;

                ActivityTypeItem item = (ActivityTypeItem)listType.SelectedItem;

                switch (item.Value)
                {
                    case 1:
                        sets = (double)udnSets.Value;
                        reps = (double)udnReps.Value;
                        weight = (double)udnWeight.Value;
                        break;

                    case 2:
                        sets = (double)udnLaps.Value;
                        reps = (double)udnDistance.Value;
                        weight = (double)udnSpeed.Value;
                        break;
                    case 3:
                        // A lifestyle activity stores its METs in the first slot too. For example,
                        // trackbar value 12 gives 3.0.
                        sets = (double)tbIntensity.Value / 4.0d;
                        reps = 0;
                        weight = 0;
                        break;
                }



                // A new activity gets a fresh id from Global.GetID. Both trailing arguments are
                // the type value converted to a double.
                if (m_ActivityID == "0")
                {
                    // New Activity
                    Global.Data.AddActivity(Global.GetID(),
                                            listMenus.SelectedValue.ToString(),
                                            textActivityName.Text,
                                            textDescription.Text,
                                            (double)tbIntensity.Value / 4.0d,
                                            sets,
                                            reps,
                                            weight,
                                            double.Parse(listType.SelectedValue.ToString()),
                                            double.Parse(listType.SelectedValue.ToString())
                                       );


                    // Remembers the category and type only when a new activity is added, not when
                    // one is updated.
                    SaveSelections();
                }
                else
                {
                    // Update Activity
                    Global.Data.UpdateActivity(m_ActivityID,
                                               listMenus.SelectedValue.ToString(),
                                               textActivityName.Text,
                                               textDescription.Text,
                                               (double)tbIntensity.Value / 4.0d,
                                               sets,
                                               reps,
                                               weight,
                                               double.Parse(listType.SelectedValue.ToString()),
                                               double.Parse(listType.SelectedValue.ToString())
                                              );
                }

                // The notification and the flag tell other views that the activity list must be
                // reloaded.
                m_progress.NextPosition("Updating Activity list...");
                OnDataChanged(EventArgs.Empty);
                Global.ActivityDetailDataChanged = true;

                m_progress.NextPosition("Complete");
                m_progress.Close();
                isUpdated = true;

                this.Refresh();
            }
            catch (Exception ex)
            {
                m_progress.Close();
                // Unlike DeleteItem, this passes no custom message to the error handler.
                Global.HandleError(this, ex);
            }
            return isUpdated;
        }
        //--------------------
        // raise Data changed event
        protected virtual void OnDataChanged(EventArgs e)
        {
            // The event is null when no handler is attached, so the check avoids invoking a null
            // delegate.
            if (DataChanged != null)
            {
                //Invokes the delegates. 
                DataChanged(this, e);
            }
            // The global flag is set even when there are no subscribers.
            Global.ActivityDetailDataChanged = true;
        }
        //---------------------
        private string GetAllValues()
        {
            // Builds a pipe-joined string used only to test whether anything changed. The
            // category, type and METs texts are joined with no separator between them. Values from
            // the hidden panel are included as well. Because mets changes with the trackbar,
            // moving the slider also counts as a change.
            return textActivityName.Text + "|" +
                textDescription.Text + "|" +
                listMenus.Text +
                listType.Text +
                mets.Text + "|" +
                udnSets.Value + "|" + udnReps.Value + "|" + udnWeight.Value + "|" +
                udnLaps.Value + "|" + udnDistance.Value + "|" + udnSpeed.Value;

        }
        // ------------------------------
        public void UpdateData()
        {
            // The ids are read again on every showing, so the same form instance can edit a
            // different activity each time.
            ActivityID = Global.ActivityID;
            CategoryID = Global.CategoryID;

            // Sounds are silenced while the code below changes the type selection.
            m_loaded = false;
            AtabControl.SelectedIndex = 0;

            // The form is hidden while it is refilled, so the user does not see the fields change
            // one by one.
            this.Hide();
            this.Update();

            WaitCursor.Show(true);

            m_autoUpdate = true;

            PopulateLookups();
            PopulateValues();

            // For a new activity, the category and type defaults are applied after PopulateValues
            // has set the placeholder texts.
            if (m_ActivityID == "0")
            {
                RestoreSelections();

            }
            // The snapshot is taken after all programmatic changes, so only the user's later edits
            // make the values differ at close.
            m_orgValues = GetAllValues();

            WaitCursor.Show(false);
            this.Show();
            m_loaded = true;
        }
        #region IStackable Members
        /// <summary>
        /// Lets the navigation stack reach the form through the IStackable interface.
        /// </summary>
        public System.Windows.Forms.Form This()
        {
            return this;
        }

        public void InitUI()
        {
            // This init for winform dsigner, done here so we don't have to duplicate init on each form.
            InitializeComponent();

            // Added after InitializeComponent, so it joins the form's controls after the tab
            // control.
            m_progress = new ProgressControl();
            Controls.Add(m_progress);

            // try and get ID
            if (Global.ActivityID != "0")
            {
                ActivityID = Global.ActivityID;
            }
        }




        #endregion


        private void listType_SelectedIndexChanged(object sender, EventArgs e)
        {

            // Binding a DataSource can raise this event before any item is selected, so a null
            // value is skipped.
            if (listType.SelectedValue != null)
            {
                ActivityTypeItem item = (ActivityTypeItem)listType.SelectedItem;
                switch (item.Value)
                {
                    case 1:
                        ResistancePanel.Visible = true;
                        EndurancePanel.Visible = false;
                        // Tab page 1 is the "Details" page. It is shown for resistance and
                        // endurance and hidden for lifestyle.
                        AtabControl.TabPages[1].Show();
                        if (m_loaded)
                        {
                            Global.PlaySound("resistance.wav");
                        }
                        break;

                    case 2:
                        ResistancePanel.Visible = false;
                        EndurancePanel.Visible = true;
                        AtabControl.TabPages[1].Show();
                        if (m_loaded)
                        {
                            Global.PlaySound("endurance.wav");
                        }
                        break;

                    case 3:
                        ResistancePanel.Visible = false;
                        EndurancePanel.Visible = false;
                        AtabControl.TabPages[1].Hide();
                        if (m_loaded)
                        {
                            Global.PlaySound("lifestyle.wav");
                        }
                        break;

                }
            }
        }

        private void EndurancePanel_GotFocus(object sender, EventArgs e)
        {

        }
        //update the trackbar
        private void trackBar1_ValueChanged(object sender, EventArgs e)
        {
            // Shows the trackbar value divided by 4; for example, 10 becomes "2.5". That text is
            // parsed back to compute the calorie rate with a factor of 1.0.
            mets.Text = Convert.ToString(tbIntensity.Value / 4.0);
            lblCalsHour.Text = "This Activity will burn " + Health.calcCalsForMet(double.Parse(mets.Text), 1.0) + " Calories/Hour.";
        }

        private void AtabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Each tab plays its own sound. Opening the Details tab while a lifestyle activity is
            // selected also warns that there are no detail fields.
            switch (AtabControl.SelectedIndex)
            {
                case 0:
                    Global.PlaySound("activitydescription.wav");
                    break;
                case 1:
                    if (listType.SelectedItem != null)
                    {
                        ActivityTypeItem item = (ActivityTypeItem)listType.SelectedItem;
                        if (item.Value == 3)
                        {
                            MessageBox.Show("Lifestyle activities do not have any Detail Fields.", "No Details", MessageBoxButtons.OK , MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                        }
                    }
                    Global.PlaySound("activitydetails.wav");
                    break;
                case 2:
                    Global.PlaySound("activityintensity.wav");
                    break;
            }
        }
    }
}
