using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using NinjaTrader.Core;
using NinjaTrader.NinjaScript.AddOns;
using Xunit;

namespace Tests
{
	// sjUtilities keeps static state, so all of the add-on's tests stay in this one class, in the
	// order of their names: MarketData... must be the first to read the market data after the
	// download that sjFund makes when it is first touched, before Parsing... parses more.
	[TestCaseOrderer("Tests.ByNameOrderer", "Tests")]
	[Collection("Licensing server")]
	public class SjUtilitiesTests : IDisposable
	{
		/// <summary>
		/// This is the collection fixture that xUnit injects. Its request log keeps growing across
		/// every test in the collection.
		/// </summary>
		private readonly LicensingServerFixture server;

		public SjUtilitiesTests(LicensingServerFixture server)
		{
			this.server = server;
			// xUnit builds one instance of the class per test, so each test gets a new, empty
			// folder, and the static UserDataDir is reset before it runs.
			Globals.UserDataDir = Path.Combine(Path.GetTempPath(), "sjtests" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
			Directory.CreateDirectory(Globals.UserDataDir);
		}

		public void Dispose()
		{
			// The recursive delete removes the licence, log and put files written during the test.
			Directory.Delete(Globals.UserDataDir, true);
		}

		/// <summary>
		/// Reads one name=value part of a logged request line. For example, "POST /deactivate.php
		/// license=x machineId=abc" with "machineId" gives "abc". Single throws if the field is
		/// absent or appears twice.
		/// </summary>
		private static string Field(string requestLine, string name)
		{
			return requestLine.Split(' ').Single(part => part.StartsWith(name + "=")).Substring(name.Length + 1);
		}

		[Fact]
		public async Task LicenseCheckWithoutLicenseFileAsksForIt()
		{
			// The folder is fresh, so there is no licence file and exactly one error asking for it
			// is expected.
			await sjUtilities.LicenseCheckAsync("sjCapWeightedIntraday");

			var error = Assert.Single(sjUtilities.LicenseErrors);
			Assert.Equal("Please put your License File in " + Globals.UserDataDir + " and try again. Download it from licensing.example/licenses. Learn how at licensing.example/start.", error);
		}

		[Fact]
		public async Task LicenseCheckWithLicenseFileKeepsTheServersRefusal()
		{
			File.WriteAllText(Globals.UserDataDir + "ixtabex.license", "licence-text");
			// The expected machine id is the data folder path with backslashes, colons, spaces,
			// hyphens and dots removed. For example, C:\Temp\sj-1.x\ becomes CTempsj1x.
			string machineId = Globals.UserDataDir.Replace("\\", "").Replace(":", "").Replace(" ", "").Replace("-", "").Replace(".", "");

			await sjUtilities.LicenseCheckAsync("sjCapWeightedDaily");

			// The server logs fields in the order they were posted, so this pins both their values
			// and their order. The ip equals the SJ_ROUTE_ADDRESS that the fixture sets.
			Assert.Equal("POST /checkin.php license=licence-text machineId=" + machineId + " ip=127.0.0.1 product=sjCapWeightedDaily", server.LastRequest("POST /checkin.php"));
			Assert.Equal(2, sjUtilities.LicenseErrors.Count);
			Assert.DoesNotContain(sjUtilities.LicenseErrors, error => error.Contains("^") || error == "OK");
			Assert.Contains(sjUtilities.LicenseErrors, error => error.Contains("sjCapWeightedDaily") && error.Contains(machineId));
		}

		[Fact]
		public void LogAppendsALineAndPutWritesTheText()
		{
			sjUtilities.Log("first");
			sjUtilities.Log("second");
			sjUtilities.Put(Globals.UserDataDir + "put.txt", "some text");

			// Log appends CRLF-terminated lines to test.txt. The exact text holds only because the
			// fresh folder starts without that file.
			Assert.Equal("first\r\nsecond\r\n", File.ReadAllText(Globals.UserDataDir + "test.txt"));
			Assert.Equal("some text", File.ReadAllText(Globals.UserDataDir + "put.txt"));
		}

		[Fact]
		public void MarketDataComesFromTheServersFiles()
		{
			// The first touch of sjFund triggers its download. Reading the index list first makes
			// the count taken next a baseline.
			Assert.Equal("XLU,XLP,-XLK", sjUtilities.sjFund.IndexesDict["$DEFENSIVE"]);
			int downloads = server.Requests.Count(line => line.StartsWith("GET /data/"));

			// These numbers come from the server's data files.
			Assert.Equal(3400000000000, sjUtilities.sjFund.GetData("AAPL", "marketCap"));
			Assert.Equal(1.00, sjUtilities.sjFund.GetData("AAPL", "ttmDiv"));
			Assert.Equal(14900000000, sjUtilities.sjFund.GetData("AAPL", "sharesOut"));
			// An unknown ticker gives 0 rather than throwing.
			Assert.Equal(0, sjUtilities.sjFund.GetData("NOSUCHTICKER", "marketCap"));

			Assert.Equal(2, downloads);
			// The GetData calls above caused no further download.
			Assert.Equal(downloads, server.Requests.Count(line => line.StartsWith("GET /data/")));
		}

		[Fact]
		public void ParsingTakesCrlfText()
		{
			var data = sjUtilities.sjFund.InitializeData("AAPL,3,0.5,10\r\nMSFT,2,0,20\r\n");
			var indexes = sjUtilities.sjFund.InitializeIndexes("$LONG=AAPL,MSFT\r\n$PAIR=AAPL,-MSFT\r\n");

			Assert.Equal(new[] { "AAPL", "MSFT" }, data.Keys);
			// The columns are ticker, marketCap, ttmDiv and sharesOut, so "AAPL,3,0.5,10" gives
			// marketCap 3, ttmDiv 0.5 and sharesOut 10.
			Assert.Equal(3, data["AAPL"]["marketCap"]);
			Assert.Equal(0.5, data["AAPL"]["ttmDiv"]);
			Assert.Equal(20, data["MSFT"]["sharesOut"]);
			Assert.Equal("AAPL,MSFT", indexes["$LONG"]);
			Assert.Equal("AAPL,-MSFT", indexes["$PAIR"]);
			// A ticker given twice must throw ArgumentException, and here the lines end in LF
			// only.
			Assert.Throws<ArgumentException>(() => sjUtilities.sjFund.InitializeData("AAPL,3,0.5,10\nAAPL,3,0.5,10\n"));
		}

		[Fact]
		public async Task ReleasePostsTheLicenceAndTheCheckInsMachineId()
		{
			File.WriteAllText(Globals.UserDataDir + "ixtabex.license", "licence-text");

			await sjUtilities.LicenseCheckAsync("sjCapWeightedIntraday");
			await new sjUtilities().DeactivateLicenseAsync();

			// The release must reuse the machine id of the latest check-in and post only the
			// licence and that id.
			string machineId = Field(server.LastRequest("POST /checkin.php"), "machineId");
			Assert.Equal("POST /deactivate.php license=licence-text machineId=" + machineId, server.LastRequest("POST /deactivate.php"));
		}
	}
}
