using System;
using System.Data;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using ObtaNex;
using Xunit;

namespace ObtaNex.Tests
{
	public class FoodLogTests : Database
	{
		private FoodLogForm m_form;
		private MenuFoodPicker m_picker;
		private FoodLogControl m_log;
		private string m_menu;

		public FoodLogTests()
		{
			m_menu = Global.Data.AddMenu("Fruit", "Fresh");
			Global.Data.AddFood("F1", m_menu, "Apple", "Red", 2, 0, 4, 95, 25, 1, 2, 1, "each");
			Global.TodayDate = DateTime.Today;
			Global.MenuDetailDataChanged = true;
			Global.FoodDetailDataChanged = true;
			App.Stack.Push(typeof(FoodLogForm));
			m_form = (FoodLogForm)App.Stack.Top;
			m_picker = Dialogs.Field<MenuFoodPicker>(m_form, "m_picker");
			m_log = Dialogs.Field<FoodLogControl>(m_form, "m_log");
			m_picker.ResetControl();
			m_picker.ResetFoodItem();
		}

		private void PickMenuAndFood()
		{
			Dialogs.Tap(m_picker, 20, 8);
			Dialogs.Tap(m_picker, 20, 25);
			Dialogs.Tap(m_picker.m_menuPicker, 20, 8);
			Dialogs.Tap(m_picker, 60, 8);
			Dialogs.Tap(m_picker, 20, 30);
			Dialogs.Tap(m_picker.m_foodPicker, 20, 8);
		}

		private void PickMealAndAdd()
		{
			Dialogs.Tap(m_picker, 110, 8);
			Dialogs.Tap(m_picker, 20, 50);
			Dialogs.Tap(m_picker.m_mealPicker, 20, 8);
			Dialogs.Tap(m_picker, 170, 40);
		}

		[Fact]
		public void AddedFoodShowsInTheDaysLogAndUsesItsUnits()
		{
			PickMenuAndFood();
			Assert.Equal("Apple", m_picker.SelectedFoodItem.FoodName);
			PickMealAndAdd();

			Assert.Equal(1, m_log.ListCount);
			Assert.Equal(2.0, m_log.GetTotalUnits());
			DataRow row = Global.Data.GetFoodLog(DateTime.Today).Tables[0].Rows[0];
			Assert.Equal(1, Convert.ToInt32(row["MealID"]));
			Assert.Equal(2.0, Global.Data.GetUsedUnits(DateTime.Today, DateTime.Today));
		}

		[Fact]
		public void EntriesOfAnotherDateAreNotInTheDaysLog()
		{
			PickMenuAndFood();
			PickMealAndAdd();
			Dialogs.Tap(m_picker, 170, 40);
			Assert.Equal(2, m_log.ListCount);
			m_log.LogDate = DateTime.Today.AddDays(-1);
			Assert.Equal(0, m_log.ListCount);
			m_log.Refresh();
		}

		[Fact]
		public void SelectedEntryIsDeletedFromTheMenu()
		{
			PickMenuAndFood();
			PickMealAndAdd();
			Dialogs.Tap(m_log, 20, 30);
			Dialogs.ClickMenu(m_form, "Delete Entry");
			Assert.Equal(0, m_log.ListCount);
			Assert.Empty(Global.Data.GetFoodLog(DateTime.Today).Tables[0].Rows);
		}

		[Fact]
		public void AddIsRefusedWithoutFoodOrMeal()
		{
			Dialogs.Answer(delegate { Dialogs.Tap(m_picker, 110, 8); Dialogs.Tap(m_picker, 170, 40); }, "OK");
			PickMenuAndFood();
			Dialogs.Answer(delegate { Dialogs.Tap(m_picker, 110, 8); Dialogs.Tap(m_picker, 170, 40); }, "OK");
			Assert.Equal(0, m_log.ListCount);
		}

