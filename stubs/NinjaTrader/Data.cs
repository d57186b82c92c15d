// Stand-in for the NinjaTrader 8 platform (a host program that is not rebuilt here):
// only the surface that the files under src/ call, with plain bodies.
using System;
using NinjaTrader.Cbi;

namespace NinjaTrader.Data
{
	public enum MarketDataType { Last }

	public enum BarsPeriodType { Tick, Minute }

	public class Bars
	{
		public bool IsFirstBarOfSession { get; }
	}

	public class SessionIterator
	{
		public SessionIterator(Bars bars)
		{
		}

		public bool IsInSession(DateTime time, bool includesEndTimeStamp, bool isIntraday)
		{
			return true;
		}
	}

	public class MarketDataEventArgs
	{
		public Instrument Instrument { get; }
		public MarketDataType MarketDataType { get; }
		public double Price { get; }
		public DateTime Time { get; }
	}
}
