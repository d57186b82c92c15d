// The calling side of the add-on, as the indicators use it: the licence check-in, market caps and
// index members, and the licence release.
// Usage: AddOnExample <product> <ticker or $index>...
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using NinjaTrader.Core;
using NinjaTrader.NinjaScript.AddOns;

namespace AddOnExample
{
	public static class Program
	{
		public static async Task<int> Main(string[] args)
		{
			if (args.Length == 0)
			{
				Console.Error.WriteLine("usage: AddOnExample <product> <ticker or $index>...");
				return 2;
			}

			await sjUtilities.LicenseCheckAsync(args[0]);
			if (sjUtilities.LicenseErrors.Count == 0)
				Console.WriteLine("licence: OK");
			foreach (string error in sjUtilities.LicenseErrors)
				Console.WriteLine("licence: " + error);

			foreach (string symbol in args.Skip(1))
			{
				if (symbol.StartsWith("$"))
				{
					string members;
					Console.WriteLine(symbol + ": " + (sjUtilities.sjFund.IndexesDict.TryGetValue(symbol, out members) ? members : "unknown index"));
				}
				else
				{
					Console.WriteLine(symbol + ": marketCap " + sjUtilities.sjFund.GetData(symbol, "marketCap")
						+ ", ttmDiv " + sjUtilities.sjFund.GetData(symbol, "ttmDiv")
						+ ", sharesOut " + sjUtilities.sjFund.GetData(symbol, "sharesOut"));
				}
			}

			if (File.Exists(Globals.UserDataDir + "ixtabex.license"))
			{
				await new sjUtilities().DeactivateLicenseAsync();
				Console.WriteLine("licence release sent");
			}
			return 0;
		}
	}
}
