/*
 * Declares the shared contracts for the ObtaNex namespace: two small enums, a data-access
 * interface and an interface for stackable forms. IDataAccess covers the user log, food log and
 * activity log, plus food, activity, menu and category records. It returns SQL Server CE readers
 * for lists meant to be read once and DataRow, DataTable or DataSet objects for results kept in
 * memory. IStackable lets a form be refreshed, have its UI built and be handed back as a plain
 * Form.
 */
using System;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;

namespace ObtaNex {
    /// <summary>
    /// Has no access modifier, so it is internal to the assembly; the uint base is needed because
    /// every value sets the high bit, and the values equal the Win32 predefined registry key
    /// handles.
    /// </summary>
    enum RootKeys : uint {
        ClassesRoot = 0x80000000,
        CurrentUser = 0x80000001,
        LocalMachine = 0x80000002,
        Users = 0x80000003
    }
    /// <summary>
    /// Inside namespace ObtaNex, an unqualified DateTimePickerFormat resolves to this enum and not
    /// to the Windows Forms one, because namespace members take precedence over types brought in by
    /// using directives.
    /// </summary>
    public enum DateTimePickerFormat {
        Long,
        Short
    }

    public interface IDataAccess {
        LocalStorage Local { get; }
        OnlineCache Cache { get; }

        void Close();    
        double GetUsedReserve(DateTime startDT, DateTime endDT);
        double GetUsedUnits(DateTime startDT, DateTime endDT);
        /// <summary>
        /// SqlCeDataReader results are forward-only, so a caller can read them once and should
        /// dispose each one.
        /// </summary>
        System.Data.SqlServerCe.SqlCeDataReader GetWeightHistory(DateTime logDate);
        System.Data.DataRow GetUserLog(DateTime LogDate);
        System.Data.DataRow GetLastUserLog(DateTime LogDate);
        /// <summary>
        /// The counters go in the order C, A, B, D, so positional arguments must follow that order;
        /// AddUserLogEntry takes the same values plus ULogID after UserID.
        /// </summary>
        void UpdateUserLog(DateTime LogDate, String UserID, double Weight, double Units, Double Bank, 
            double Goal, double CounterC, double CounterA, double CounterB, double CounterD, double hr, double sleep,
            double bfat, double goalcals);
        void AddUserLogEntry(DateTime LogDate, String UserID, String ULogID, double Weight, double Units, Double Bank, 
            double goal, double CounterC, double CounterA, double CounterB, double CounterD, double hr, double sleep,
            double bfat, double goalcals);
        System.Data.DataSet GetFoodLog(DateTime LogDate);
        void DelLogEntry(string FLogID);
        /// <summary>
        /// The entry carries three dates: FLogDate, DateCreated and Date.
        /// </summary>
        void AddLogEntry(string FLogID, DateTime FLogDate, int MealID, string FoodID, double Qty, double RUnits, 
            string Memo, string UserID, DateTime DateCreated, DateTime Date);
        double GetTotalUnits(DateTime LogDate);
        System.Data.DataSet GetActivityLog(DateTime LogDate);
        void DelActivityLogEntry(string ALogID);
        void AddActivityLogEntry(string ALogID, DateTime ALogDate, string ActivityID, double Duration, double heartrate, double Calories, 
            double BFactor, double VarA, double VarB, double VarC, double aType, double aIcon, string Memo, string UserID, DateTime DateCreated, DateTime Date);
        /// <summary>
        /// Takes a file name and returns a DataSet, unlike most other getters here, which are keyed
        /// by a date or an ID.
        /// </summary>
        System.Data.DataSet GetXMLData(string xmlFile);
        System.Data.DataSet GetSelectedProjects();
        System.Data.DataTable GetUserList();
        System.Data.DataTable GetMenuList();
        System.Data.DataTable GetCategoryList();
        System.Data.DataTable GetStatusList();
        System.Data.SqlServerCe.SqlCeDataReader GetFood(string menuid);
        System.Data.SqlServerCe.SqlCeDataReader FindFood(string searchtxt);
        System.Data.DataRow GetFoodDetails(string FoodID);
        void DeleteFood(string FoodID);
        void UpdateFood(string FoodID, string FdGrpID, string FdName, string FdDesc, double FdUnits, double Fat, double Fib, 
            double Cal, double Carb, double Protein, double Sodium, double GmWt, string GmWtDesc);
        /// <summary>
        /// AddFood takes a FoodID and still returns a string, while AddMenu and AddCategory take no
        /// ID and also return a string.
        /// </summary>
        string AddFood(string FoodID, string FdGrpID, string FdName, string FdDesc, double FdUnits, double Fat, double Fib, 
            double Cal, double Carb, double Protein, double Sodium, double GmWt, string GmWtDesc);
        System.Data.SqlServerCe.SqlCeDataReader GetActivities(string ACatID);
        System.Data.DataRow GetActivityDetails(String ActivityID);
        void DeleteActivity(String ActivityID);
        void UpdateActivity(String ActivityID, String ACatID, String ActivityName, String ActivityDesc, double BFactor, double VarA, double VarB, 
            double VarC, double AType, double AIcon);
        String AddActivity(String ActivityID, String ACatID, String ActivityName, String ActivityDesc, double BFactor, double VarA, double VarB, 
            double VarC, double AType, double AIcon);

        System.Data.SqlServerCe.SqlCeDataReader GetMenus();
        System.Data.DataRow GetMenuDetails(string FdGrpID);
        void DeleteMenu(string FdGrpID);
        void PurgeMenu(string FdGrpID);
        void UpdateMenu(string FdGrpID, string FdGrpName, string FdGrpDesc);
        string AddMenu(string FdGrpName, string FdGrpDesc);
        System.Data.DataRow GetCategoryDetails(string ACatID);
        System.Data.SqlServerCe.SqlCeDataReader GetCategories();
        void DeleteCategory(String ACatID);
        void UpdateCategory(string ACatID, String CategoryName, String CatDesc);
        string AddCategory(String CategoryName, String CatDesc);
    }

    /// <summary>
    /// This() returns the implementing form typed as Form, so callers can show or close it without
    /// knowing its concrete class.
    /// </summary>
    public interface IStackable {
        void UpdateData();
        Form This();
        void InitUI();
    }
}
