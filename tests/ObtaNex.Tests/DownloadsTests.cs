using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using ObtaNex;
using Xunit;

namespace ObtaNex.Tests
{
	/// <summary>The web service stand-in, started on a free loopback port for the tests of a class</summary>
	public class WebServiceHost : IDisposable
	{
		public Process Host;
		public int Port;

		public WebServiceHost()
		{
			TcpListener free = new TcpListener(IPAddress.Loopback, 0);
			free.Start();
			Port = ((IPEndPoint)free.LocalEndpoint).Port;
			free.Stop();
			Host = Process.Start(new ProcessStartInfo("mono", "\"" + Exe() + "\" " + Port) { UseShellExecute = false, RedirectStandardOutput = true });
			for (int i = 0; i < 100 && !Up(); i++)
				Thread.Sleep(200);
		}

		private static string Exe([CallerFilePath] string source = "")
		{
			return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(source), "../../stubs/webservices/bin/Debug/net48/WebServicesHost.exe"));
		}

		private bool Up()
		{
			try
			{
				new WebClient().DownloadString("http://127.0.0.1:" + Port + "/");
				return true;
			}
			catch (WebException)
			{
				return false;
			}
		}

		public void Dispose()
		{
			Host.Kill();
		}
	}

	public class DownloadsTests : Database, IClassFixture<WebServiceHost>
	{
		private WebServiceHost m_host;
		private Form m_form;
		private WebServiceTabs m_tabs;

		public DownloadsTests(WebServiceHost host)
		{
			m_host = host;
			Global.Settings.SetValue("ServiceLocation", "127.0.0.1:" + host.Port);
			Global.Settings.SetValue("LoginName", "me@example.com");
			Global.LoggedIn = false;
		}

		private void Open()
		{
			App.Stack.Push(Global.GetType("DownloadsForm"));
			m_form = App.Stack.Top.This();
			m_tabs = Dialogs.Field<WebServiceTabs>(m_form, "m_ServiceTabs");
		}

		/// <summary>Shares the first of my menus (or categories) from the Upload tab</summary>
		private void Share(int button, string answer)
		{
			Dialogs.Tap(m_tabs, 95, 8);
			Dialogs.Tap(m_tabs, button, 40);
			m_tabs.lstUploads.SelectedItemIndex = 0;
			Dialogs.Answer(Dialogs.Field<MenuItem>(m_tabs, "logUpload").PerformClick, answer);
		}

		/// <summary>Lists the server's menus (or categories) on the Download tab and installs the first</summary>
		private void Install(int button)
		{
			Dialogs.Tap(m_tabs, 10, 8);
			Dialogs.Tap(m_tabs, button, 40);
			m_tabs.lstDownloads.SelectedItemIndex = 0;
			Dialogs.Answer(Dialogs.Field<MenuItem>(m_tabs, "logDownload").PerformClick, "OK");
		}

		/// <summary>A fresh database for a new user of this device</summary>
		private void FreshDatabase()
		{
			Global.Data.Local.Close();
			File.Delete(LocalStorage.FileName);
			App.CreateDatabase();
			Global.ActiveUser.AddUser();
		}

		[Fact]
		public void SharedMenuIsListedAndInstalledOnAnotherDevice()
		{
			string menu = Global.Data.AddMenu("Soups", "Hot");
			Global.Data.AddFood("S1", menu, "Tomato Soup", "Bowl", 3, 2, 1, 120, 20, 3, 400, 1, "bowl");
			Open();
			Assert.True(Global.LoggedIn);
			Share(20, "OK");

			FreshDatabase();
			Install(20);
			Assert.Equal("Soups", Global.Data.GetMenuDetails(menu)["FdGrpName"]);
			Assert.Equal("Tomato Soup", Global.Data.GetFoodDetails("S1")["FdName"]);
			m_form.Close();
		}

		[Fact]
		public void SharedCategoryIsListedAndInstalledOnAnotherDevice()
		{
			string category = Global.Data.AddCategory("Water", "Pool");
			Global.Data.AddActivity("W1", category, "Swimming", "Laps", 7, 10, 1, 2, 2, 2);
			Open();
			Share(130, "OK");

			FreshDatabase();
			Install(130);
			Assert.Equal(1, m_tabs.lstDownloads.ListCount);
			Assert.Equal("Swimming", Global.Data.GetActivityDetails("W1")["ActivityName"]);
			m_form.Close();
		}

		[Fact]
		public void UnreachableServiceGivesTheNotConnectedMessage()
		{
			Open();
			int listed = m_tabs.lstDownloads.ListCount;
			Global.Settings.SetValue("ServiceLocation", "127.0.0.1:1");
			Dialogs.Answer(delegate { Dialogs.Tap(m_tabs, 10, 8); Dialogs.Tap(m_tabs, 20, 40); }, "OK");
			Assert.Equal(listed, m_tabs.lstDownloads.ListCount);
			Assert.False(Global.IsWebAccessible());
			m_form.Close();
		}
	}
}
