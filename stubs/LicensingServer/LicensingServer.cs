// Stand-in for the add-on's licence and data server (https://licensing.example in
// src/AddOns/sjUtilities.cs), which can't be had here. It serves the files under data/ and,
// standing in for a licence server, refuses every check-in and release.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web;

namespace LicensingServer
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			Start(args.Length > 0 ? int.Parse(args[0]) : 8787, Console.Out);
			Thread.Sleep(Timeout.Infinite);
		}

		// Returns once the server listens on 127.0.0.1:port; each request it handles is written to log
		// as one line: method, path and posted fields.
		public static HttpListener Start(int port, TextWriter log)
		{
			var listener = new HttpListener();
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			listener.Start();
			Task.Run(() => Serve(listener, log));
			return listener;
		}

		private static async Task Serve(HttpListener listener, TextWriter log)
		{
			while (listener.IsListening)
			{
				HttpListenerContext context;
				try
				{
					context = await listener.GetContextAsync();
				}
				catch (Exception) when (!listener.IsListening)
				{
					return;
				}
				Handle(context, log);
			}
		}

		private static void Handle(HttpListenerContext context, TextWriter log)
		{
			var request = context.Request;
			string path = request.Url.AbsolutePath;
			string body;
			using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
				body = reader.ReadToEnd();
			var fields = HttpUtility.ParseQueryString(body);
			log.WriteLine(request.HttpMethod + " " + path + string.Concat(fields.AllKeys.Select(key => " " + key + "=" + fields[key].Replace("\r", "\\r").Replace("\n", "\\n"))));

			int status = 200;
			string answer;
			string dataFile = Path.Combine(AppContext.BaseDirectory, "data", Path.GetFileName(path));
			if (request.HttpMethod == "GET" && path.StartsWith("/data/") && File.Exists(dataFile))
				answer = File.ReadAllText(dataFile);
			else if (request.HttpMethod == "POST" && path == "/checkin.php")
				answer = "This licence server is a stand-in and refuses every licence." +
					"^" + fields["product"] + " is not activated for machine " + fields["machineId"] + " (" + fields["ip"] + ").";
			else if (request.HttpMethod == "POST" && path == "/deactivate.php")
				answer = "No activation of this licence on machine " + fields["machineId"] + " to release.";
			else
			{
				status = 404;
				answer = "Not found: " + path;
			}

			byte[] bytes = Encoding.UTF8.GetBytes(answer);
			context.Response.StatusCode = status;
			context.Response.ContentType = "text/plain; charset=utf-8";
			context.Response.ContentLength64 = bytes.Length;
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
			context.Response.Close();
		}
	}
}
