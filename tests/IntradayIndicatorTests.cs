/*
 * Checks that both indicator classes expand tickers in the same way, by calling their private
 * ProcessCoreIndexes through reflection and running each assertion against each instance.
 */
using System.Collections.Generic;
using System.Reflection;
using NinjaTrader.NinjaScript.Indicators.IxtaBex;
using NinjaTrader.NinjaScript.Indicators.IxtaBex.CoreIndicators;
using Xunit;

namespace Tests
{
	// The intraday cap-weighted indicator and its child expand '$' index shortcuts into members from
	// sjFund's index list, which the licence and data server's stand-in serves.
	[Collection("Licensing server")]
	public class IntradayIndicatorTests
	{
		/// <summary>
		/// Both tests loop over these two instances, so every assertion has to hold for each class.
		/// </summary>
		private static readonly object[] Indicators = { new sjCapIndexIntradayLibrary(), new sjCapWeightedIntraday() };

		private static List<string> ProcessCoreIndexes(object indicator, params string[] tickers)
		{
			// The method is private, so it is looked up by name with NonPublic | Instance; if it
			// is renamed, GetMethod returns null and Invoke throws.
			MethodInfo method = indicator.GetType().GetMethod("ProcessCoreIndexes", BindingFlags.NonPublic | BindingFlags.Instance);
			return (List<string>)method.Invoke(indicator, new object[] { new List<string>(tickers) });
		}

		[Fact]
		public void IndexShortcutsExpandIntoMembersWithTheIndexSignTimesTheMemberSign()
		{
			// $DEFENSIVE maps to XLU,XLP,-XLK, as the market data test shows. A leading '-' on the
			// shortcut flips each member's sign, so -$DEFENSIVE gives -XLU, -XLP and XLK.
			foreach (object indicator in Indicators)
				Assert.Equal(new[] { "AAPL", "XLU", "XLP", "-XLK", "-XLU", "-XLP", "XLK" }, ProcessCoreIndexes(indicator, "AAPL", "$DEFENSIVE", "-$DEFENSIVE"));
		}

		[Fact]
		public void AnUnknownIndexLeavesTheListAsEntered()
		{
			// An unknown shortcut stays in its place, unexpanded and not dropped.
			foreach (object indicator in Indicators)
				Assert.Equal(new[] { "AAPL", "$NOSUCH", "MSFT" }, ProcessCoreIndexes(indicator, "AAPL", "$NOSUCH", "MSFT"));
		}
	}
}
