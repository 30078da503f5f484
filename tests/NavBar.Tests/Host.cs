/*
 * Runs test pages inside an ASP.NET application domain and returns the rendered markup followed by
 * the page's log. Site builds the application the first time it is used: it clears a "site" folder
 * under the test directory, copies the test binaries into its bin folder and creates the host.
 * Later calls reuse that host. Get and Post both call Run with the page type's assembly-qualified
 * name. Post rebuilds a form body from the hidden inputs of an earlier response, so view state
 * carries over to the next request. Request makes the request a GET, or a form-encoded POST when
 * there is a body.
 */
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Hosting;
using System.Web.UI;

namespace NavBar.Tests {
	/// <summary>
	/// Runs test pages inside an ASP.NET application domain, one request per call; a POST carries a
	/// form body, as the browser sends on postback.
	/// </summary>
	public class Host: MarshalByRefObject {
		static Host site;
		public static Host Site {
			get {
				if(site == null) {
					// File.Copy does not overwrite here, so a folder left over from an earlier run
					// would make the copy throw.
					string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "site");
					if(Directory.Exists(dir))
						Directory.Delete(dir, true);
					// The new domain loads Host and the pages from this bin folder. Only top-level
					// files are copied, not subfolders.
					CopyDir(AppDomain.CurrentDomain.BaseDirectory, Path.Combine(dir, "bin"));
					site = (Host)ApplicationHost.CreateApplicationHost(typeof(Host), "/", dir);
				}
				return site;
			}
		}
		static void CopyDir(string from, string to) {
			Directory.CreateDirectory(to);
			foreach(string file in Directory.GetFiles(from))
				File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
		}
		/// <summary>
		/// Returning null gives the remote object no lease, so the proxy held in site does not
		/// expire between tests.
		/// </summary>
		public override object InitializeLifetimeService() { return null; }

		/// <summary>Returns the page's markup and then, after "\n#log\n", what its handlers logged.</summary>
		public string Run(string pageType, string postBody) {
			StringWriter output = new StringWriter();
			HttpContext context = new HttpContext(new Request(postBody, output));
			// This lets code that reads HttpContext.Current during the request find the context.
			// It is cleared again after the response is flushed.
			HttpContext.Current = context;
			TestPage page = (TestPage)Activator.CreateInstance(Type.GetType(pageType, true));
			try {
				((IHttpHandler)page).ProcessRequest(context);
			} catch(Exception e) {
				// Only plain exceptions cross back to the test's domain.
				throw new Exception((e.InnerException ?? e).ToString());
			}
			// The flush pushes the buffered response into output before output is read.
			context.Response.Flush();
			HttpContext.Current = null;
			return output.ToString() + "\n#log\n" + page.Log;
		}
		class Request: SimpleWorkerRequest {
			readonly byte[] body;
			/// <summary>
			/// A null postBody makes the request a GET of default.aspx with an empty query string.
			/// </summary>
			public Request(string postBody, TextWriter output): base("default.aspx", "", output) {
				body = postBody == null ? null : Encoding.UTF8.GetBytes(postBody);
			}
			public override string GetHttpVerbName() { return body == null ? "GET" : "POST"; }
			public override string GetKnownRequestHeader(int index) {
				if(body == null) return base.GetKnownRequestHeader(index);
				// These two headers make ASP.NET parse the preloaded body as form fields.
				if(index == HeaderContentType) return "application/x-www-form-urlencoded";
				if(index == HeaderContentLength) return body.Length.ToString();
				return base.GetKnownRequestHeader(index);
			}
			public override byte[] GetPreloadedEntityBody() { return body; }
			public override bool IsEntireEntityBodyIsPreloaded() { return true; }
		}
		public static string Get<T>() where T: TestPage {
			return Site.Run(typeof(T).AssemblyQualifiedName, null);
		}
		/// <summary>
		/// Posts the hidden fields of the page back, with the given fields replaced or added.
		/// </summary>
		public static string Post<T>(string previous, params string[] fields) where T: TestPage {
			StringBuilder body = new StringBuilder();
			// Hidden values appear HTML-encoded in the markup, for example & as &amp;, so they are
			// decoded before being URL-encoded into the body.
			foreach(Match m in Regex.Matches(previous, "<input[^>]*type=\"hidden\"[^>]*>")) {
				string name = Regex.Match(m.Value, "name=\"([^\"]*)\"").Groups[1].Value;
				string value = Regex.Match(m.Value, "value=\"([^\"]*)\"").Groups[1].Value;
				if(!Posted(fields, name))
					body.Append(name + "=" + HttpUtility.UrlEncode(HttpUtility.HtmlDecode(value)) + "&");
			}
			// fields must alternate name and value, because an odd count makes fields[i + 1] go
			// past the end. A name given here replaces the hidden input of the same name.
			for(int i = 0; i < fields.Length; i += 2)
				body.Append(fields[i] + "=" + HttpUtility.UrlEncode(fields[i + 1]) + "&");
			return Site.Run(typeof(T).AssemblyQualifiedName, body.ToString());
		}
		static bool Posted(string[] fields, string name) {
			for(int i = 0; i < fields.Length; i += 2)
				if(fields[i] == name) return true;
			return false;
		}
	}
	public class TestPage: Page {
		/// <summary>
		/// Run appends this text after the "\n#log\n" separator.
		/// </summary>
		public string Log = "";
	}
}
