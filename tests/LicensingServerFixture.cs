using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Xunit;

namespace Tests
{
	// Starts the licence and data server's stand-in on a free loopback port and points the add-on's
	// settings at it, before any test touches sjUtilities.
	public class LicensingServerFixture : IDisposable
	{
		private readonly StringWriter log = new StringWriter();
		private readonly HttpListener server;

		public LicensingServerFixture()
		{
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			server = LicensingServer.Program.Start(port, TextWriter.Synchronized(log));
			Environment.SetEnvironmentVariable("SJ_SERVER", "http://127.0.0.1:" + port);
			Environment.SetEnvironmentVariable("SJ_ROUTE_ADDRESS", "127.0.0.1");
		}

		// The lines the server printed, one per request it handled.
		public string[] Requests
		{
			get { return log.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries); }
		}

		public string LastRequest(string start)
		{
			return Requests.Last(line => line.StartsWith(start));
		}

		public void Dispose()
		{
			server.Close();
		}
	}

	// The add-on keeps static state, so every test class that reaches it shares one server and runs
	// apart from the others.
	[CollectionDefinition("Licensing server")]
	public class LicensingServerCollection : ICollectionFixture<LicensingServerFixture>
	{
	}
}
