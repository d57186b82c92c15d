// Stand-in for the NinjaTrader 8 platform (a host program that is not rebuilt here):
// only the surface that the files under src/ call, with plain bodies.
using System;
using NinjaTrader.Cbi;
using NinjaTrader.Data;

namespace NinjaTrader.NinjaScript
{
	public enum State { SetDefaults, Configure, Active, DataLoaded, Historical, Realtime, Terminated }

	public enum Calculate { OnBarClose, OnEachTick }

	public enum MaximumBarsLookBack { Infinite }

	[AttributeUsage(AttributeTargets.Property)]
	public class NinjaScriptPropertyAttribute : Attribute
	{
	}

	public static class NinjaScript
	{
		public static void Log(string message, LogLevel level)
		{
		}
	}

	public class Series<T>
	{
		public Series(NinjaScriptBase owner, MaximumBarsLookBack lookBack)
		{
		}

		/// <summary>
		/// In this stub, reads return default(T) and writes are dropped, whereas a NinjaTrader
		/// series stores one value per bar.
		/// </summary>
		public T this[int barsAgo]
		{
			get { return default(T); }
			set { }
		}

		public T GetValueAt(int barIndex)
		{
			return default(T);
		}

		/// <summary>
		/// This stub always returns false, whereas NinjaTrader reports whether a value was set for
		/// that bar.
		/// </summary>
		public bool IsValidDataPoint(int barsAgo)
		{
			return false;
		}

		public bool IsValidDataPointAt(int barIndex)
		{
			return false;
		}
	}

	public class NinjaScriptBase
	{
		public string Name { get; set; }
		public string Description { get; set; }
		public Calculate Calculate { get; set; }
		public MaximumBarsLookBack MaximumBarsLookBack { get; set; }
		public int BarsRequiredToPlot { get; set; }
		public bool IsSuspendedWhileInactive { get; set; }

		public State State { get; }
		public Bars Bars { get; }
		public Instrument Instrument { get; }
		public int BarsInProgress { get; }
		public int CurrentBar { get; }
		public int[] CurrentBars { get; }
		public bool[] IsTickReplays { get; }
		public Series<double> Close { get; }
		public Series<DateTime> Time { get; }
		public Series<DateTime>[] Times { get; }

		public void AddDataSeries(string instrumentName)
		{
		}

		public void AddDataSeries(string instrumentName, BarsPeriodType periodType, int period, MarketDataType marketDataType)
		{
		}

		public void ClearOutputWindow()
		{
		}

		public void Print(string message)
		{
		}

		public void Log(string message, LogLevel level)
		{
		}

		protected virtual void OnStateChange()
		{
		}

		protected virtual void OnBarUpdate()
		{
		}

		protected virtual void OnMarketData(MarketDataEventArgs marketDataUpdate)
		{
		}
	}

	public class AddOnBase
	{
		protected virtual void OnWindowDestroyed(System.Windows.Window window)
		{
		}
	}
}
