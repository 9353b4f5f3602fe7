/*
 * Shows a category and activity picker above one day's activity log and ties their events to
 * database calls through Global.Data. FormStack calls InitUI once, when it first creates the form,
 * and calls UpdateData each time the form comes back on top. UpdateData reloads the picker lists,
 * using the Global detail-changed flags to decide how much to reset. The handlers that open detail
 * forms first write Global.CategoryID or Global.ActivityID and then push the form. Adding or
 * deleting an entry writes to the database and then refreshes the log list.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;
using System.Drawing;
using System.Windows.Forms;

namespace ObtaNex
{
	/// <summary>
	/// The activity log: pick a category and an activity, set its details, add it to the day's log
	/// </summary>
	public class ActivityLogForm : Form, IStackable
	{
		/// <summary>
		/// Holds the category and activity lists and the activity details popup; its events drive
		/// loading, navigation and adding entries.
		/// </summary>
		private CategoryActivityPicker m_picker;
		private ActivityLogControl m_log;
		private MainMenu mainMenu;
		/// <summary>
		/// Enabled only while a log entry is selected; LoadLog and a completed delete turn it off
		/// again.
		/// </summary>
		private MenuItem menuDelete;

		public ActivityLogForm()
		{
		}

		#region IStackable Members

		/// <summary>
		/// Lays out in fixed pixels: the picker takes the top 60 of the 270-high client area, and
		/// the log takes the remaining 210.
		/// </summary>
		public void InitUI()
		{
			this.Text = "Activity Log";
			this.BackColor = Global.Const.BackColor;

			this.mainMenu = new MainMenu();
			this.menuDelete = new MenuItem();
			this.menuDelete.Text = "Delete Entry";
			// Starts disabled because no log entry can be selected before the log is loaded.
			this.menuDelete.Enabled = false;
			this.menuDelete.Click += new EventHandler(menuDelete_Click);
			this.mainMenu.MenuItems.Add(this.menuDelete);
			this.Menu = this.mainMenu;
			this.ClientSize = new Size(240, 270);

			m_picker = new CategoryActivityPicker();
			m_picker.Bounds = new Rectangle(0, 0, 240, 60);
			this.Controls.Add(m_picker);
			m_log = new ActivityLogControl();
			m_log.Bounds = new Rectangle(0, 60, 240, 210);
			this.Controls.Add(m_log);

			// The handlers are hooked only after both controls exist, because they use m_picker
			// and m_log together.
			m_picker.CategoryValueChanged += new EventHandler(m_picker_CategoryValueChanged);
			m_picker.NewCategoryItem += new EventHandler(m_picker_NewCategoryItem);
			m_picker.EditCategoryItem += new EventHandler(m_picker_EditCategoryItem);
			m_picker.NewActivityItem += new EventHandler(m_picker_NewActivityItem);
			m_picker.EditActivityItem += new EventHandler(m_picker_EditActivityItem);
			m_picker.DeleteActivityItem += new EventHandler(m_picker_DeleteActivityItem);
			m_picker.AddActivityItem += new EventHandler(m_picker_AddActivityItem);
			m_log.DateChanged += new EventHandler(m_log_DateChanged);
			m_log.LogItemSelected += new EventHandler(m_log_LogItemSelected);
		}

		/// <summary>
		/// When the category flag is set, both selections are reset and the activity list is
		/// cleared, since the selected category may have changed or gone. Categories are then
		/// always reloaded. Activities reload only when the activity flag is set, so a change to a
		/// category alone leaves the activity list empty until a category is chosen.
		/// </summary>
		public void UpdateData()
		{
			if (Global.CategoryDetailDataChanged)
			{
				m_picker.ResetCategoryItem();
				m_picker.ResetActivityItem();
				m_picker.m_ActivityPicker.ClearList();
			}
			LoadCategories();
			if (Global.ActivityDetailDataChanged)
			{
				m_picker.ResetActivityItem();
				LoadActivities();
			}
			// Both flags are cleared only after both checks, so one refresh uses each change.
			Global.CategoryDetailDataChanged = false;
			Global.ActivityDetailDataChanged = false;
			m_log.LogDate = Global.TodayDate.Date;
		}

		public Form This()
		{
			return this;
		}

		#endregion

		/// <summary>
		/// Cancelling the close keeps this form object alive in FormStack's cache for reuse; Pop(1)
		/// then shows the form below and calls its UpdateData.
		/// </summary>
		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			e.Cancel = true;
			Hide();
			App.Stack.Pop(1);
		}

		#region Loading

		/// <summary>
		/// The reader is closed once every row is read, so no open reader is left behind.
		/// </summary>
		private void LoadCategories()
		{
			m_picker.m_categoryPicker.ClearList();
			SqlCeDataReader rdr = Global.Data.GetCategories();
			while (rdr.Read())
				m_picker.m_categoryPicker.AddItem(new CategoryPickerItem(rdr["ACatID"].ToString(), rdr["CatDesc"].ToString(), rdr["CategoryName"].ToString(), 0, 0));
			rdr.Close();
		}

		private void LoadActivities()
		{
			m_picker.m_ActivityPicker.ClearList();
			// Activities are read for the picker's current category, so a category must be
			// selected when this runs.
			SqlCeDataReader rdr = Global.Data.GetActivities(m_picker.SelectedCategoryItem.CategoryID);
			while (rdr.Read())
				m_picker.m_ActivityPicker.AddItem(new ActivityPickerItem(rdr["ActivityID"].ToString(), rdr["ActivityDesc"].ToString(), rdr["ActivityName"].ToString(),
					Convert.ToDouble(rdr["BFactor"]), Convert.ToDouble(rdr["AType"]), Convert.ToDouble(rdr["AIcon"]),
					Convert.ToDouble(rdr["VarA"]), Convert.ToDouble(rdr["VarB"]), Convert.ToDouble(rdr["VarC"])));
			rdr.Close();
			m_picker.Invalidate();
		}

		/// <summary>
		/// Rebuilds the list for m_log.LogDate from a DataSet; the rebuild clears any selection, so
		/// Delete is turned off.
		/// </summary>
		private void LoadLog()
		{
			m_log.ClearList();
			foreach (DataRow row in Global.Data.GetActivityLog(m_log.LogDate).Tables[0].Rows)
				m_log.AddItem(new ActivityLogItem(row["ALogID"].ToString(), row["ActivityID"].ToString(), Convert.ToDouble(row["Intensity"]),
					row["ActivityName"].ToString(), Convert.ToDouble(row["AType"]), row["Memo"].ToString(), Convert.ToDouble(row["Duration"]),
					Convert.ToDouble(row["HeartRate"]), Convert.ToDouble(row["Calories"]), Convert.ToDateTime(row["LogDate"]),
					Convert.ToDouble(row["VarA"]), Convert.ToDouble(row["VarB"]), Convert.ToDouble(row["VarC"])));
			menuDelete.Enabled = false;
			m_log.Invalidate();
		}

		#endregion

		#region Picker events

		/// <summary>
		/// Records the chosen category globally before reloading that category's activities.
		/// </summary>
		private void m_picker_CategoryValueChanged(object sender, EventArgs e)
		{
			Global.CategoryID = m_picker.SelectedCategoryItem.CategoryID;
			LoadActivities();
		}

		private void m_picker_NewCategoryItem(object sender, EventArgs e)
		{
			// The new-item handlers pass "0" as the id, where the edit handlers pass the id of the
			// selected item.
			Global.CategoryID = "0";
			App.Stack.Push(Global.GetType("CategoryDetailForm"));
		}

		private void m_picker_EditCategoryItem(object sender, EventArgs e)
		{
			Global.CategoryID = m_picker.SelectedCategoryItem.CategoryID;
			App.Stack.Push(Global.GetType("CategoryDetailForm"));
		}

		private void m_picker_NewActivityItem(object sender, EventArgs e)
		{
			Global.ActivityID = "0";
			// The current category is passed along with the "0" activity id.
			Global.CategoryID = m_picker.SelectedCategoryItem.CategoryID;
			App.Stack.Push(Global.GetType("ActivityDetailForm"));
		}

		private void m_picker_EditActivityItem(object sender, EventArgs e)
		{
			Global.ActivityID = m_picker.m_ActivityPicker.SelectedItem.ActivityID;
			Global.CategoryID = m_picker.SelectedCategoryItem.CategoryID;
			App.Stack.Push(Global.GetType("ActivityDetailForm"));
		}

		/// <summary>
		/// The confirmation defaults to No (Button2). Only after Yes is the activity deleted, its
		/// selection reset and the list reloaded.
		/// </summary>
		private void m_picker_DeleteActivityItem(object sender, EventArgs e)
		{
			ActivityPickerItem activity = m_picker.m_ActivityPicker.SelectedItem;
			if (MessageBox.Show("Delete the activity '" + activity.ActivityName + "'?", "Delete Activity", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
			{
				Global.Data.DeleteActivity(activity.ActivityID);
				m_picker.ResetActivityItem();
				LoadActivities();
			}
		}

		/// <summary>
		/// Hours come from the item chosen in the duration up-down, and calories from
		/// Health.calcCalsForMet with the activity's BFactor and those hours. The memo is empty,
		/// and the created and modified times are both DateTime.Now. After the insert, the whole
		/// day's log is reloaded.
		/// </summary>
		private void m_picker_AddActivityItem(object sender, EventArgs e)
		{
			ActivityPickerItem activity = m_picker.SelectedActivityItem;
			ActivityDetailsPopup details = m_picker.m_ActivityDetailPopup;
			double hours = ((DurationPercent)details.m_durationUpDown.Items[details.m_durationUpDown.SelectedIndex]).Value;
			// a lifestyle activity keeps its details in its item (the picker copies them from the popup); the popup holds the sets or laps of the others
			bool lifestyle = activity.AType == 3;
			Global.Data.AddActivityLogEntry(Global.GetID(), m_log.LogDate, activity.ActivityID, hours, details.HeartRate,
				Health.calcCalsForMet(activity.BFactor, hours), activity.BFactor, lifestyle ? activity.VarA : details.VarA,
				lifestyle ? activity.VarB : details.VarB, lifestyle ? activity.VarC : details.VarC,
				activity.AType, activity.AIcon, "", Global.ActiveUser.ID, DateTime.Now, DateTime.Now);
			LoadLog();
		}

		#endregion

		#region Log events

		private void m_log_DateChanged(object sender, EventArgs e)
		{
			LoadLog();
		}

		/// <summary>
		/// A SelectedItem of -1 means no entry is selected.
		/// </summary>
		private void m_log_LogItemSelected(object sender, EventArgs e)
		{
			menuDelete.Enabled = m_log.SelectedItem != -1;
		}

		/// <summary>
		/// The row is deleted from the database first and then removed from the list in place,
		/// without reloading the log; the selection is gone afterwards, so the menu is disabled.
		/// </summary>
		private void menuDelete_Click(object sender, EventArgs e)
		{
			if (m_log.SelectedItem != -1)
			{
				Global.Data.DelActivityLogEntry(m_log.SelectedItemLogID);
				m_log.DeleteLogItem(m_log.SelectedItem);
				menuDelete.Enabled = false;
			}
		}

		#endregion
	}
}
