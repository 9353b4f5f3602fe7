using System;
using System.IO;
using ObtaNex;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ObtaNex.Tests
{
	/// <summary>Starts every test class on a new database and settings file beside ObtaNex.exe, with a new active user</summary>
	public abstract class Database
	{
		protected Database()
		{
			Global.Data.Local.Close();
			File.Delete(LocalStorage.FileName);
			File.Delete(Path.Combine(Global.AppPath, "ObtaNex.exe.config"));
			for (int i = 0; i < SettingDefaults.Values.GetLength(0); i++)
				Global.Settings.SetValue(SettingDefaults.Values[i, 0], SettingDefaults.Values[i, 1]);
			App.CreateDatabase();
			Global.ActiveUser.Clear();
			Global.ActiveUser.FullName = "Test User";
			Global.ActiveUser.AddUser();
			Global.Settings.SetValue("LastUserID", Global.ActiveUser.ID);
		}
	}
}
