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
