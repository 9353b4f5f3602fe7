using System;
using System.Data;
using System.Reflection;
using System.Windows.Forms;
using ObtaNex;
using Xunit;

namespace ObtaNex.Tests
{
	public class StartTests : Database
	{
		[Fact]
		public void StartShowsTheSetupWizardUntilConfiguredThenTheMainScreen()
		{
			Global.Settings.SetValue("Configured", "false");
			Dialogs.Answer(App.Start, "OK");
			Assert.IsType<SetupForm>(App.Stack.Top);

			Global.Settings.SetValue("Configured", "true");
			App.Start();
			Assert.IsType<MainForm>(App.Stack.Top);
			Assert.True(App.Stack.Top.This().Visible);
		}

		[Fact]
		public void SetupKeepsTheStoredGoalAndFinishesOnlyWhenItsStepsAreRight()
		{
			Global.ActiveUser.GoalWeight = 150;
			Global.ActiveUser.HeightMajor = 5;
			Global.ActiveUser.HeightMinor = 7;
			Global.ActiveUser.GoalDate = DateTime.Today.AddDays(-3);
			Global.ActiveUser.ReserveType = "carb";
			Global.Settings.SetValue("Configured", "false");
			App.Start();
			SetupForm form = (SetupForm)App.Stack.Top;
			NumericUpDown goal = Dialogs.Field<NumericUpDown>(form, "udnGoalWeight");
			Assert.Equal(150m, goal.Value);
			Assert.Equal(DateTime.Today.AddDays(-3), Global.ActiveUser.GoalDate);

			// a new height in feet gives the ideal weight as the goal, as one in inches does
			Dialogs.Field<NumericUpDown>(form, "udnHeightMajor").Value = 6;
			Assert.Equal((decimal)Math.Round(25 * (79 / 39.4) * (79 / 39.4) * 2.2), goal.Value);

			// percentages under 100 go back to the step that sets them, and the wizard is not configured
			NumericUpDown carb = Dialogs.Field<NumericUpDown>(form, "udnTargetCarb");
			carb.Value = carb.Value - 10;
			Dialogs.Answer(delegate { Dialogs.Click(Dialogs.Field<Button>(form, "button6")); }, "OK");
			Assert.Equal(6, Dialogs.Field<TabControl>(form, "tabSetup").SelectedIndex);
			Dialogs.Answer(delegate { typeof(Form).GetMethod("OnClosing", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { new System.ComponentModel.CancelEventArgs() }); }, "OK");
		}

		[Fact]
		public void TrialCountsDownFromItsStampAndLocksAtZero()
		{
			string ct = Global.getCT(), ts = Global.getTS(), flags = Global.regFlags;
			try
			{
				Global.setCT(15);
				Microsoft.Win32.Registry.LocalMachine.DeleteSubKey(@"Software\Security\TS", false);
				Assert.True(App.CheckRegistration());
				Assert.Equal("15", Global.getCT());
				Assert.Equal(DateTime.Today.ToShortDateString(), Global.getTS());

				ObtaNex.Registry.LocalMachine.CreateSubKey(@"Software\Security\TS").SetValue("TS", DateTime.Today.AddDays(-4).ToShortDateString());
				Assert.True(App.CheckRegistration());
				Assert.Equal("11", Global.getCT());

				ObtaNex.Registry.LocalMachine.CreateSubKey(@"Software\Security\TS").SetValue("TS", DateTime.Today.AddDays(-20).ToShortDateString());
				Assert.False(App.CheckRegistration());
				Assert.Equal("0000", Global.regFlags);
				Assert.False(Global.RegFlagIsActive(1));
			}
			finally
			{
				Global.setCT(int.Parse(ct));
				ObtaNex.Registry.LocalMachine.CreateSubKey(@"Software\Security\TS").SetValue("TS", ts);
				Global.regFlags = flags;
			}
		}
	}
}
