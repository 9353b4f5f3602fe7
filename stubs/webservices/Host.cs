// Stand-in for the project's online service (login and menu web services), which cannot be reached from here.
// A small host of its own runs the two ASMX services (loginservice.asmx, menuservice.asmx) with ASP.NET's
// ApplicationHost behind an HttpListener on 127.0.0.1 and the port given on its command line:
//     mono WebServicesHost.exe PORT
// A GET of "/" answers 200, so that the program can see that the service is there.
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;
using System.Web.Hosting;

namespace WebServices
{
	/// <summary>Status, headers and body of a response, handed back from the ASP.NET domain</summary>
	[Serializable]
	public class Reply
	{
		public int Status = 200;
		public ArrayList Headers = new ArrayList();
		public byte[] Body;
	}

	/// <summary>Runs one request through ASP.NET, in the domain that ApplicationHost makes</summary>
	public class Bridge : MarshalByRefObject
	{
		public Reply Process(string verb, string path, string query, Hashtable headers, byte[] body)
		{
			Worker worker = new Worker(verb, path.TrimStart('/'), query, headers, body);
			HttpRuntime.ProcessRequest(worker);
			worker.Done.WaitOne(30000);
			worker.Reply.Body = worker.Output.ToArray();
			return worker.Reply;
		}

		public override object InitializeLifetimeService()
		{
			return null;
		}
	}

	/// <summary>A request as ASP.NET reads it, with its headers and whole body at hand</summary>
	public class Worker : SimpleWorkerRequest
	{
		private string m_verb;
		private Hashtable m_headers;
		private byte[] m_body;
		public Reply Reply = new Reply();
		public MemoryStream Output = new MemoryStream();
		public ManualResetEvent Done = new ManualResetEvent(false);

		public Worker(string verb, string page, string query, Hashtable headers, byte[] body) : base(page, query, TextWriter.Null)
		{
			m_verb = verb;
			m_headers = headers;
			m_body = body;
		}

		public override string GetHttpVerbName() { return m_verb; }
		public override string GetKnownRequestHeader(int index) { return (string)m_headers[GetKnownRequestHeaderName(index)]; }
		public override string GetUnknownRequestHeader(string name) { return (string)m_headers[name]; }
		public override byte[] GetPreloadedEntityBody() { return m_body; }
		public override bool IsEntireEntityBodyIsPreloaded() { return true; }
		public override void SendStatus(int statusCode, string statusDescription) { Reply.Status = statusCode; }
		public override void SendKnownResponseHeader(int index, string value) { Reply.Headers.Add(new string[] { GetKnownResponseHeaderName(index), value }); }
		public override void SendUnknownResponseHeader(string name, string value) { Reply.Headers.Add(new string[] { name, value }); }
		public override void SendResponseFromMemory(byte[] data, int length) { Output.Write(data, 0, length); }
		public override void EndOfRequest() { Done.Set(); }
	}

	public class Host
	{
		public static void Main(string[] args)
		{
			string dir = Path.GetDirectoryName(typeof(Host).Assembly.Location);
			Bridge bridge = (Bridge)ApplicationHost.CreateApplicationHost(typeof(Bridge), "/", dir);
			HttpListener listener = new HttpListener();
			listener.Prefixes.Add("http://127.0.0.1:" + args[0] + "/");
			listener.Start();
			Console.WriteLine("listening on 127.0.0.1:" + args[0]);
			while (true)
			{
				HttpListenerContext context = listener.GetContext();
				try
				{
					Serve(bridge, context);
				}
				catch (Exception ex)
				{
					Console.WriteLine(ex);
					context.Response.StatusCode = 500;
				}
				context.Response.Close();
			}
		}

		private static void Serve(Bridge bridge, HttpListenerContext context)
		{
			HttpListenerRequest request = context.Request;
			if (request.Url.AbsolutePath == "/")
			{
				byte[] page = Encoding.UTF8.GetBytes("ObtaNex web services");
				context.Response.OutputStream.Write(page, 0, page.Length);
				return;
			}
			Hashtable headers = new Hashtable(StringComparer.OrdinalIgnoreCase);
			foreach (string name in request.Headers.AllKeys)
				headers[name] = request.Headers[name];
			MemoryStream body = new MemoryStream();
			request.InputStream.CopyTo(body);
			Reply reply = bridge.Process(request.HttpMethod, request.Url.AbsolutePath, request.Url.Query.TrimStart('?'), headers, body.ToArray());
			context.Response.StatusCode = reply.Status;
			foreach (string[] header in reply.Headers)
			{
				if (String.Compare(header[0], "Content-Type", true) == 0)
					context.Response.ContentType = header[1];
				else if (String.Compare(header[0], "Content-Length", true) != 0)
					context.Response.Headers[header[0]] = header[1];
			}
			context.Response.OutputStream.Write(reply.Body, 0, reply.Body.Length);
		}
	}
}
