/*
 * Holds one Users row as a Hashtable of column name to value, with typed properties that convert
 * each value as it is read. Clear fills the defaults, and LoadUser overwrites them with the stored
 * row's non-null columns. AddUser and UpdateUser build parameterised SQL from m_columns in order,
 * with UserID as the last parameter. Weight conversions depend on the Metric setting read at the
 * moment of each call.
 */
using System;
using System.Collections;
using System.Data;

namespace ObtaNex
{
	/// <summary>
	/// A user of the program and the goals set for them, kept in the Users table
	/// </summary>
	public class User
	{
		/// <summary>
		/// Pounds-to-kilograms factor, used to multiply one way and divide the other way.
		/// </summary>
		private const double m_kgPerLb = 0.45359237;

		/// <summary>
		/// An empty ID means the user is not stored. LoadUser sets it only after a row is found,
		/// and AddUser sets it after inserting.
		/// </summary>
		private string m_id = String.Empty;

		/// <summary>Column values by column name</summary>
		private Hashtable m_values = new Hashtable();

		/// <summary>Columns of the Users table beside UserID</summary>
		private static readonly string[] m_columns = 
		{
			"FullName", "LoginName", "Gender", "Age", "Weight", "GoalWeight", "GoalDate", "HeightMajor", "HeightMinor", "BodyFat",
			"RestingHeartRate", "ActiveHeartRate", "BMR", "UnitType", "UnitMin", "UnitMax", "ReserveType", "ReserveMin", "ReserveMax",
			"TargetCarb", "TargetFat", "TargetPro", "CounterAName", "CounterBName", "CounterCName", "CounterDName",
			"CounterAIcon", "CounterBIcon", "CounterCIcon", "CounterDIcon"
		};

		public User()
		{
			Clear();
		}

		/// <summary>Sets the values of a new user</summary>
		public void Clear()
		{
			m_id = String.Empty;
			// Defaults pair by index with m_columns, 30 entries each. A shorter array would throw
			// in the loop below. GoalDate is recomputed on every Clear as 90 days from today.
			object[] defaults = 
			{
				"", "", "Male", 30, 180.0, 160.0, DateTime.Today.AddDays(90), 5, 10, 20.0,
				70, 150, 0.0, "unit", 0.0, 35.0, "unit", 0.0, 35.0,
				30.0, 40.0, 30.0, "Water", "Vegetable", "Fruit", "Supplements",
				"Water", "Vegetable", "Fruit", "Supplements"
			};
			for (int i = 0; i < m_columns.Length; i++)
				m_values[m_columns[i]] = defaults[i];
		}

		/// <summary>
		/// Convert copes with whatever type the database or a setter left in the table, for example
		/// a 64-bit integer read back for an int column. A missing key (null) gives an empty string
		/// here.
		/// </summary>
		private string Text(string column) { return Convert.ToString(m_values[column]); }
		private double Number(string column) { return Convert.ToDouble(m_values[column]); }
		private int Whole(string column) { return Convert.ToInt32(m_values[column]); }

		public string ID { get { return m_id; } set { m_id = value; } }
		public string FullName { get { return Text("FullName"); } set { m_values["FullName"] = value; } }
		public string LoginName { get { return Text("LoginName"); } set { m_values["LoginName"] = value; } }
		/// <summary>"Male" or "Female"</summary>
		public string Gender { get { return Text("Gender"); } set { m_values["Gender"] = value; } }
		/// <summary>
		/// Stored under the column name "Age".
		/// </summary>
		public int AGE { get { return Whole("Age"); } set { m_values["Age"] = value; } }
		/// <summary>Weight in the unit of the Metric setting</summary>
		public double Weight { get { return Number("Weight"); } set { m_values["Weight"] = value; } }
		public double GoalWeight { get { return Number("GoalWeight"); } set { m_values["GoalWeight"] = value; } }
		public DateTime GoalDate { get { return Convert.ToDateTime(m_values["GoalDate"]); } set { m_values["GoalDate"] = value; } }
		/// <summary>Feet</summary>
		public int HeightMajor { get { return Whole("HeightMajor"); } set { m_values["HeightMajor"] = value; } }
		/// <summary>Inches</summary>
		public int HeightMinor { get { return Whole("HeightMinor"); } set { m_values["HeightMinor"] = value; } }
		public double BodyFat { get { return Number("BodyFat"); } set { m_values["BodyFat"] = value; } }
		public int RestingHeartRate { get { return Whole("RestingHeartRate"); } set { m_values["RestingHeartRate"] = value; } }
		public int ActiveHeartRate { get { return Whole("ActiveHeartRate"); } set { m_values["ActiveHeartRate"] = value; } }
		/// <summary>Basal metabolic rate; 0 means computed by Health</summary>
		public double BMR { get { return Number("BMR"); } set { m_values["BMR"] = value; } }
		public string UnitType { get { return Text("UnitType"); } set { m_values["UnitType"] = value; } }
		public double UnitMin { get { return Number("UnitMin"); } set { m_values["UnitMin"] = value; } }
		public double UnitMax { get { return Number("UnitMax"); } set { m_values["UnitMax"] = value; } }
		public string ReserveType { get { return Text("ReserveType"); } set { m_values["ReserveType"] = value; } }
		public double ReserveMin { get { return Number("ReserveMin"); } set { m_values["ReserveMin"] = value; } }
		public double ReserveMax { get { return Number("ReserveMax"); } set { m_values["ReserveMax"] = value; } }
		public double TargetCarb { get { return Number("TargetCarb"); } set { m_values["TargetCarb"] = value; } }
		public double TargetFat { get { return Number("TargetFat"); } set { m_values["TargetFat"] = value; } }
		public double TargetPro { get { return Number("TargetPro"); } set { m_values["TargetPro"] = value; } }
		public string CounterAName { get { return Text("CounterAName"); } set { m_values["CounterAName"] = value; } }
		public string CounterBName { get { return Text("CounterBName"); } set { m_values["CounterBName"] = value; } }
		public string CounterCName { get { return Text("CounterCName"); } set { m_values["CounterCName"] = value; } }
		public string CounterDName { get { return Text("CounterDName"); } set { m_values["CounterDName"] = value; } }
		public string CounterAIcon { get { return Text("CounterAIcon"); } set { m_values["CounterAIcon"] = value; } }
		public string CounterBIcon { get { return Text("CounterBIcon"); } set { m_values["CounterBIcon"] = value; } }
		public string CounterCIcon { get { return Text("CounterCIcon"); } set { m_values["CounterCIcon"] = value; } }
		public string CounterDIcon { get { return Text("CounterDIcon"); } set { m_values["CounterDIcon"] = value; } }

