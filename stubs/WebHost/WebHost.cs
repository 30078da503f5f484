// Stands in for an ASP.NET web server (xsp/IIS): serves one site folder on 127.0.0.1.
// Usage: WebHost.exe <site folder> [port]; this assembly must also sit in the site's bin/.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using System.Web;
using System.Web.Hosting;

namespace WebHost {
	public class Program {
		public static void Main(string[] args) {
			string site = Path.GetFullPath(args[0]);
			int port = args.Length > 1 ? int.Parse(args[1]) : 8080;
			Host host = (Host)ApplicationHost.CreateApplicationHost(typeof(Host), "/", site);
			host.Run(port);
		}
	}
	/// <summary>
	/// Lives in the site's application domain and hands each request to the ASP.NET runtime.
	/// </summary>
	public class Host: MarshalByRefObject {
		public void Run(int port) {
			HttpListener listener = new HttpListener();
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			listener.Start();
			Console.WriteLine("Serving http://127.0.0.1:{0}/", port);
			while(true) {
				Request request = new Request(listener.GetContext());
				HttpRuntime.ProcessRequest(request);
				// Requests are served strictly one at a time: the loop waits for EndOfRequest to
				// set Done before taking the next, while xsp and IIS serve requests concurrently.
				request.Done.WaitOne();
			}
		}
		public override object InitializeLifetimeService() {
			return null;
		}
	}
	/// <summary>
	/// Passes verb, headers and posted body in, and status, headers and bytes out.
	/// </summary>
	public class Request: SimpleWorkerRequest {
		readonly HttpListenerContext context;
		readonly byte[] body;
		readonly MemoryStream output = new MemoryStream();
		public readonly ManualResetEvent Done = new ManualResetEvent(false);
		public Request(HttpListenerContext context)
			: base(context.Request.Url.AbsolutePath.TrimStart('/'), context.Request.Url.Query.TrimStart('?'), TextWriter.Null) {
			this.context = context;
			MemoryStream input = new MemoryStream();
			context.Request.InputStream.CopyTo(input);
			body = input.ToArray();
		}
		public override string GetHttpVerbName() { return context.Request.HttpMethod; }
		public override string GetKnownRequestHeader(int index) {
			return context.Request.Headers[GetKnownRequestHeaderName(index)];
		}
		public override string GetUnknownRequestHeader(string name) { return context.Request.Headers[name]; }
		public override string[][] GetUnknownRequestHeaders() {
			var headers = context.Request.Headers;
			var result = new List<string[]>();
			for(int i = 0; i < headers.Count; i++)
				if(GetKnownRequestHeaderIndex(headers.GetKey(i)) < 0)
					result.Add(new string[] { headers.GetKey(i), headers.Get(i) });
			return result.ToArray();
		}
		public override byte[] GetPreloadedEntityBody() { return body; }
		public override bool IsEntireEntityBodyIsPreloaded() { return true; }
		public override string GetRemoteAddress() { return context.Request.RemoteEndPoint.Address.ToString(); }
		public override int GetLocalPort() { return context.Request.LocalEndPoint.Port; }
		public override void SendStatus(int statusCode, string statusDescription) {
			context.Response.StatusCode = statusCode;
			context.Response.StatusDescription = statusDescription;
		}
		public override void SendKnownResponseHeader(int index, string value) {
			SendUnknownResponseHeader(GetKnownResponseHeaderName(index), value);
		}
		public override void SendUnknownResponseHeader(string name, string value) {
			if(string.Equals(name, "Content-Type", StringComparison.OrdinalIgnoreCase))
				context.Response.ContentType = value;
			else if(!WebHeaderCollection.IsRestricted(name, true))
				context.Response.Headers.Add(name, value);
		}
		public override void SendResponseFromMemory(byte[] data, int length) { output.Write(data, 0, length); }
		/// <summary>
		/// Flushing does nothing, so nothing reaches the client until EndOfRequest sends the whole
		/// buffered response, whereas a real server sends flushed output at once.
		/// </summary>
		public override void FlushResponse(bool finalFlush) { }
		public override void EndOfRequest() {
			context.Response.ContentLength64 = output.Length;
			output.WriteTo(context.Response.OutputStream);
			context.Response.Close();
			Done.Set();
		}
	}
}