		[Fact]
		public void TapOnAMealSeparatorChoosesNoMeal()
		{
			Dialogs.Tap(m_picker, 20, 25);
			Dialogs.Tap(m_picker.m_menuPicker, 20, 8);
			Dialogs.Tap(m_picker, 60, 8);
			Dialogs.Tap(m_picker, 20, 30);
			Dialogs.Tap(m_picker.m_foodPicker, 20, 8);
			Dialogs.Tap(m_picker, 110, 8);
			Dialogs.Tap(m_picker, 20, 50);
			int itemHeight = Dialogs.Field<int>(m_picker.m_mealPicker, "m_itemHeight");
			Dialogs.Tap(m_picker.m_mealPicker, 20, itemHeight);
			Assert.Equal("Meal?", m_picker.SelectedMeal.MealName);
		}

		[Fact]
		public void SearchFillsTheFoodPicker()
		{
			Dialogs.Tap(m_picker, 150, 8);
			m_picker.m_txtFind.Text = "ppl";
			Dialogs.Tap(m_picker, 140, 30);
			Assert.Equal(1, m_picker.m_foodPicker.Count);
		}

		[Fact]
		public void NewMenuIsAddedAndShowsInThePicker()
		{
			Dialogs.Answer(delegate { Dialogs.Tap(m_picker, 150, 25); }, "Yes");
			Form detail = App.Stack.Top.This();
			Assert.Equal("MenuDetailForm", detail.GetType().Name);
			Assert.False(Dialogs.Field<MenuItem>(detail, "menuItem1").Enabled); // no Purge of a menu not yet added
			Dialogs.Field<TextBox>(detail, "textMenuName").Text = "Veggies";
			TextBox description = Dialogs.Field<TextBox>(detail, "textDescription");
			description.Text = "";
			Dialogs.Answer(detail.Close, "OK");
			Assert.Same(detail, App.Stack.Top.This());
			description.Text = "Greens";
			detail.Close();

			Assert.Same(m_form, App.Stack.Top);
			Dialogs.Tap(m_picker, 20, 25);
			m_picker.m_menuPicker.Refresh();
			Assert.Equal(2, Dialogs.Field<System.Collections.ArrayList>(m_picker.m_menuPicker, "m_list").Count);
		}

		[Fact]
		public void MenuAddedBeforeExitIsStoredOnce()
		{
			// ExitApp ends the forms of its thread: the exit runs on a thread of its own, with a stack of its own
			FieldInfo stack = typeof(App).GetField("m_stack", BindingFlags.NonPublic | BindingFlags.Static);
			object shared = stack.GetValue(null);
			Exception error = null;
			Thread exit = new Thread(delegate()
			{
				try
				{
					stack.SetValue(null, new FormStack());
					App.Stack.Push(typeof(FoodLogForm));
					MenuFoodPicker picker = Dialogs.Field<MenuFoodPicker>(App.Stack.Top, "m_picker");
					Dialogs.Answer(delegate { Dialogs.Tap(picker, 150, 25); }, "Yes");
					Form detail = App.Stack.Top.This();
					Dialogs.Field<TextBox>(detail, "textMenuName").Text = "Breakfast";
					Dialogs.ClickMenu(detail, "Add");
					App.Stack.ExitApp();
				}
				catch (Exception e) { error = e; }
			});
			exit.SetApartmentState(ApartmentState.STA);
			exit.Start();
			exit.Join();
			stack.SetValue(null, shared);
			Application.DoEvents(); // takes the quit message that ExitApp posted to the first thread
			Assert.Null(error);
			Assert.Equal(1, Global.Data.Local.Query("FoodGroups", "SELECT * FROM FoodGroups WHERE FdGrpName='Breakfast'").Rows.Count);
		}

