/*
 * Answers the program's data calls from the local SQL Server CE database. Most methods build one
 * SQL statement and run it through LocalStorage as a table query, a reader or a plain command,
 * with each argument filling the @p placeholder of its position. Queries read the user from
 * Global.ActiveUser at each call and pass dates through .Date, so rows match by whole day. Lists
 * hide rows whose IsDeleted is 1, and delete methods either set that flag or remove rows outright.
 * The used totals subtract logged activity from logged food.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;

namespace ObtaNex
{
	/// <summary>
	/// Data access against the local database, used while the program is offline
	/// </summary>
	public class DataOffline : IDataAccess
	{
		/// <summary>
		/// All SQL in this class runs on this one LocalStorage instance, which Local also hands
		/// out.
		/// </summary>
		private LocalStorage m_local = new LocalStorage();
		/// <summary>
		/// Held only so that Cache has an object to return; OnlineCache has no members.
		/// </summary>
		private OnlineCache m_cache = new OnlineCache();

		public DataOffline() {}

		public LocalStorage Local { get { return m_local; } }

		public OnlineCache Cache { get { return m_cache; } }

		public void Close()
		{
			m_local.Close();
		}

		/// <summary>
		/// Read afresh on each use, so queries follow whichever user is active at call time. In the
		/// log-writing methods a UserID parameter hides this property, and the caller's value is
		/// used instead.
		/// </summary>
		private static string UserID
		{
			get { return Global.ActiveUser.ID; }
		}

		/// <summary>
		/// Returns null when no row matched, else only the first row, so the ORDER BY of the query
		/// decides which row wins.
		/// </summary>
		private static DataRow FirstRow(DataTable dt)
		{
			return dt.Rows.Count > 0 ? dt.Rows[0] : null;
		}

		/// <summary>FoodDefs column that holds the given unit or reserve type</summary>
		public static string FoodColumn(string type)
		{
			// A null type throws at ToLower, and any type not listed maps to FdUnits, which Used
			// treats as a unit type that activity can lower.
			switch (type.ToLower())
			{
				case "calorie": return "Cal";
				case "carb": return "Carb";
				case "fat": return "Fat";
				case "fiber": return "Fib";
				case "protein": return "Protein";
				case "sodium": return "Sodium";
				default: return "FdUnits";
			}
		}

		/// <summary>Value of a SUM query, 0 when it has no rows to add</summary>
		private double Sum(string sql, params object[] args)
		{
			// SUM over no matching rows still returns one row holding NULL; that arrives as DBNull
			// and becomes 0 here.
			object sum = m_local.Query("Used", sql, args).Rows[0][0];
			return sum == DBNull.Value ? 0 : Convert.ToDouble(sum);
		}

		/// <summary>Sum of a food column times quantity over the active user's food log between two dates</summary>
		private double SumFood(string column, DateTime startDT, DateTime endDT)
		{
			// The column name is spliced into the SQL text, so it has to be one of FoodColumn's
			// fixed names, while user and dates go in as parameters. BETWEEN includes both ends,
			// so equal dates sum a single day. For example, a food with Cal 120 logged at Qty 2.5
			// adds 300.
			return Sum("SELECT SUM(FoodDefs." + column + " * FoodLog.Qty) FROM FoodLog INNER JOIN FoodDefs ON FoodLog.FoodID = FoodDefs.FoodID " +
				"WHERE FoodLog.IsDeleted=0 AND FoodLog.UserID=@p0 AND FoodLog.LogDate BETWEEN @p1 AND @p2", UserID, startDT.Date, endDT.Date);
		}

		/// <summary>Food eaten less activity, in the given type; calories burned count as units through Health</summary>
		private double Used(string type, DateTime startDT, DateTime endDT)
		{
			string column = FoodColumn(type);
			// Activity is counted over the same date range. With type calorie, 1000 eaten less 300
			// burned gives 700.
			double burned = Sum("SELECT SUM(Calories) FROM ActivityLog WHERE IsDeleted=0 AND UserID=@p0 AND LogDate BETWEEN @p1 AND @p2",
				UserID, startDT.Date, endDT.Date);
			// Only unit and calorie types are lowered by activity: units through Health's
			// conversion, calories as burned. Every other nutrient column ignores activity.
			if (column == "FdUnits")
				burned = Health.calcActivityUnits(burned);
			else if (column != "Cal")
				burned = 0;
			return SumFood(column, startDT, endDT) - burned;
		}

		public double GetUsedReserve(DateTime startDT, DateTime endDT)
		{
			// The user's ReserveType picks the column. DailyData.UsedReserve passes the start of
			// its reset period and the log date.
			return Used(Global.ActiveUser.ReserveType, startDT, endDT);
		}

		public double GetUsedUnits(DateTime startDT, DateTime endDT)
		{
			return Used(Global.ActiveUser.UnitType, startDT, endDT);
		}

		public double GetTotalUnits(DateTime LogDate)
		{
			// Food units of one day, with no activity subtracted, unlike GetUsedUnits.
			return SumFood("FdUnits", LogDate, LogDate);
		}

		#region User log

		public SqlCeDataReader GetWeightHistory(DateTime logDate)
		{
			// Every weight row of the user up to and including logDate, oldest first.
			return m_local.Reader("SELECT LogDate, Weight FROM UserLog WHERE UserID=@p0 AND LogDate<=@p1 ORDER BY LogDate", UserID, logDate.Date);
		}

		public DataRow GetUserLog(DateTime LogDate)
		{
			return FirstRow(m_local.Query("UserLog", "SELECT * FROM UserLog WHERE UserID=@p0 AND LogDate=@p1", UserID, LogDate.Date));
		}

		public DataRow GetLastUserLog(DateTime LogDate)
		{
			// Newest row strictly before the date, so a row on LogDate itself never counts.
			// DailyData.CheckCounterRules compares its counters with this row and stops when it is
			// null.
			return FirstRow(m_local.Query("UserLog", "SELECT * FROM UserLog WHERE UserID=@p0 AND LogDate<@p1 ORDER BY LogDate DESC", UserID, LogDate.Date));
		}

		public void UpdateUserLog(DateTime LogDate, String UserID, double Weight, double Units, Double Bank, 
			double Goal, double CounterC, double CounterA, double CounterB, double CounterD, double hr, double sleep,
			double bfat, double goalcals)
		{
			// Only changes an existing row for the day: with none, the UPDATE matches nothing and
			// no row is added. Bank receives the reserve that DailyData.SaveData passes, and
			// CounterC comes before CounterA in both the parameters and that call.
			m_local.ExecuteWith("UPDATE UserLog SET Weight=@p0, Units=@p1, Bank=@p2, Goal=@p3, CounterC=@p4, CounterA=@p5, CounterB=@p6, CounterD=@p7, " +
				"HeartRate=@p8, Sleep=@p9, BFat=@p10, GoalCals=@p11 WHERE UserID=@p12 AND LogDate=@p13",
				Weight, Units, Bank, Goal, CounterC, CounterA, CounterB, CounterD, hr, sleep, bfat, goalcals, UserID, LogDate.Date);
		}

		public void AddUserLogEntry(DateTime LogDate, String UserID, String ULogID, double Weight, double Units, Double Bank, 
			double goal, double CounterC, double CounterA, double CounterB, double CounterD, double hr, double sleep,
			double bfat, double goalcals)
		{
			// The caller gives the row key ULogID and the user; LogDate is cut to its day so that
			// the day lookups above match it.
			m_local.ExecuteWith("INSERT INTO UserLog (ULogID, UserID, LogDate, Weight, Units, Bank, Goal, CounterC, CounterA, CounterB, CounterD, HeartRate, Sleep, BFat, GoalCals) " +
				"VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12, @p13, @p14)",
				ULogID, UserID, LogDate.Date, Weight, Units, Bank, goal, CounterC, CounterA, CounterB, CounterD, hr, sleep, bfat, goalcals);
		}

		#endregion

		#region Food and activity log

		public DataSet GetFoodLog(DateTime LogDate)
		{
			// Adds each food's definition columns to its log row. The inner join leaves out an
			// entry whose food row no longer exists, while a food only flagged deleted still
			// shows. Entries come grouped by meal, in order of creation within a meal.
			return m_local.Query("FoodLog", "SELECT FoodLog.*, FoodDefs.FdName, FoodDefs.FdDesc, FoodDefs.FdUnits, FoodDefs.Cal, FoodDefs.Fat, FoodDefs.Carb, " +
				"FoodDefs.Protein, FoodDefs.Sodium, FoodDefs.Fib, FoodDefs.GmWt, FoodDefs.GmWtDesc FROM FoodLog INNER JOIN FoodDefs ON FoodLog.FoodID = FoodDefs.FoodID " +
				"WHERE FoodLog.IsDeleted=0 AND FoodLog.UserID=@p0 AND FoodLog.LogDate=@p1 ORDER BY FoodLog.MealID, FoodLog.DateCreated", UserID, LogDate.Date).DataSet;
		}

		public void DelLogEntry(string FLogID)
		{
			// Removes the row itself rather than setting IsDeleted, so it vanishes from every list
			// and sum.
			m_local.ExecuteWith("DELETE FROM FoodLog WHERE FLogID=@p0", FLogID);
		}

		public void AddLogEntry(string FLogID, DateTime FLogDate, int MealID, string FoodID, double Qty, double RUnits, 
			string Memo, string UserID, DateTime DateCreated, DateTime Date)
		{
			// RUnits fills ReserveUnits and Date fills DateModified. Only LogDate is cut to its
			// day; the two timestamps keep their time.
			m_local.ExecuteWith("INSERT INTO FoodLog (FLogID, LogDate, MealID, FoodID, Qty, ReserveUnits, Memo, UserID, DateCreated, DateModified) " +
				"VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9)", FLogID, FLogDate.Date, MealID, FoodID, Qty, RUnits, Memo, UserID, DateCreated, Date);
		}

		public DataSet GetActivityLog(DateTime LogDate)
		{
			// The same inner join applies to ActivityDefs, so an entry appears only while its
			// activity row exists.
			return m_local.Query("ActivityLog", "SELECT ActivityLog.*, ActivityDefs.ActivityName FROM ActivityLog INNER JOIN ActivityDefs ON ActivityLog.ActivityID = ActivityDefs.ActivityID " +
				"WHERE ActivityLog.IsDeleted=0 AND ActivityLog.UserID=@p0 AND ActivityLog.LogDate=@p1 ORDER BY ActivityLog.DateCreated", UserID, LogDate.Date).DataSet;
		}

		public void DelActivityLogEntry(string ALogID)
		{
			m_local.ExecuteWith("DELETE FROM ActivityLog WHERE ALogID=@p0", ALogID);
		}

		public void AddActivityLogEntry(string ALogID, DateTime ALogDate, string ActivityID, double Duration, double heartrate, double Calories, 
			double BFactor, double VarA, double VarB, double VarC, double aType, double aIcon, string Memo, string UserID, DateTime DateCreated, DateTime Date)
		{
			// BFactor is stored in the Intensity column. Calories is what Used subtracts from
			// eaten calories or converts to units.
			m_local.ExecuteWith("INSERT INTO ActivityLog (ALogID, LogDate, ActivityID, Duration, HeartRate, Calories, Intensity, VarA, VarB, VarC, AType, AIcon, Memo, UserID, DateCreated, DateModified) " +
				"VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12, @p13, @p14, @p15)",
				ALogID, ALogDate.Date, ActivityID, Duration, heartrate, Calories, BFactor, VarA, VarB, VarC, aType, aIcon, Memo, UserID, DateCreated, Date);
		}

		#endregion

		public DataSet GetXMLData(string xmlFile)
		{
			DataSet ds = new DataSet();
			// ReadXml takes the file's schema when it holds one, else infers tables and columns
			// from the elements.
			ds.ReadXml(xmlFile);
			return ds;
		}

		public DataSet GetSelectedProjects()
		{
			return new DataSet();
		}

		public DataTable GetStatusList()
		{
			return new DataTable();
		}

		public DataTable GetUserList()
		{
			return m_local.GetUserList();
		}

		#region Menus and foods

		public DataTable GetMenuList()
		{
			// Returns whole rows as a table, where GetMenus reads only the id, name and
			// description.
			return m_local.Query("FoodGroups", "SELECT * FROM FoodGroups WHERE IsDeleted=0 ORDER BY FdGrpName");
		}

		public SqlCeDataReader GetMenus()
		{
			return m_local.Reader("SELECT FdGrpID, FdGrpName, FdGrpDesc FROM FoodGroups WHERE IsDeleted=0 ORDER BY FdGrpName");
		}

		public DataRow GetMenuDetails(string FdGrpID)
		{
			return FirstRow(m_local.Query("FoodGroups", "SELECT * FROM FoodGroups WHERE FdGrpID=@p0", FdGrpID));
		}

		public string AddMenu(string FdGrpName, string FdGrpDesc)
		{
			string id = Global.GetID();
			// The new id comes from Global.GetID and is returned so that the caller can add foods
			// under it.
			m_local.ExecuteWith("INSERT INTO FoodGroups (FdGrpID, FdGrpName, FdGrpDesc, DateCreated) VALUES (@p0, @p1, @p2, @p3)", id, FdGrpName, FdGrpDesc, DateTime.Now);
			return id;
		}

		public void UpdateMenu(string FdGrpID, string FdGrpName, string FdGrpDesc)
		{
			m_local.ExecuteWith("UPDATE FoodGroups SET FdGrpName=@p0, FdGrpDesc=@p1 WHERE FdGrpID=@p2", FdGrpName, FdGrpDesc, FdGrpID);
		}

		/// <summary>Hides a menu and its foods; logged entries keep their food</summary>
		public void DeleteMenu(string FdGrpID)
		{
			// The lists filter on IsDeleted but FoodLog's join does not, so logged foods of this
			// menu still show and count.
			m_local.ExecuteWith("UPDATE FoodGroups SET IsDeleted=1 WHERE FdGrpID=@p0", FdGrpID);
			m_local.ExecuteWith("UPDATE FoodDefs SET IsDeleted=1 WHERE FdGrpID=@p0", FdGrpID);
		}

		/// <summary>Removes a menu and its foods from the database</summary>
		public void PurgeMenu(string FdGrpID)
		{
			// Foods go before their group. Log entries naming these foods then drop out of
			// GetFoodLog and the food sums through the inner join.
			m_local.ExecuteWith("DELETE FROM FoodDefs WHERE FdGrpID=@p0", FdGrpID);
			m_local.ExecuteWith("DELETE FROM FoodGroups WHERE FdGrpID=@p0", FdGrpID);
		}

		public SqlCeDataReader GetFood(string menuid)
		{
			return m_local.Reader("SELECT * FROM FoodDefs WHERE FdGrpID=@p0 AND IsDeleted=0 ORDER BY FdName", menuid);
		}

		public SqlCeDataReader FindFood(string searchtxt)
		{
			// searchtxt is wrapped in % for a match anywhere in the name; a % or _ typed in it
			// also acts as a LIKE wildcard.
			return m_local.Reader("SELECT * FROM FoodDefs WHERE FdName LIKE @p0 AND IsDeleted=0 ORDER BY FdName", "%" + searchtxt + "%");
		}

		public DataRow GetFoodDetails(string FoodID)
		{
			// Finds deleted foods as well, so a logged food keeps its details after DeleteFood.
			return FirstRow(m_local.Query("FoodDefs", "SELECT * FROM FoodDefs WHERE FoodID=@p0", FoodID));
		}

		public void DeleteFood(string FoodID)
		{
			m_local.ExecuteWith("UPDATE FoodDefs SET IsDeleted=1 WHERE FoodID=@p0", FoodID);
		}

		public void UpdateFood(string FoodID, string FdGrpID, string FdName, string FdDesc, double FdUnits, double Fat, double Fib, 
			double Cal, double Carb, double Protein, double Sodium, double GmWt, string GmWtDesc)
		{
			// FoodID binds to @p0 although it stands last in the WHERE clause, because arguments
			// follow the @p numbers, not their place in the SQL.
			m_local.ExecuteWith("UPDATE FoodDefs SET FdGrpID=@p1, FdName=@p2, FdDesc=@p3, FdUnits=@p4, Fat=@p5, Fib=@p6, Cal=@p7, Carb=@p8, Protein=@p9, " +
				"Sodium=@p10, GmWt=@p11, GmWtDesc=@p12 WHERE FoodID=@p0", FoodID, FdGrpID, FdName, FdDesc, FdUnits, Fat, Fib, Cal, Carb, Protein, Sodium, GmWt, GmWtDesc);
		}

		public string AddFood(string FoodID, string FdGrpID, string FdName, string FdDesc, double FdUnits, double Fat, double Fib, 
			double Cal, double Carb, double Protein, double Sodium, double GmWt, string GmWtDesc)
		{
			m_local.ExecuteWith("INSERT INTO FoodDefs (FoodID, FdGrpID, FdName, FdDesc, FdUnits, Fat, Fib, Cal, Carb, Protein, Sodium, GmWt, GmWtDesc) " +
				"VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12)", FoodID, FdGrpID, FdName, FdDesc, FdUnits, Fat, Fib, Cal, Carb, Protein, Sodium, GmWt, GmWtDesc);
			// The caller supplies FoodID and gets the same value back, unlike AddMenu, which makes
			// its own id.
			return FoodID;
		}

		#endregion

		#region Categories and activities

		public DataTable GetCategoryList()
		{
			return m_local.Query("ActivityCats", "SELECT * FROM ActivityCats WHERE IsDeleted=0 ORDER BY CategoryName");
		}

		public SqlCeDataReader GetCategories()
		{
			return m_local.Reader("SELECT ACatID, CategoryName, CatDesc FROM ActivityCats WHERE IsDeleted=0 ORDER BY CategoryName");
		}

		public DataRow GetCategoryDetails(string ACatID)
		{
			return FirstRow(m_local.Query("ActivityCats", "SELECT * FROM ActivityCats WHERE ACatID=@p0", ACatID));
		}

		public string AddCategory(String CategoryName, String CatDesc)
		{
			string id = Global.GetID();
			m_local.ExecuteWith("INSERT INTO ActivityCats (ACatID, CategoryName, CatDesc, DateCreated) VALUES (@p0, @p1, @p2, @p3)", id, CategoryName, CatDesc, DateTime.Now);
			return id;
		}

		public void UpdateCategory(string ACatID, String CategoryName, String CatDesc)
		{
			m_local.ExecuteWith("UPDATE ActivityCats SET CategoryName=@p0, CatDesc=@p1 WHERE ACatID=@p2", CategoryName, CatDesc, ACatID);
		}

		/// <summary>Hides a category and its activities; logged entries keep their activity</summary>
		public void DeleteCategory(String ACatID)
		{
			m_local.ExecuteWith("UPDATE ActivityCats SET IsDeleted=1 WHERE ACatID=@p0", ACatID);
			// The ActivityLog join has no IsDeleted filter, so logged activities of this category
			// stay in the log.
			m_local.ExecuteWith("UPDATE ActivityDefs SET IsDeleted=1 WHERE ACatID=@p0", ACatID);
		}

		public SqlCeDataReader GetActivities(string ACatID)
		{
			return m_local.Reader("SELECT * FROM ActivityDefs WHERE ACatID=@p0 AND IsDeleted=0 ORDER BY ActivityName", ACatID);
		}

		public DataRow GetActivityDetails(String ActivityID)
		{
			return FirstRow(m_local.Query("ActivityDefs", "SELECT * FROM ActivityDefs WHERE ActivityID=@p0", ActivityID));
		}

		public void DeleteActivity(String ActivityID)
		{
			m_local.ExecuteWith("UPDATE ActivityDefs SET IsDeleted=1 WHERE ActivityID=@p0", ActivityID);
		}

		public void UpdateActivity(String ActivityID, String ACatID, String ActivityName, String ActivityDesc, double BFactor, double VarA, double VarB, 
			double VarC, double AType, double AIcon)
		{
			// DateModified takes the time of the call as @p10.
			m_local.ExecuteWith("UPDATE ActivityDefs SET ACatID=@p1, ActivityName=@p2, ActivityDesc=@p3, BFactor=@p4, VarA=@p5, VarB=@p6, VarC=@p7, AType=@p8, AIcon=@p9, " +
				"DateModified=@p10 WHERE ActivityID=@p0", ActivityID, ACatID, ActivityName, ActivityDesc, BFactor, VarA, VarB, VarC, AType, AIcon, DateTime.Now);
		}

		public String AddActivity(String ActivityID, String ACatID, String ActivityName, String ActivityDesc, double BFactor, double VarA, double VarB, 
			double VarC, double AType, double AIcon)
		{
			// @p10 appears twice, so DateCreated and DateModified get one and the same timestamp.
			m_local.ExecuteWith("INSERT INTO ActivityDefs (ActivityID, ACatID, ActivityName, ActivityDesc, BFactor, VarA, VarB, VarC, AType, AIcon, DateCreated, DateModified) " +
				"VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p10)", ActivityID, ACatID, ActivityName, ActivityDesc, BFactor, VarA, VarB, VarC, AType, AIcon, DateTime.Now);
			return ActivityID;
		}

		#endregion
	}
}
