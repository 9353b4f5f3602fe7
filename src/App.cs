using System;
using System.Windows.Forms;

namespace ObtaNex
{
	/// <summary>
	/// Start of the program: registration and trial, the database, the first form and the message loop
	/// </summary>
	public class App
	{
		private App() {}

		private static FormStack m_stack = new FormStack();

		/// <summary>The program's forms</summary>
		public static FormStack Stack { get { return m_stack; } }

		[STAThread]
		public static void Main()
		{
			if (!CheckRegistration())
				Global.Expired();

			if (!LocalStorage.Exists)
				CreateDatabase();

			Start();
			Application.Run();
		}

		/// <summary>Shows the setup wizard until the program is configured, then the main screen</summary>
		public static void Start()
		{
			if (Global.Settings.GetString("Configured") != "true")
				Stack.Push(Global.GetType("SetupForm"));
			else
				Stack.Push(Global.GetType("MainForm"));
		}

		/// <summary>
		/// Applies a valid registration code, else counts the trial down by the days since its last stamp
		/// </summary>
		/// <returns>false when the trial has run out and the features are locked</returns>
		public static bool CheckRegistration()
		{
			string rc = Global.getRC();
			if (Global.RCisValid(rc))
			{
				Global.parseRC(rc);
				return true;
			}

			int ct = int.Parse(Global.getCT());
			if (Global.getTS() == "1/1/1")
				Global.setCT(ct);
			else
				Global.setCT(ct - (DateTime.Today - DateTime.Parse(Global.getTS()).Date).Days);

			if (Global.getCT() == "0")
			{
				Global.regFlags = "0000";
				return false;
			}
			return true;
		}

		/// <summary>Creates the local database and its tables</summary>
		public static void CreateDatabase()
		{
			LocalStorage local = Global.Data.Local;
			local.CreateDatabase();
			foreach (bool update in new bool[] {false, true})
			{
				local.CreateFoodDefTable(update);
				local.CreateFoodGrpTable(update);
				local.CreateFoodLogTable(update);
				local.CreateActivityDefTable(update);
				local.CreateActivityCatDefTable(update);
				local.CreateActivityLogTable(update);
			}
			local.CreateUserLogTable();
			local.CreateLookupTables();
		}
	}
}
