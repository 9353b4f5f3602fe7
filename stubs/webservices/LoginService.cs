// Stand-in login service: hands out tickets and keeps them; licence activation always refuses.
using System;
using System.Collections;
using System.Web.Services;

namespace WebServices
{
	[WebService(Namespace = "http://webservices.example/")]
	public class LoginService : WebService
	{
		private static Hashtable m_tickets = Hashtable.Synchronized(new Hashtable());

		/// <summary>True when the ticket was handed out by this service</summary>
		public static bool IsValid(string ticket)
		{
			return ticket != null && m_tickets.ContainsKey(ticket);
		}

		/// <summary>A new ticket for a user name, or null for none</summary>
		[WebMethod]
		public string GetAuthorizationTicket(string userName, string password)
		{
			if (userName == null || userName.Trim().Length == 0)
				return null;
			string ticket = Guid.NewGuid().ToString();
			m_tickets[ticket] = userName;
			return ticket;
		}

		/// <summary>Licence activation: this stand-in never activates, and answers null</summary>
		[WebMethod]
		public string ActivateUser(string ticket, string regId)
		{
			return null;
		}
	}
}
