/*
 * Shows a menu and food picker above one day's food log and ties their events to database calls
 * through Global.Data. FormStack calls InitUI once, when it first creates the form, and UpdateData
 * each time the form returns to the top. UpdateData uses the Global menu and food detail-changed
 * flags to decide what to reset. The handlers that open detail forms first set Global.MenuID or
 * Global.FoodID and then push the form. The food list is filled from either a menu's foods or a
 * text search through the same loader. The picker's openSip and closeSip events switch the
 * device's input panel on and off.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;

namespace ObtaNex
{
	/// <summary>
	/// The food log: pick a menu, a food, a portion and a meal, add it to the day's log
	/// </summary>
	public class FoodLogForm : Form, IStackable
	{
		private MenuFoodPicker m_picker;
		private FoodLogControl m_log;
		private MainMenu mainMenu;
		private MenuItem menuDelete;
		/// <summary>
		/// The Windows CE soft input panel, switched on and off only by the picker's openSip and
		/// closeSip events.
		/// </summary>
		private InputPanel inputPanel1;

		public FoodLogForm()
		{
		}

		#region IStackable Members

		/// <summary>
		/// Lays out in fixed pixels: the picker takes the top 60 of the 270-high client area, and
		/// the log takes the remaining 210.
		/// </summary>
		public void InitUI()
		{
			this.Text = "Food Log";
			this.BackColor = Global.Const.FoodBackColor;
			this.inputPanel1 = new InputPanel();

			this.mainMenu = new MainMenu();
			this.menuDelete = new MenuItem();
			this.menuDelete.Text = "Delete Entry";
			this.menuDelete.Enabled = false;
			this.menuDelete.Click += new EventHandler(menuDelete_Click);
			this.mainMenu.MenuItems.Add(this.menuDelete);
			this.Menu = this.mainMenu;
			this.ClientSize = new Size(240, 270);

			m_picker = new MenuFoodPicker();
			m_picker.Bounds = new Rectangle(0, 0, 240, 60);
			this.Controls.Add(m_picker);
			m_log = new FoodLogControl();
			m_log.Bounds = new Rectangle(0, 60, 240, 210);
			this.Controls.Add(m_log);

			m_picker.MenuValueChanged += new EventHandler(m_picker_MenuValueChanged);
			m_picker.NewMenuItem += new EventHandler(m_picker_NewMenuItem);
			m_picker.EditMenuItem += new EventHandler(m_picker_EditMenuItem);
			m_picker.NewFoodItem += new EventHandler(m_picker_NewFoodItem);
			m_picker.EditFoodItem += new EventHandler(m_picker_EditFoodItem);
			m_picker.DeleteFoodItem += new EventHandler(m_picker_DeleteFoodItem);
			m_picker.AddFoodItem += new EventHandler(m_picker_AddFoodItem);
			m_picker.GoSearch += new EventHandler(m_picker_GoSearch);
			m_picker.openSip += new EventHandler(m_picker_openSip);
			m_picker.closeSip += new EventHandler(m_picker_closeSip);
			m_log.DateChanged += new EventHandler(m_log_DateChanged);
			m_log.LogItemSelected += new EventHandler(m_log_LogItemSelected);
		}

		public void UpdateData()
		{
			// When the menu flag is set, the menu selection is reset and the food list cleared,
			// since the selected menu may have changed. Menus are always reloaded. Foods are
			// reloaded for the selected menu only when the food flag is set.
			if (Global.MenuDetailDataChanged)
			{
				m_picker.ResetMenuItem();
				m_picker.m_foodPicker.ClearList();
			}
			LoadMenus();
			if (Global.FoodDetailDataChanged)
			{
				m_picker.ResetFoodItem();
				LoadFood(Global.Data.GetFood(m_picker.SelectedMenuItem.MenuID));
			}
			// Both flags are cleared after both checks, so each change is handled once.
			Global.MenuDetailDataChanged = false;
			Global.FoodDetailDataChanged = false;
			m_log.LogDate = Global.TodayDate.Date;
		}

		public Form This()
		{
			return this;
		}

		#endregion

		/// <summary>
		/// Cancelling keeps the form object cached in FormStack for reuse; Pop(1) shows and
		/// refreshes the form below.
		/// </summary>
		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			e.Cancel = true;
			Hide();
			App.Stack.Pop(1);
		}

		#region Loading

		private void LoadMenus()
		{
			m_picker.m_menuPicker.ClearList();
			SqlCeDataReader rdr = Global.Data.GetMenus();
			while (rdr.Read())
				m_picker.m_menuPicker.AddItem(new MenuPickerItem(rdr["FdGrpID"].ToString(), rdr["FdGrpDesc"].ToString(), rdr["FdGrpName"].ToString(), 0, 0));
			rdr.Close();
		}

		/// <summary>
		/// Takes the reader from the caller, so a menu's foods (GetFood) and a search (FindFood)
		/// fill the list the same way; the reader is closed here once every row is read.
		/// </summary>
		private void LoadFood(SqlCeDataReader rdr)
		{
			m_picker.m_foodPicker.ClearList();
			while (rdr.Read())
				m_picker.m_foodPicker.AddItem(new FoodPickerItem(rdr["FoodID"].ToString(), rdr["FdDesc"].ToString(), rdr["FdName"].ToString(),
					Convert.ToDouble(rdr["Fat"]), Convert.ToDouble(rdr["Fib"]), Convert.ToDouble(rdr["Cal"]), Convert.ToDouble(rdr["Carb"]),
					Convert.ToDouble(rdr["Protein"]), Convert.ToDouble(rdr["Sodium"]), rdr["GmWtDesc"].ToString(), Convert.ToDouble(rdr["GmWt"]),
					Convert.ToDouble(rdr["FdUnits"])));
			rdr.Close();
			m_picker.Invalidate();
		}

		private void LoadLog()
		{
			m_log.ClearList();
			// Picks which units column of the log rows to read from the active user's unit type.
			string units = DataOffline.FoodColumn(Global.ActiveUser.UnitType);
			foreach (DataRow row in Global.Data.GetFoodLog(m_log.LogDate).Tables[0].Rows)
				m_log.AddItem(new FoodLogItem(row["FLogID"].ToString(), Convert.ToInt32(row["MealID"]), row["FoodID"].ToString(), row["FdName"].ToString(),
					row["GmWt"] + " " + row["GmWtDesc"], Convert.ToDouble(row["Qty"]), Convert.ToDouble(row[units]),
					Convert.ToDouble(row["ReserveUnits"]), Convert.ToDateTime(row["LogDate"])));
			menuDelete.Enabled = false;
			m_log.Invalidate();
		}

		#endregion

		#region Picker events

		/// <summary>
		/// Records the chosen menu globally and lists its foods.
		/// </summary>
		private void m_picker_MenuValueChanged(object sender, EventArgs e)
		{
			Global.MenuID = m_picker.SelectedMenuItem.MenuID;
			LoadFood(Global.Data.GetFood(Global.MenuID));
		}

		private void m_picker_NewMenuItem(object sender, EventArgs e)
		{
			// The new-item handlers pass "0" as the id, where the edit handlers pass the id of the
			// selected item.
			Global.MenuID = "0";
			App.Stack.Push(Global.GetType("MenuDetailForm"));
		}

		private void m_picker_EditMenuItem(object sender, EventArgs e)
		{
			Global.MenuID = m_picker.SelectedMenuItem.MenuID;
			App.Stack.Push(Global.GetType("MenuDetailForm"));
		}

		private void m_picker_NewFoodItem(object sender, EventArgs e)
		{
			Global.FoodID = "0";
			Global.MenuID = m_picker.SelectedMenuItem.MenuID;
			App.Stack.Push(Global.GetType("FoodDetailForm"));
		}

		private void m_picker_EditFoodItem(object sender, EventArgs e)
		{
			Global.FoodID = m_picker.m_foodPicker.SelectedItem.FoodID;
			Global.MenuID = m_picker.SelectedMenuItem.MenuID;
			App.Stack.Push(Global.GetType("FoodDetailForm"));
		}

		/// <summary>
		/// The confirmation defaults to No (Button2). Only after Yes is the food deleted, its
		/// selection reset and the foods of the selected menu reloaded.
		/// </summary>
		private void m_picker_DeleteFoodItem(object sender, EventArgs e)
		{
			FoodPickerItem food = m_picker.m_foodPicker.SelectedItem;
			if (MessageBox.Show("Delete the food '" + food.FoodName + "'?", "Delete Food", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
			{
				Global.Data.DeleteFood(food.FoodID);
				m_picker.ResetFoodItem();
				LoadFood(Global.Data.GetFood(m_picker.SelectedMenuItem.MenuID));
			}
		}

		/// <summary>
		/// The portion is the Value of the item chosen in the quantity box; the entry also takes
		/// the selected meal and food. The memo is empty, and the created and modified times are
		/// both DateTime.Now. The whole day's log is then reloaded.
		/// </summary>
		private void m_picker_AddFoodItem(object sender, EventArgs e)
		{
			double portion = ((PortionPercent)m_picker.m_qtyBox.Items[m_picker.m_qtyBox.SelectedIndex]).Value;
			Global.Data.AddLogEntry(Global.GetID(), m_log.LogDate, m_picker.SelectedMeal.MealValue, m_picker.SelectedFoodItem.FoodID, portion, 0,
				"", Global.ActiveUser.ID, DateTime.Now, DateTime.Now);
			LoadLog();
		}

		/// <summary>
		/// Replaces the food list with the matches for the search box text.
		/// </summary>
		private void m_picker_GoSearch(object sender, EventArgs e)
		{
			LoadFood(Global.Data.FindFood(m_picker.m_txtFind.Text));
		}

		private void m_picker_openSip(object sender, EventArgs e)
		{
			this.inputPanel1.Enabled = true;
		}

		private void m_picker_closeSip(object sender, EventArgs e)
		{
			this.inputPanel1.Enabled = false;
		}

		#endregion

		#region Log events

		private void m_log_DateChanged(object sender, EventArgs e)
		{
			LoadLog();
		}

		private void m_log_LogItemSelected(object sender, EventArgs e)
		{
			menuDelete.Enabled = m_log.SelectedItem != -1;
		}

		/// <summary>
		/// The row is deleted from the database first and then removed from the list in place,
		/// without reloading; the menu is disabled because no selection remains.
		/// </summary>
		private void menuDelete_Click(object sender, EventArgs e)
		{
			if (m_log.SelectedItem != -1)
			{
				Global.Data.DelLogEntry(m_log.SelectedItemLogID);
				m_log.DeleteLogItem(m_log.SelectedItem);
				menuDelete.Enabled = false;
			}
		}

		#endregion
	}
}
