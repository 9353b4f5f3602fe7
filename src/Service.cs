using System;
using System.Data;
using ObtaNex.Login;
using ObtaNex.Menu;

namespace ObtaNex
{
	/// <summary>
	/// The login and menu web services at the location set in ServiceLocation
	/// </summary>
	public class Service
	{
		private string m_ticket = null;

		public Service() {}

		/// <summary>Address of a service page at ServiceLocation (a host, host:port or URL)</summary>
		public static string Url(string page)
		{
			string location = Global.Settings.GetString("ServiceLocation").TrimEnd('/');
			if (location.IndexOf("://") < 0)
				location = "http://" + location;
			return location + "/" + page;
		}

		private LoginService LoginProxy()
		{
			LoginService proxy = new LoginService();
			proxy.Url = Url("loginservice.asmx");
			return proxy;
		}

		private MenuService MenuProxy()
		{
			MenuService proxy = new MenuService();
			proxy.Url = Url("menuservice.asmx");
			return proxy;
		}

		/// <summary>Gets and keeps an authorization ticket</summary>
		/// <returns>false when the service refused or could not be reached</returns>
		public bool Login(string user, string password)
		{
			try
			{
				m_ticket = LoginProxy().GetAuthorizationTicket(user, password);
			}
			catch (Exception)
			{
				m_ticket = null;
			}
			Global.LoggedIn = m_ticket != null;
			return Global.LoggedIn;
		}

		public string ActivateOnline(string regId)
		{
			return LoginProxy().ActivateUser(m_ticket, regId);
		}

		public DataSet GetMenuList()
		{
			return MenuProxy().GetMenuList(m_ticket);
		}

		public DataSet GetCategoryList()
		{
			return MenuProxy().GetCategoryList(m_ticket);
		}

		public DataSet GetMenu(string menuID)
		{
			return MenuProxy().GetMenu(m_ticket, menuID);
		}

		public DataSet GetCategory(string categoryID)
		{
			return MenuProxy().GetCategory(m_ticket, categoryID);
		}

		public bool UploadMenu(DataSet menu)
		{
			return MenuProxy().AddMenu(m_ticket, menu);
		}

		public bool UploadCategory(DataSet category)
		{
			return MenuProxy().AddCategory(m_ticket, category);
		}
	}
}
