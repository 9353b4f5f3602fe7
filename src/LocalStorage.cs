/*
 * Wraps one SQL Server Compact database file next to the program. The first statement opens a
 * single connection, and later statements reuse it. ExecuteWith and Query run under a lock on this
 * object and set the busy flag while they run. Every statement binds its arguments by position to
 * markers named @p0, @p1 and so on. Each table-creating method can also make a twin table whose
 * name ends in "Update". Store copies rows from any DataTable into a local table, replacing rows
 * that share an id.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;
using System.IO;

namespace ObtaNex
{
	/// <summary>
	/// Local database (ObtaNex.sdf beside the program): creates its tables and runs statements against it
	/// </summary>
	public class LocalStorage
	{
		/// <summary>Open connection, or null before the first call</summary>
		public SqlCeConnection m_con = null;

		/// <summary>
		/// Set only around the statements of ExecuteWith and Query.
		/// </summary>
		private bool m_busy = false;

		public LocalStorage() {}

		/// <summary>True while a statement runs</summary>
		public bool DatabaseBusy { get { return m_busy; } }

		public static string FileName
		{
			get { return Path.Combine(Global.AppPath, "ObtaNex.sdf"); }
		}

		public static bool Exists
		{
			// App.Main creates the database only when this is false, so removing the file gives a
			// new, empty database on the next start.
			get { return File.Exists(FileName); }
		}

		private static string ConnectionString
		{
			get { return "Data Source=" + FileName; }
		}

		#region Statements

		private SqlCeCommand Command(string sql, object[] args)
		{
			if (m_con == null)
				m_con = new SqlCeConnection(ConnectionString);
			if (m_con.State != ConnectionState.Open)
				m_con.Open();
			SqlCeCommand cmd = new SqlCeCommand(sql, m_con);
			for (int i = 0; i < args.Length; i++)
				cmd.Parameters.AddWithValue("@p" + i, args[i]);
			return cmd;
		}

		/// <summary>Runs a statement whose parameters are named @p0, @p1, ...</summary>
		public int ExecuteWith(string sql, params object[] args)
		{
			// The finally block resets the busy flag even when the statement throws. For DELETE
			// and INSERT the result is the number of rows affected.
			lock (this)
			{
				m_busy = true;
				try { using (SqlCeCommand cmd = Command(sql, args)) return cmd.ExecuteNonQuery(); }
				finally { m_busy = false; }
			}
		}

		/// <summary>Rows of a query whose parameters are named @p0, @p1, ...</summary>
		public DataTable Query(string tableName, string sql, params object[] args)
		{
			lock (this)
			{
				m_busy = true;
				try
				{
					// A new DataSet is filled each time, so the returned table belongs to it;
					// Execute(tableName, sql) relies on that when it returns the table's DataSet.
					DataSet ds = new DataSet();
					using (SqlCeCommand cmd = Command(sql, args))
						new SqlCeDataAdapter(cmd).Fill(ds, tableName);
					return ds.Tables[tableName];
				}
				finally { m_busy = false; }
			}
		}

		/// <summary>Reader over a query whose parameters are named @p0, @p1, ...</summary>
		public SqlCeDataReader Reader(string sql, params object[] args)
		{
			// The lock covers only starting the query. The returned reader reads on after the lock
			// is released, and the caller must close it.
			lock (this)
			{
				return Command(sql, args).ExecuteReader();
			}
		}

		public void Execute(string sql)
		{
			ExecuteWith(sql);
		}

		/// <summary>Runs a query into a DataSet holding a table of the given name</summary>
		public DataSet Execute(string tableName, string sql)
		{
			return Query(tableName, sql).DataSet;
		}

		/// <summary>
		/// Closes the shared connection; the next statement reopens it through Command.
		/// </summary>
		public void Close()
		{
			lock (this)
			{
				if (m_con != null)
					m_con.Close();
			}
		}

		#endregion

		#region Tables

		/// <summary>
		/// SqlCeEngine creates the database file itself; App.Main calls this only when Exists is
		/// false.
		/// </summary>
		public void CreateDatabase()
		{
			new SqlCeEngine(ConnectionString).CreateDatabase();
		}

		/// <summary>
		/// ("FoodLog", true) gives "FoodLogUpdate". App.CreateDatabase creates each of its six
		/// tables twice, first plain, then as the Update twin.
		/// </summary>
		private static string Twin(string table, bool update)
		{
			return update ? table + "Update" : table;
		}

		public void CreateFoodDefTable(bool update)
		{
			// The numeric columns are NOT NULL with a default, so an insert that leaves a column
			// out, as Store does with null values, gets 0.
			Execute("CREATE TABLE " + Twin("FoodDefs", update) + " (FoodID nvarchar(50) NOT NULL, FdGrpID nvarchar(50), FdName nvarchar(200), FdDesc nvarchar(255), " +
				"FdUnits float NOT NULL DEFAULT 0, Cal float NOT NULL DEFAULT 0, Fat float NOT NULL DEFAULT 0, Carb float NOT NULL DEFAULT 0, Protein float NOT NULL DEFAULT 0, " +
				"Sodium float NOT NULL DEFAULT 0, Fib float NOT NULL DEFAULT 0, GmWt float NOT NULL DEFAULT 0, GmWtDesc nvarchar(100), IsDeleted int NOT NULL DEFAULT 0, SyncFlag int NOT NULL DEFAULT 0)");
		}

		public void CreateFoodGrpTable(bool update)
		{
			Execute("CREATE TABLE " + Twin("FoodGroups", update) + " (FdGrpID nvarchar(50) NOT NULL, FdGrpName nvarchar(100), FdGrpDesc nvarchar(255), " +
				"IsMobile int NOT NULL DEFAULT 1, DateCreated datetime, IsDeleted int NOT NULL DEFAULT 0, SyncFlag int NOT NULL DEFAULT 0)");
		}

		public void CreateFoodLogTable(bool update)
		{
			Execute("CREATE TABLE " + Twin("FoodLog", update) + " (FLogID nvarchar(50) NOT NULL, FoodID nvarchar(50), LogDate datetime, UserID nvarchar(50), " +
				"MealID int NOT NULL DEFAULT 0, Memo nvarchar(255), Qty float NOT NULL DEFAULT 0, ReserveUnits float NOT NULL DEFAULT 0, IsDeleted int NOT NULL DEFAULT 0, " +
				"DateCreated datetime, DateModified datetime)");
		}

		public void CreateActivityDefTable(bool update)
		{
			// In ActivityDefs, AIcon defaults to 1, while in ActivityLog it defaults to 0.
			Execute("CREATE TABLE " + Twin("ActivityDefs", update) + " (ActivityID nvarchar(50) NOT NULL, ACatID nvarchar(50), ActivityName nvarchar(200), " +
				"BFactor float NOT NULL DEFAULT 0, Intensity float NOT NULL DEFAULT 0, ActivityDesc nvarchar(255), VarA float NOT NULL DEFAULT 0, VarB float NOT NULL DEFAULT 0, " +
				"VarC float NOT NULL DEFAULT 0, AType float NOT NULL DEFAULT 0, AIcon float NOT NULL DEFAULT 1, IsDeleted int NOT NULL DEFAULT 0, DateCreated datetime, DateModified datetime)");
		}

		public void CreateActivityCatDefTable(bool update)
		{
			Execute("CREATE TABLE " + Twin("ActivityCats", update) + " (ACatID nvarchar(50) NOT NULL, CategoryName nvarchar(100), CatDesc nvarchar(255), " +
				"IsMobile int NOT NULL DEFAULT 1, DateCreated datetime, IsDeleted int NOT NULL DEFAULT 0)");
		}

		public void CreateActivityLogTable(bool update)
		{
			Execute("CREATE TABLE " + Twin("ActivityLog", update) + " (ALogID nvarchar(50) NOT NULL, ActivityID nvarchar(50), LogDate datetime, UserID nvarchar(50), " +
				"Intensity float NOT NULL DEFAULT 0, VarA float NOT NULL DEFAULT 0, VarB float NOT NULL DEFAULT 0, VarC float NOT NULL DEFAULT 0, AType float NOT NULL DEFAULT 0, " +
				"AIcon float NOT NULL DEFAULT 0, Duration float NOT NULL DEFAULT 0, Calories float NOT NULL DEFAULT 0, Memo nvarchar(255), HeartRate float NOT NULL DEFAULT 0, " +
				"IsDeleted int NOT NULL DEFAULT 0, DateModified datetime, DateCreated datetime)");
		}

		public void CreateUserLogTable()
		{
			Execute("CREATE TABLE UserLog (ULogID nvarchar(50) NOT NULL, UserID nvarchar(50), LogDate datetime, Weight float NOT NULL DEFAULT 0, " +
				"Units float NOT NULL DEFAULT 0, Bank float NOT NULL DEFAULT 0, Goal float NOT NULL DEFAULT 0, GoalCals float NOT NULL DEFAULT 0, " +
				"CounterA float NOT NULL DEFAULT 0, CounterB float NOT NULL DEFAULT 0, CounterC float NOT NULL DEFAULT 0, CounterD float NOT NULL DEFAULT 0, " +
				"HeartRate float NOT NULL DEFAULT 0, Sleep float NOT NULL DEFAULT 0, BFat float NOT NULL DEFAULT 0)");
		}

		/// <summary>Creates the Users table that every log refers to by UserID</summary>
		public void CreateLookupTables()
		{
			Execute("CREATE TABLE Users (UserID nvarchar(50) NOT NULL, FullName nvarchar(100), LoginName nvarchar(100), Gender nvarchar(10), " +
				"Age int NOT NULL DEFAULT 0, Weight float NOT NULL DEFAULT 0, GoalWeight float NOT NULL DEFAULT 0, GoalDate datetime, " +
				"HeightMajor int NOT NULL DEFAULT 0, HeightMinor int NOT NULL DEFAULT 0, BodyFat float NOT NULL DEFAULT 0, " +
				"RestingHeartRate int NOT NULL DEFAULT 0, ActiveHeartRate int NOT NULL DEFAULT 0, BMR float NOT NULL DEFAULT 0, " +
				"UnitType nvarchar(20), UnitMin float NOT NULL DEFAULT 0, UnitMax float NOT NULL DEFAULT 0, " +
				"ReserveType nvarchar(20), ReserveMin float NOT NULL DEFAULT 0, ReserveMax float NOT NULL DEFAULT 0, " +
				"TargetCarb float NOT NULL DEFAULT 0, TargetFat float NOT NULL DEFAULT 0, TargetPro float NOT NULL DEFAULT 0, " +
				"CounterAName nvarchar(50), CounterBName nvarchar(50), CounterCName nvarchar(50), CounterDName nvarchar(50), " +
				"CounterAIcon nvarchar(50), CounterBIcon nvarchar(50), CounterCIcon nvarchar(50), CounterDIcon nvarchar(50))");
		}

		#endregion

		#region Users and logs

		public DataTable GetUserList()
		{
			// Returns every user, ordered by full name.
			return Query("Users", "SELECT UserID, FullName, Gender, Age FROM Users ORDER BY FullName");
		}

		/// <summary>Latest user log row of the active user on or before the given date</summary>
		public DataRow GetUserWeight(DateTime date)
		{
			// Rows dated on or before the given day, newest first; the first row is the latest, or
			// null when none exist. With logs on the 3rd and the 7th and a date of the 5th, the
			// row of the 3rd is returned.
			DataTable dt = Query("UserLog", "SELECT Weight, BFat, LogDate FROM UserLog WHERE UserID=@p0 AND LogDate<=@p1 ORDER BY LogDate DESC",
				Global.ActiveUser.ID, date.Date);
			return dt.Rows.Count > 0 ? dt.Rows[0] : null;
		}

		/// <summary>Number of days logged by the active user</summary>
		public int GetLogCount()
		{
			// The result is the number of UserLog rows the active user has.
			return Query("UserLog", "SELECT ULogID FROM UserLog WHERE UserID=@p0", Global.ActiveUser.ID).Rows.Count;
		}

		public void DeleteUser(string userID)
		{
			ExecuteWith("DELETE FROM Users WHERE UserID=@p0", userID);
		}

		/// <summary>
		/// The overloads without parameters apply to the active user.
		/// </summary>
		public void DeleteUserLog()
		{
			DeleteUserLog(Global.ActiveUser.ID);
		}

		public void DeleteUserLog(string userID)
		{
			ExecuteWith("DELETE FROM UserLog WHERE UserID=@p0", userID);
		}

		public void DeleteFoodLog()
		{
			DeleteFoodLog(Global.ActiveUser.ID);
		}

		public void DeleteFoodLog(string userID)
		{
			ExecuteWith("DELETE FROM FoodLog WHERE UserID=@p0", userID);
		}

		public void DeleteActivityLog()
		{
			DeleteActivityLog(Global.ActiveUser.ID);
		}

		public void DeleteActivityLog(string userID)
		{
			ExecuteWith("DELETE FROM ActivityLog WHERE UserID=@p0", userID);
		}

		/// <summary>Deletes the active user's user, food and activity log of one day</summary>
		public void DeleteLogDate(DateTime date)
		{
			// The date is compared after .Date, so only rows whose LogDate is midnight of that day
			// are deleted, in each of the three tables.
			foreach (string table in new string[] {"UserLog", "FoodLog", "ActivityLog"})
				ExecuteWith("DELETE FROM " + table + " WHERE UserID=@p0 AND LogDate=@p1", Global.ActiveUser.ID, date.Date);
		}

		#endregion

		#region Menus and categories as data sets

		/// <summary>Stores the rows of a table into a local table, replacing rows of the same id; returns the rows stored</summary>
		private int Store(DataTable source, string table, string idColumn)
		{
			// WHERE 1=0 returns no rows, only the local table's columns, which decide what can be
			// copied.
			DataTable target = Query(table, "SELECT * FROM " + table + " WHERE 1=0");
			int count = 0;
			foreach (DataRow row in source.Rows)
			{
				System.Collections.ArrayList names = new System.Collections.ArrayList();
				System.Collections.ArrayList values = new System.Collections.ArrayList();
				foreach (DataColumn col in source.Columns)
				{
					// Source columns the local table lacks, and null values, are left out of the
					// insert, so the table's defaults fill those columns. Column names take the
					// local table's spelling.
					if (target.Columns.Contains(col.ColumnName) && row[col] != DBNull.Value)
					{
						names.Add(target.Columns[col.ColumnName].ColumnName);
						values.Add(row[col]);
					}
				}
				// The markers are numbered from @p0 in the same order as the values list.
				string[] marks = new string[names.Count];
				for (int i = 0; i < marks.Length; i++)
					marks[i] = "@p" + i;
				// Deleting by id before inserting makes the copy a replacement. A source row with
				// id "5" removes any stored row "5" and then inserts the new one.
				ExecuteWith("DELETE FROM " + table + " WHERE " + idColumn + "=@p0", row[idColumn]);
				// Adds the rows inserted, which for each source row is 1 when its insert succeeds.
				count += ExecuteWith("INSERT INTO " + table + " (" + String.Join(",", (string[])names.ToArray(typeof(string))) + ") VALUES (" +
					String.Join(",", marks) + ")", values.ToArray());
			}
			return count;
		}

		public int StoreFoodGroups(DataTable table)
		{
			// The id column name comes from the Global field-name constants.
			return Store(table, "FoodGroups", Global.FoodGroupFields.FdGrpID);
		}

		public int StoreFood(DataTable table)
		{
			return Store(table, "FoodDefs", Global.FoodDefFields.FoodID);
		}

		public int StoreActivityCats(DataTable table)
		{
			return Store(table, "ActivityCats", Global.ActivityCatFields.ACatID);
		}

		public int StoreActivities(DataTable table)
		{
			return Store(table, "ActivityDefs", Global.ActivityDefFields.ActivityID);
		}

		/// <summary>A menu and its foods, in the tables FdGrpDefs and FdDefs that StoreFoodGroups and StoreFood take</summary>
		public DataSet CreateNewMenuDataSet(string fdGrpID)
		{
			DataSet ds = new DataSet("Menu");
			// Copy detaches each table from the DataSet that Query filled, since a DataTable can
			// belong to only one DataSet at a time.
			ds.Tables.Add(Query("FdGrpDefs", "SELECT * FROM FoodGroups WHERE FdGrpID=@p0", fdGrpID).Copy());
			// Only foods not marked deleted are included; the menu row itself is selected by id
			// alone.
			ds.Tables.Add(Query("FdDefs", "SELECT * FROM FoodDefs WHERE FdGrpID=@p0 AND IsDeleted=0", fdGrpID).Copy());
			return ds;
		}

		/// <summary>A category and its activities, in the tables ActivityCatDefs and ActivityDefs that StoreActivityCats and StoreActivities take</summary>
		public DataSet CreateNewACatDataSet(string aCatID)
		{
			DataSet ds = new DataSet("Category");
			ds.Tables.Add(Query("ActivityCatDefs", "SELECT * FROM ActivityCats WHERE ACatID=@p0", aCatID).Copy());
			ds.Tables.Add(Query("ActivityDefs", "SELECT * FROM ActivityDefs WHERE ACatID=@p0 AND IsDeleted=0", aCatID).Copy());
			return ds;
		}

		#endregion
	}
}
