// Stand-in menu service: keeps the menus and activity categories uploaded to it and serves them back.
using System;
using System.Data;
using System.Web.Services;

namespace WebServices
{
	[WebService(Namespace = "http://webservices.example/")]
	public class MenuService : WebService
	{
		/// <summary>Everything uploaded: tables FdGrpDefs, FdDefs, ActivityCatDefs and ActivityDefs</summary>
		private static DataSet m_store = new DataSet("Store");

		private static DataTable Table(string name)
		{
			if (!m_store.Tables.Contains(name))
				m_store.Tables.Add(name);
			return m_store.Tables[name];
		}

		/// <summary>Adds the rows of an uploaded table, replacing rows of the same id</summary>
		private static void Store(DataTable source, string idColumn)
		{
			if (source == null)
				return;
			DataTable target = Table(source.TableName);
			foreach (DataColumn column in source.Columns)
				if (!target.Columns.Contains(column.ColumnName))
					target.Columns.Add(column.ColumnName, column.DataType);
			foreach (DataRow row in source.Rows)
			{
				foreach (DataRow old in target.Select(idColumn + "='" + row[idColumn].ToString().Replace("'", "''") + "'"))
					target.Rows.Remove(old);
				DataRow copy = target.NewRow();
				foreach (DataColumn column in source.Columns)
					copy[column.ColumnName] = row[column];
				target.Rows.Add(copy);
			}
		}

		/// <summary>Groups (menus or categories) with the number of their items</summary>
		private static DataSet List(string groups, string items, string id, string[] columns, string count)
		{
			DataTable list = new DataTable(groups);
			foreach (string column in columns)
				list.Columns.Add(column);
			list.Columns.Add(count, typeof(int));
			lock (m_store)
			{
				foreach (DataRow row in Table(groups).Rows)
				{
					DataRow item = list.NewRow();
					foreach (string column in columns)
						item[column] = Table(groups).Columns.Contains(column) ? row[column] : DBNull.Value;
					item[count] = Table(items).Columns.Contains(id) ? Table(items).Select(id + "='" + row[id].ToString().Replace("'", "''") + "'").Length : 0;
					list.Rows.Add(item);
				}
			}
			DataSet ds = new DataSet();
			ds.Tables.Add(list);
			return ds;
		}

		/// <summary>One group and its items; empty tables for an unknown id</summary>
		private static DataSet Get(string groups, string items, string id, string value)
		{
			DataSet ds = new DataSet();
			lock (m_store)
			{
				foreach (string name in new string[] { groups, items })
				{
					DataTable table = Table(name).Clone();
					if (table.Columns.Contains(id))
						foreach (DataRow row in Table(name).Select(id + "='" + ("" + value).Replace("'", "''") + "'"))
							table.ImportRow(row);
					ds.Tables.Add(table);
				}
			}
			return ds;
		}

		[WebMethod]
		public DataSet GetMenuList(string ticket)
		{
			return List("FdGrpDefs", "FdDefs", "FdGrpID", new string[] { "FdGrpID", "FdGrpName", "FdGrpDesc" }, "FdCount");
		}

		[WebMethod]
		public DataSet GetCategoryList(string ticket)
		{
			return List("ActivityCatDefs", "ActivityDefs", "ACatID", new string[] { "ACatID", "CategoryName", "CatDesc" }, "ActivityCount");
		}

		[WebMethod]
		public DataSet GetMenu(string ticket, string menuID)
		{
			return Get("FdGrpDefs", "FdDefs", "FdGrpID", menuID);
		}

		[WebMethod]
		public DataSet GetCategory(string ticket, string categoryID)
		{
			return Get("ActivityCatDefs", "ActivityDefs", "ACatID", categoryID);
		}

		/// <summary>Stores an uploaded menu (tables FdGrpDefs and FdDefs); false without a valid ticket</summary>
		[WebMethod]
		public bool AddMenu(string ticket, DataSet dsMenu)
		{
			if (!LoginService.IsValid(ticket) || dsMenu == null)
				return false;
			lock (m_store)
			{
				Store(dsMenu.Tables["FdGrpDefs"], "FdGrpID");
				Store(dsMenu.Tables["FdDefs"], "FoodID");
			}
			return true;
		}

		/// <summary>Stores an uploaded category (tables ActivityCatDefs and ActivityDefs); false without a valid ticket</summary>
		[WebMethod]
		public bool AddCategory(string ticket, DataSet dsCategory)
		{
			if (!LoginService.IsValid(ticket) || dsCategory == null)
				return false;
			lock (m_store)
			{
				Store(dsCategory.Tables["ActivityCatDefs"], "ACatID");
				Store(dsCategory.Tables["ActivityDefs"], "ActivityID");
			}
			return true;
		}
	}
}