		[Fact]
		public void NewFoodIsAddedToTheChosenMenu()
		{
			PickMenuAndFood();
			Dialogs.Answer(delegate { Dialogs.Tap(m_picker, 150, 30); }, "Yes");
			Form detail = App.Stack.Top.This();
			Assert.Equal("FoodDetailForm", detail.GetType().Name);
			Dialogs.Field<TextBox>(detail, "textFoodName").Text = "Pear";
			detail.Close();

			Assert.Same(m_form, App.Stack.Top);
			DataTable foods = Global.Data.Local.Query("FoodDefs", "SELECT * FROM FoodDefs WHERE FdName='Pear'");
			Assert.Equal(m_menu, foods.Rows[0]["FdGrpID"]);
		}
			[Fact]
		public void FoodIsEditedAndDeletedFromTheFoodPicker()
		{
			PickMenuAndFood();
			Dialogs.Tap(m_picker, 20, 30);
			Dialogs.Tap(m_picker.m_foodPicker, 20, 8);
			Dialogs.Tap(m_picker.m_foodPicker, 199, 15);
			Form detail = App.Stack.Top.This();
			Assert.Equal("FoodDetailForm", detail.GetType().Name);
			Dialogs.Field<TextBox>(detail, "textFoodName").Text = "Green Apple";
			detail.Close();
			Assert.Equal("Green Apple", Global.Data.GetFoodDetails("F1")["FdName"]);

			Dialogs.Tap(m_picker, 60, 8);
			Dialogs.Tap(m_picker, 20, 30);
			Dialogs.Tap(m_picker.m_foodPicker, 20, 8);
			Dialogs.Answer(delegate { Dialogs.Tap(m_picker.m_foodPicker, 199, 30); }, "Yes");
			Assert.Equal(0, m_picker.m_foodPicker.Count);
			Assert.Equal(1, Convert.ToInt32(Global.Data.GetFoodDetails("F1")["IsDeleted"]));

			// a new food after an edited one does not take its units
			Global.Settings.SetValue("AutoUnitCalc", "false");
			Dialogs.Tap(m_picker, 60, 8);
			Dialogs.Answer(delegate { Dialogs.Tap(m_picker, 150, 30); }, "Yes");
			Dialogs.Field<TextBox>(App.Stack.Top.This(), "textFoodName").Text = "Kiwi";
			App.Stack.Top.This().Close();
			Assert.Equal(0.0, Global.Data.Local.Query("FoodDefs", "SELECT * FROM FoodDefs WHERE FdName='Kiwi'").Rows[0]["FdUnits"]);
		}

		[Fact]
		public void PickerPopupsPaintAnEmptyListAndKeepTheirBitmap()
		{
			m_picker.m_mealPicker.ClearList();
			Dialogs.PaintKeepsBitmap(m_picker.m_foodPicker, m_picker.m_mealPicker);
		}

		[Fact]
		public void MenuIsDeletedAndAnotherPurged()
		{
			string other = Global.Data.AddMenu("Snacks", "Bites");
			Global.Data.AddFood("F2", other, "Nuts", "", 1, 0, 0, 90, 3, 4, 0, 1, "handful");
			Global.MenuDetailDataChanged = true;
			m_form.UpdateData();
			foreach (string menu in new string[] { "Delete", "Purge" })
			{
				Dialogs.Tap(m_picker, 20, 25);
				Dialogs.Tap(m_picker.m_menuPicker, 20, 8);
				Dialogs.Tap(m_picker, 20, 8);
				Dialogs.Answer(delegate { Dialogs.Tap(m_picker, 190, 25); }, "Yes");
				Form detail = App.Stack.Top.This();
				Assert.Equal("MenuDetailForm", detail.GetType().Name);
				Dialogs.Answer(delegate { Dialogs.ClickMenu(detail, menu); }, "Yes");
				Assert.Same(m_form, App.Stack.Top);
			}
			Assert.Empty(Global.Data.GetMenuList().Rows);
			Assert.Equal(1, Global.Data.Local.Query("FoodGroups", "SELECT * FROM FoodGroups").Rows.Count);
		}
	}
}