		/// <summary>
		/// The defaults of 5 ft 10 in give 70 inches, which is 177.8 cm.
		/// </summary>
		public double HeightInIN { get { return HeightMajor * 12 + HeightMinor; } }
		public double HeightInCM { get { return HeightInIN * 2.54; } }
		/// <summary>
		/// With Metric on, Weight is in kilograms, so 80 / 0.45359237 ≈ 176.37 lb. With it off,
		/// Weight is already pounds, and 180 × 0.45359237 ≈ 81.65 kg.
		/// </summary>
		public double WeightInLbs { get { return Global.Settings.GetBool("Metric") ? Weight / m_kgPerLb : Weight; } }
		public double WeightInKg { get { return Global.Settings.GetBool("Metric") ? Weight : Weight * m_kgPerLb; } }
		public double GoalWeightInLbs { get { return Global.Settings.GetBool("Metric") ? GoalWeight / m_kgPerLb : GoalWeight; } }
		public double GoalWeightInKg { get { return Global.Settings.GetBool("Metric") ? GoalWeight : GoalWeight * m_kgPerLb; } }

		/// <summary>Loads the user of the given id; ID stays empty when there is none</summary>
		public void LoadUser(string id)
		{
			// Clearing first means a missing id, missing storage or absent row leaves the defaults
			// and an empty ID.
			Clear();
			if (id == null || id == String.Empty || !LocalStorage.Exists)
				return;
			DataTable dt = Global.Data.Local.Query("Users", "SELECT * FROM Users WHERE UserID=@p0", id);
			if (dt.Rows.Count == 0)
				return;
			// Columns that are NULL in the row keep their defaults instead of holding DBNull,
			// which the typed getters could not convert.
			foreach (string column in m_columns)
				if (dt.Rows[0][column] != DBNull.Value)
					m_values[column] = dt.Rows[0][column];
			// ID is set last, only once a row has been found and copied.
			m_id = id;
		}

		private object[] Values(string id)
		{
			object[] values = new object[m_columns.Length + 1];
			for (int i = 0; i < m_columns.Length; i++)
				values[i] = m_values[m_columns[i]];
			values[m_columns.Length] = id;
			return values;
		}

		/// <summary>Stores this user under a new ID</summary>
		public void AddUser()
		{
			// Builds marks @p0 to @p30 in the same order as Values, with UserID placed last in the
			// column list to line up with @p30.
			string[] marks = new string[m_columns.Length + 1];
			for (int i = 0; i < marks.Length; i++)
				marks[i] = "@p" + i;
			// m_id is assigned only after ExecuteWith returns, so if the insert throws, ID keeps
			// its previous value.
			string id = Global.GetID();
			Global.Data.Local.ExecuteWith("INSERT INTO Users (" + String.Join(",", m_columns) + ",UserID) VALUES (" + String.Join(",", marks) + ")", Values(id));
			m_id = id;
		}

		public void UpdateUser()
		{
			// Each column i becomes "column=@pi". The WHERE clause uses @p30, which Values fills
			// with the current ID.
			string[] sets = new string[m_columns.Length];
			for (int i = 0; i < sets.Length; i++)
				sets[i] = m_columns[i] + "=@p" + i;
			Global.Data.Local.ExecuteWith("UPDATE Users SET " + String.Join(",", sets) + " WHERE UserID=@p" + m_columns.Length, Values(m_id));
		}
	}
}
