using System;
using System.IO;
using System.Threading.Tasks;
using NinjaTrader.Core;
using NinjaTrader.NinjaScript.AddOns;
using Xunit;

namespace Tests
{
	// sjUtilities keeps static state, so all of the add-on's tests stay in this one class.
	public class SjUtilitiesTests
	{
		private static string NewUserDataDir()
		{
			var dir = Path.Combine(Path.GetTempPath(), "sj-tests-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
			Directory.CreateDirectory(dir);
			return dir;
		}

		[Fact]
		public async Task LicenseCheckWithoutLicenseFileAsksForIt()
		{
			Globals.UserDataDir = NewUserDataDir();

			await sjUtilities.LicenseCheckAsync("sjCapWeightedIntraday");

			var error = Assert.Single(sjUtilities.LicenseErrors);
			Assert.Equal("Please put your License File in " + Globals.UserDataDir + " and try again. Download it from licensing.example/licenses. Learn how at licensing.example/start.", error);
		}
	}
}
