/*
 * Holds application-wide static state and helpers: the selected record IDs and change flags shared
 * between screens, the settings, service, user and daily-counter singletons, and a lazily created
 * data access object. Setting Online closes the current data object and rebuilds it through
 * CreateDataObject, which Data also calls on first use. Registration works as a chain: parseRC
 * decrypts a code, compares its leading part with applyRPN of the device ID, stores the trailing
 * four flag characters in m_regFlags and saves the raw code with setRC. RegFlagIsActive then reads
 * single flags. HandleError formats exceptions into an ErrorForm dialog.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using ObtaNex;


namespace ObtaNex
{
	/// <summary>
	/// Global settings and support routines used thru-out the system
	/// </summary>
	public class Global
	{
		/// <summary>
		/// Private constructor, because every member is static and no instance is needed.
		/// </summary>
		private Global() {}

        /// <summary>
        /// Shared table exposed through UserList; nothing in this class adds entries to it.
        /// </summary>
        private static Hashtable m_UserList = new Hashtable();

        /// <summary>
        /// Current data access object, built lazily by Data and replaced whenever Online changes
        /// value.
        /// </summary>
        private static IDataAccess m_data = null;
        

        private static bool m_loggedIn = false;
        /// <summary>
        /// Online mode; its setter recycles m_data only when the value actually changes.
        /// </summary>
        private static bool m_online = false;
        public static string distributor = "Handango";
        /// <summary>
        /// Documented as 'reg' or 'mobile', but the setter stores any value without checking it.
        /// </summary>
        private static string m_configMode = "reg";
		/// <summary>
		/// Currently selected record IDs, kept as strings that start at "0"; screens read and write
		/// them through the matching properties.
		/// </summary>
		private static string m_foodID = "0";
		private static string m_menuID = "0";
		private static string m_categoryID = "0";
		private static string m_activityID = "0";
		
		/// <summary>
		/// Per-screen change flags; the properties only store them, so callers must clear them
		/// themselves.
		/// </summary>
		private static bool m_MenuDetailDataChanged = false;
		private static bool m_FoodDetailDataChanged = false;
		private static bool m_CategoryDetailDataChanged = false;
		private static bool m_ActivityDetailDataChanged = false;

		/// <summary>
		/// One character per feature, where "1" means enabled. RegFlagIsActive indexes it by
		/// position, and parseRC overwrites it with the four characters decoded from a registration
		/// code. It starts with all four enabled.
		/// </summary>
		private static string m_regFlags = "1111";

		/// <summary>
		/// Last value returned by GetID, used to reject a repeat within the same clock tick.
		/// </summary>
		private static string lastUID = "";
		
		public class Const
		{
			/// <summary>
			/// Shared UI colours, given as RGB triples.
			/// </summary>
			public static Color BackColor = Color.FromArgb(225,225,210);
			public static Color MenuBackColor = Color.FromArgb(250,246,197);
			public static Color FoodBackColor = Color.FromArgb(255,201,101);
			public static Color HighlightColor = Color.FromArgb(160,100,0);
		}
		/// <summary>
		/// Captured once when the class initializes and stays at that moment until TodayDate is
		/// set.
		/// </summary>
		private static DateTime m_TodayDate = DateTime.Now;

		/// <summary>Singleton settings instance</summary>
		private static Settings m_settings = new Settings(SettingDefaults.Values);

		/// <summary>Singleton Service configuration instance</summary>
		private static Service m_service = new Service();

		/// <summary>Active user object</summary>
		private static User m_user = new User();

		/// <summary>Daily summary object</summary>
		private static DailyData m_ddata = new DailyData();

		/// <summary>Weight unit by the setting Metric</summary>
		public static string wtUnit
		{
			// Reads the Metric setting on every access, so the label follows the setting as soon
			// as it changes.
			get { return Settings.GetBool("Metric") ? "kg" : "lbs"; }
		}

		/// <summary>Singleton settings accessor</summary>
		public static Settings Settings { get { return m_settings; } }
		

        /// <summary>Singleton userList accessor</summary>
		public static Hashtable UserList { get { return m_UserList; } }
		
		/// <summary>Validates a string as being a number</summary>
		/// <returns>true/false</returns>
		public static bool IsNumber(string strNumber)
		{    
			// All four checks must pass: only digits, dot and minus; no second dot; no second
			// minus; and a full match of the real or whole pattern. "-1.5" and ".5" pass, "1-2"
			// and "1." fail the last check, and an empty string fails it too.
			Regex notNumberPattern = new Regex("[^0-9.-]");
			Regex twoDotPattern = new Regex("[0-9]*[.][0-9]*[.][0-9]*");
			Regex twoMinusPattern = new Regex("[0-9]*[-][0-9]*[-][0-9]*");
			string realNumberPattern = "^([-]|[.]|[-.]|[0-9])[0-9]*[.]*[0-9]+$"; 
			string wholeNumberPattern = "^([-]|[0-9])[0-9]*$";
			// Each alternative carries its own anchors, so the combined pattern still has to match
			// the whole string.
			Regex numberPattern = new Regex("(" + realNumberPattern + ")|(" + wholeNumberPattern + ")");
			{ return !notNumberPattern.IsMatch(strNumber) && !twoDotPattern.IsMatch(strNumber) && !twoMinusPattern.IsMatch(strNumber) && numberPattern.IsMatch(strNumber);}		
		}  

		/// <summary>Daily counter accessor</summary>
		public static DailyData Counters { get { return m_ddata; } }

		/// <summary>Service configuration singleton</summary>
		public static Service Service { get { return m_service; } }
		

		/// <summary>Configuration mode as 'reg' or 'mobile'</summary>
		public static string ConfigMode 
		{ 
			get { return m_configMode; } 
			set 
			{ 
				m_configMode = value; 
			}
		}

		/// <summary>Check if this user is logged in or not</summary>
		/// <returns>true/false</returns>
		public static bool LoggedIn
		{
			get { return m_loggedIn; }
			set { m_loggedIn = value; }
		}

		/// <summary>Flag indicating whether the service is online or not</summary>
		public static bool Online { 
			get { return m_online; }
			set 
			{ 
				// Only a real change closes the open connection and rebuilds the data object;
				// assigning the same value leaves both alone.
				if (m_online != value)
				{
					// connection mode has been changed, close currently open data connection
					if (m_data != null)
						m_data.Close();

					m_online = value;

					// recreate proper data object for the current mode
					CreateDataObject();
				}				
			}
		}

		/// <summary>Registration feature flags</summary>
		public static string regFlags
		{
			get {

                return m_regFlags; 
            }
			set {
				  // Any string is accepted, including one shorter than four characters;
				  // RegFlagIsActive then reports the missing positions as inactive.
				  if (m_regFlags != value)
				  { 
						m_regFlags = value; 
				  }
			} 
		}
		
		/// <summary>
		/// Column-name constants for the activity log table, so that queries and row lookups use
		/// one spelling.
		/// </summary>
		public class ActivityLogFields
		{
			public ActivityLogFields() {}

			public const string ALogID = "ALogID";
			public const string ActivityID = "ActivityID";
			public const string LogDate = "LogDate";
			public const string UserID = "UserID"; 
			public const string Intensity = "Intensity";
			public const string VarA = "VarA";
			public const string VarB = "VarB";
			public const string VarC = "VarC";
			public const string AType = "AType";
			public const string AIcon = "AIcon";
			public const string Duration = "Duration";
			public const string Calories = "Calories";
			public const string Memo = "Memo";
			public const string HeartRate = "HeartRate";
			public const string IsDeleted = "IsDeleted";
			public const string DateModified = "DateModified";
			public const string DateCreated = "DateCreated";  
		}

		/// <summary>
		/// Column names for activity categories.
		/// </summary>
		public class ActivityCatFields
		{
			public ActivityCatFields() {}

			public const string ACatID = "ACatID";
			public const string CategoryName = "CategoryName";
			public const string CatDesc = "CatDesc";
			public const string IsMobile = "IsMobile";
			public const string DateCreated = "DateCreated"; 
			public const string IsDeleted = "IsDeleted"; 
		}

		/// <summary>
		/// Column names for activity definitions.
		/// </summary>
		public class ActivityDefFields
		{
			public ActivityDefFields() {}

			public const string ActivityID = "ActivityID";
			public const string ACatID = "ACatID";
			public const string ActivityName = "ActivityName";
			public const string BFactor = "BFactor";
			public const string Intensity = "Intensity";
			public const string ActivityDesc = "ActivityDesc"; 
			public const string VarA = "VarA"; 
			public const string VarB = "VarB"; 
			public const string VarC = "VarC"; 
			public const string AType = "AType"; 
			public const string AIcon = "AIcon"; 
			public const string IsDeleted = "IsDeleted"; 
			public const string DateCreated = "DateCreated"; 
			public const string DateModified = "DateModified"; 
		}

		/// <summary>
		/// Column names for food log entries.
		/// </summary>
		public class FoodLogFields
		{
			public FoodLogFields() {}

			public const string FLogID = "FLogID";
			public const string FoodID = "FoodID";
			public const string LogDate = "LogDate";
			public const string UserID = "UserID";
			public const string MealID = "MealID";
			public const string Memo = "Memo";
			public const string Qty = "Qty";
			public const string ReserveUnits = "ReserveUnits";
		}

		/// <summary>
		/// Column names for food groups.
		/// </summary>
		public class FoodGroupFields
		{
			public FoodGroupFields() {}

			public const string FdGrpID = "FdGrpID";
			public const string FdGrpName = "FdGrpName";
			public const string FdGrpDesc = "FdGrpDesc";
			public const string IsMobile = "IsMobile";
			public const string DateCreated = "DateCreated"; 
			public const string IsDeleted = "IsDeleted"; 
			public const string SyncFlag = "SyncFlag"; 
		}

		/// <summary>
		/// Column names for food definitions.
		/// </summary>
		public class FoodDefFields
		{
			public FoodDefFields(){}

			public const string FoodID = "FoodID";
			public const string FdGrpID = "FdGrpID"; 
			public const string FdName = "FdName";
			public const string FdUnits = "FdUnits";
			public const string Cal = "Cal"; 
			public const string Fat = "Fat"; 
			public const string Carb = "Carb"; 
			public const string Protein = "Protein"; 
			public const string Sodium = "Sodium"; 
			public const string Fib = "Fib"; 
			public const string GmWt = "GmWt"; 
			public const string GmWtDesc = "GmWtDesc"; 
			public const string FdDesc = "FdDesc";
			public const string IsDeleted = "IsDeleted"; 
			public const string SyncFlag = "SyncFlag"; 
		}
		
		/// <summary>
		/// Accessor for current data access object
		/// </summary>
		public static IDataAccess Data 
		{
			get
			{
				// The object is built on the first read, and read again here after Online has
				// replaced it.
				if (m_data == null)
					CreateDataObject();

				return m_data;
			}
		}

		/// <summary>
		/// This setter and the setters below only store the value; the inequality check in each has
		/// no other effect.
		/// </summary>
		public static string FoodID
		{
			get { return m_foodID; }
			set 
			{ 
				if (m_foodID != value)
				{
					m_foodID = value;
				}
			}
		}

		public static string ActivityID
		{
			get { return m_activityID; }
			set 
			{ 
				if (m_activityID != value)
				{
					m_activityID = value;
				}
			}
		}

		public static DateTime TodayDate
		{
			get { return m_TodayDate; }
			set 
			{ 
				if (m_TodayDate != value)
				{
					m_TodayDate = value;
				}
			}
		}

		public static string MenuID
		{
			get { return m_menuID; }
			set 
			{ 
				if (m_menuID != value)
				{
					m_menuID = value;
				}
			}
		}

		public static string CategoryID
		{
			get { return m_categoryID; }
			set 
			{ 
				if (m_categoryID != value)
				{
					m_categoryID = value;
				}
			}
		}

		public static bool FoodDetailDataChanged
		{
			get { return m_FoodDetailDataChanged; }
			set 
			{ 
				if (m_FoodDetailDataChanged != value)
				{
					m_FoodDetailDataChanged = value;
				}
			}
		}

		public static bool ActivityDetailDataChanged
		{
			get { return m_ActivityDetailDataChanged; }
			set 
			{ 
				if (m_ActivityDetailDataChanged != value)
				{
					m_ActivityDetailDataChanged = value;
				}
			}
		}

		public static bool MenuDetailDataChanged
		{
			get { return m_MenuDetailDataChanged; }
			set 
			{ 
				if (m_MenuDetailDataChanged != value)
				{
					m_MenuDetailDataChanged = value;
				}
			}
		}

		public static bool CategoryDetailDataChanged
		{
			get { return m_CategoryDetailDataChanged; }
			set 
			{ 
				if (m_CategoryDetailDataChanged != value)
				{
					m_CategoryDetailDataChanged = value;
				}
			}
		}
		
		/// <summary>
		/// Accessor for current active user object
		/// </summary>
		public static User ActiveUser 
		{
			get 
			{ 
				// An empty ID means no user is loaded, so the last user ID from settings is tried.
				// If the ID is still empty, it becomes "add", which also stops the reload on later
				// reads.
				if (m_user.ID == String.Empty)
				{
					m_user.LoadUser(Settings.GetString("LastUserID")); 
					if (m_user.ID == String.Empty)
					{
						m_user.ID = "add";
					}
				}
				return m_user;
			}
		}
		
		/// <summary>Provides current application path</summary>
		public static string AppPath
		{
			get
			{
				// Directory of the running assembly's file, not the current working directory.
				return System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location); 
			}
		}
		
		/// <summary>Creates Bitmap object from given Bitmap image stored in the embedded images resources</summary>
		/// <returns>Bitmap object</returns>
		public static Bitmap LoadImage(string imageName)
		{
			// The name is appended to "ObtaNex.images.", so the caller passes the embedded file
			// name including its extension.
			return new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("ObtaNex.images." + imageName)); 
		}
		
		/// <summary>Plays given sound stream 
		/// <param name="soundName">name to identify sound stored in the embedded Sound resources</param>
		/// </summary>
		public static void PlaySound(string soundName)
		{
  
			Sound mysound;
			// AudioMode picks what plays, compared case-insensitively. "all" plays the OK click
			// and then the named sound, "buttons" plays only the click, "voice" plays only the
			// named sound, and any other value stays silent. An empty soundName skips the named
			// sound.
			switch (Settings.GetString("AudioMode").ToLower())
			{
				case "all" :
					mysound = new Sound(Assembly.GetExecutingAssembly().GetManifestResourceStream("ObtaNex.Sound.OK.wav")); 
					mysound.Play();

					if (soundName != @"")
					{
						mysound = new Sound(Assembly.GetExecutingAssembly().GetManifestResourceStream("ObtaNex.Sound." + soundName)); 
						mysound.Play();
					}
					break; 
				case "buttons" : 
					mysound = new Sound(Assembly.GetExecutingAssembly().GetManifestResourceStream("ObtaNex.Sound.OK.wav")); 
					mysound.Play();
					break;
				case "voice" :
					if (soundName != @"")
					{
						mysound = new Sound(Assembly.GetExecutingAssembly().GetManifestResourceStream("ObtaNex.Sound." + soundName)); 
						mysound.Play();
					}
					break;
				default :
					break;
			}
		}

		/// <summary>Displays exception occurence and allows copy to clipboard</summary>
		public static void HandleError(object caller, Exception ex)
		{
			// Overload with no extra message; null leaves that section out of the dialog text.
			HandleError(caller, ex, null);
		}
    
        /// <summary>
        /// Generates a unique RowGUID to use for uploading data
        /// No two repositories should ever generate the same ID and this routine prevents any
        /// IDs from matching on the same device for the same time
        /// </summary>
        public static string GetID()
        {
            // The ID is the current tick count in lowercase hex. The loop spins until the clock
            // moves past the last returned value, so two calls in the same tick still get distinct
            // IDs.
            string rowGUID  =  "";
            
            // generate a GUID until we construct one that doesn't match last GUID generated
            // repeat this until we generate a GUID made up of disparate hex values
            do
            {
                UInt64 defDate = 0;
                defDate = Convert.ToUInt64(System.DateTime.Now.Ticks.ToString());
                // x2 gives lowercase hex padded to at least two digits, so 255 becomes "ff" and 10
                // becomes "0a".
                rowGUID = String.Format("{0:x2}", defDate);
            }
            while (rowGUID == lastUID);

            // Held only in memory, so the repeat check covers calls within this process.
            lastUID = rowGUID;
            
            return rowGUID;
        }

		public static double RoundAmount(double anum)
		{
			// Rounds to the nearest multiple of RoundFactor. For example, 7.3 with factor 0.5
			// gives Round(14.6) = 15, times 0.5 = 7.5. Math.Round sends exact halves to the even
			// count, and a zero factor yields NaN instead of throwing.
			double roundFactor = Settings.GetDouble("RoundFactor");
			return  Math.Round(anum / roundFactor,0) * roundFactor;
		}

		public static string GetDeviceID()
		{
			// Device identity from the DeviceID helper; applyRPN turns it into the value that
			// registration codes are compared against.
			DeviceID deviceIDObj = new DeviceID();
			return deviceIDObj.GetDeviceID() ;
		}

		public static bool RegFlagIsActive(int flag)
		{
			// Positions are zero-based. A position at or beyond the length, or any character other
			// than "1", reads as inactive; with "1010", flag 2 is active and flag 4 is not. A
			// negative flag makes Substring throw.
			if (flag < m_regFlags.Length)
			{
				if (m_regFlags.Substring(flag,1) == "1")
					return true;
				else
					return false;
			}
			else
				return false;

		}

		public static bool parseRC(string rc)
		{
			// The decrypted code splits into a prefix and a trailing four-character flag string,
			// and the prefix must equal applyRPN of this device's ID. On a match the flags are
			// adopted and the code is saved; on a mismatch all flags clear and the stored code is
			// erased. Three characters or fewer return false and change nothing.
			string flagString = "0000";
            string validateCD = "";
			// Keeps the encrypted form, because that is what setRC stores and getRC hands back.
			string tmpRC = rc;

			rc = SimpleEncrypt.Decrypt(rc);
			if (rc.Length > 3)
			{
				flagString = rc.Substring((rc.Length-4),4);
				rc = rc.Substring(0,rc.Length-4);
				validateCD = applyRPN(GetDeviceID());

				if (rc == validateCD)
				{
					m_regFlags = flagString;
					// reg code is valid - save it
					setRC(tmpRC);
					return true;
				}
				else
				{
					m_regFlags = "0000";
					setRC("");
					return false;
				}
			}
			else
				return false;		    
		}
		public static bool RCisValid(string rc)
		{
            // Same comparison as parseRC, but it leaves flags and storage untouched. Any
            // exception, including one from decryption, becomes false.
            try
            {
                string validateCD = "";

                rc = SimpleEncrypt.Decrypt(rc);
                if (rc.Length > 3)
                {
                    rc.Substring((rc.Length - 4), 4);
                    rc = rc.Substring(0, rc.Length - 4);
                    validateCD = applyRPN(GetDeviceID());
                    if (rc == validateCD)
                        return true;
                    else
                        return false;
                }
                else
                    return false;
            }
            catch(Exception)
            {
                return false;
            }

		}

		public static string getRC()
		{
			string RC="";
			try
			{
				RegistryKey key = Registry.LocalMachine.CreateSubKey(@"Software\Security\RC");

				// A key with no values, or any exception while reading, leaves the result as an
				// empty string.
				if (key.ValueCount == 0)
				{
					RC = "";
				}
				else
				{
					RC = (string)key.GetValue("RC");
					
				}
				key.Close();
			}
			catch (Exception)
			{

			}
			return RC;
		}

		public static string getCT()
		{
			// Defaults to 15 when nothing is stored and clamps stored negatives to 0; Expired
			// shows this count as days remaining. Non-integer text makes int.Parse throw, and
			// nothing here catches it.
			int CT;
			RegistryKey key = Registry.LocalMachine.CreateSubKey(@"Software\Security\CT");
			if (key.ValueCount == 0)
			{
				CT = 15;
			}
			else
			{
				CT = int.Parse((string)key.GetValue("CT"));
				if (CT < 0)
				{
					CT = 0;
				}
			}
			key.Close();
			return CT.ToString();
		}

		public static string getTS()
		{
			string TS;
			RegistryKey key = Registry.LocalMachine.CreateSubKey(@"Software\Security\TS");
			if (key.ValueCount == 0)
			{
				// Default text when no stamp exists; setCT writes the stamp in short date format.
				TS = "1/1/1";
			}
			else
			{
				TS = (string)key.GetValue("TS");
			}
			key.Close();
			return TS;
		}

		public static void setCT(int CT)
		{
			// Negative counts are stored as 0, matching the clamp in getCT.
			if (CT < 0)
			{
				CT = 0;
			}
			RegistryKey key = Registry.LocalMachine.CreateSubKey(@"Software\Security\CT");
			key.SetValue("CT",CT.ToString());
			key.Close();

			// also refresh timestamp
			key = Registry.LocalMachine.CreateSubKey(@"Software\Security\TS");
			// Short date text depends on the device culture, and getTS returns it exactly as
			// stored.
			key.SetValue("TS", DateTime.Today.ToShortDateString());
			key.Close();
		}

		public static void setRC(string RC)
		{
			RegistryKey key = Registry.LocalMachine.CreateSubKey(@"Software\Security\RC");
			// Stores the string as given: parseRC passes the encrypted code on success and an
			// empty string to clear it.
			key.SetValue("RC",RC);
			key.Close();
		}
		public static void Expired()
		{
			// The caption shows the current count from getCT, and the body inserts the distributor
			// field into the site name.
			MessageBox.Show("*SHAREWARE* \nDiet Partner evaluation has Expired. \nMost Features are disabled for the duration of its use. You can purchase a reg code to restore its functionality, Achieve can be purchased from www."+ distributor +".com or www.vendor-shop.example",getCT() + " Days Remaining!", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);

		}
		public static void AddFeature()
		{
			MessageBox.Show("*Extended ValteRia Feature* \n This Feature is disabled. \nIf you wish to upgrade to include this feature, Achieve upgrades can be purchased from www."+ distributor +".com or www.vendor-shop.example","Unavailable", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);

		}

		//Reg Key Functions
		public static string applyRPN(string st)
		{
			// Sums each character code weighted by its 1-based position, doubles the sum,
			// multiplies by a fixed constant and returns the double's default text. For example,
			// "AB" gives 65·1 + 66·2 = 197, then 394, then 394 × 31868 = 12555992.
			double m_Result = 0;
			int i =0;
			for (i = 0; i < st.Length; i++)
			{
				m_Result = m_Result + (st[i] * (i+1));
			}
			m_Result = m_Result + m_Result;
			m_Result = m_Result * 31868 ;


			return m_Result.ToString();
		}

		public static bool IsWebAccessible()
		{
            HttpWebRequest request;
            HttpWebResponse response = null;

			// Service.Url("") gives the base address, and the check passes only on HTTP 200. Error
			// statuses arrive as WebException from GetResponse, and they and any other exception
			// return false.
			string url = Service.Url("");

			bool returnVal = false;

			try
			{
				request = (HttpWebRequest)WebRequest.Create(url);

                response = (HttpWebResponse)request.GetResponse();
				

				if (response.StatusCode == HttpStatusCode.OK)
					returnVal = true;

				//close the stream
				response.GetResponseStream().Close();

			}
			catch(WebException)
			{
				returnVal = false;
			}
			catch(Exception)
			{
				returnVal = false;
			}
            finally
            {
                request = null;
                response = null;
            }
			return returnVal;
		}

		public static bool ServicesAvailable()
		{
			bool returnVal = false;
			// Tests only whether a TCP connection to port 80 on the ServiceLocation host opens,
			// with no request sent; the client is closed in every case.
			TcpClient tcp = new TcpClient();
			try
			{
				tcp.Connect(Settings.GetString("ServiceLocation"),80);
				returnVal = true;
			}
			catch
			{
				returnVal = false;
			}
			finally
			{
				tcp.Close();
			}
            
			return returnVal;
		}

		public static double GetUnitValue(double fat, double fib, double cals)
		{
			double unitVal;

			try
			{
				// how many "units" are we removing from diet
				unitVal = (cals/Global.Settings.GetDouble("UnitCalDivisor"));

				// fat adjustment
				double F = (fat * Global.Settings.GetDouble("UnitFatFactor"));

				// fiber adjustment
				double B = (fib * Global.Settings.GetDouble("UnitFibFactor"));

				// The first character of UnitFormula decides whether the fiber term is added ("+")
				// or subtracted (anything else), and the second does the same for fat. For
				// example, 300 cals with divisor 50, fiber term 1, fat term 1 and formula "-+"
				// gives 6 − 1 + 1 = 6.
				string operations = Global.Settings.GetString("UnitFormula");

				double Total = unitVal;

				// converted to if-elseif statements, because:
				// The switch statement is somewhat limited for PPC
				if(operations.Substring(0,1) == "+")
				{
					Total = Total + B;					
				}
				else
				{
					Total = Total - B;
				}
				if(operations.Substring(1,1) == "+")
				{
					Total = Total + F;					
				}
				else
				{
					Total = Total - F;
				}

				// Totals of zero or below become 0, and positive totals round to two places. A
				// formula shorter than two characters, a missing setting or any other exception
				// also returns 0.
				if (Total > 0)
					return Math.Round(Total, 2);
				else
					return 0;
			}
			catch(Exception)
			{
				return 0;
			}
		}
		
		public static Type GetType(string tname)
		{
			Type objtype;
			// Adds the namespace prefix; Type.GetType with a plain name searches the executing
			// assembly and mscorlib and returns null when no type is found.
			string tt = "ObtaNex."+tname;
			objtype = Type.GetType(tt);
			return objtype;
		}

		/* Handles exceptions coming up into UI level */
		public static void HandleError(object caller, Exception ex, string msg)
		{
            // Builds the text in sections: the message, the optional extra message, the
            // exception's full type name, and the caller's type when caller is not null.
            // ShowDialog is modal, so this returns only after the form closes.
            StringBuilder sb = new StringBuilder("Error message");
			sb.Append(":\r\n");
			if (ex is System.Data.SqlServerCe.SqlCeException)
			{
                System.Data.SqlServerCe.SqlCeException sqlEx = (ex as System.Data.SqlServerCe.SqlCeException);
				sb.Append(sqlEx.Message);
			}
			else
				sb.Append(ex.Message);

			if (msg != null)
			{
				sb.Append("\r\n\r\nAdditional message");
				sb.Append(":\r\n");
				sb.Append(msg);
			}

			Type exType = ex.GetType();

			sb.Append("\r\n\r\nException type");
			sb.Append(":\r\n");
			sb.Append(exType.FullName.ToString());

			if (caller != null)
			{
				Type callerType = caller.GetType();
				
				sb.Append("\r\n\r\nCaller type");
				sb.Append(":\r\n");
				sb.Append(callerType.FullName.ToString());
			}
			ErrorForm err = new ErrorForm();
			err.ErrorMessage = sb.ToString();
			err.ShowDialog();
		}

        /// <summary>CreateDataObject - Instantiate a data access method object</summary>
        private static void CreateDataObject()
        {
            // Builds a DataOffline object whatever value Online holds.
            m_data = new DataOffline();
            return;   
        } 		
    } // Global
  
} // ObtaNex
