/*
 * Charts up to six user-defined weighted baskets of tickers as candles or lines in a separate
 * panel, optionally measured against a weighted comparison index. Configure turns the settings
 * into Basket and Index objects, adds a one-minute data series for each distinct ticker it uses,
 * and builds ProcessDict, which maps a ticker to the baskets that hold it; aliases and split
 * adjustments come from two text files in the user data folder. OnBarUpdate passes each series
 * update first to the index and then to the baskets. Each basket combines the latest price of
 * every member into a weighted return and folds it into per-bar OHLC in SjBarsDict, keyed by the
 * primary bar index. OnCalculateMinMax and OnRender read those bars to scale and draw candles,
 * lines, price labels, a zero line and info boxes, while any configuration or license error stops
 * calculation and shows the messages instead.
 */
#region Using declarations
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Windows.Media;
using System.Xml.Serialization;
using NinjaTrader.Cbi;
using NinjaTrader.Core;
using NinjaTrader.Data;
using NinjaTrader.Gui;
using NinjaTrader.Gui.Chart;
using NinjaTrader.NinjaScript;
using NinjaTrader.NinjaScript.DrawingTools;
using System.Timers;
using System.Threading;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using NinjaTrader.NinjaScript.AddOns;
using SharpDX;
#endregion

namespace NinjaTrader.NinjaScript.Indicators.IxtaBex
{
    /// <summary>
    /// Sets the order in which the property groups appear in the indicator's settings, Basket One
    /// through Six and then Index Settings, whatever order the attributes are written in.
    /// </summary>
    [CategoryOrder("Basket Four", 4)]
    [CategoryOrder("Basket Three", 3)]
    [CategoryOrder("Basket One", 1)]
	[CategoryOrder("Basket Five", 5)]
	[CategoryOrder("Basket Six", 6)]
	[CategoryOrder("Index Settings", 7)]
	[CategoryOrder("Basket Two", 2)]
	public class sjCustomWeightedDaily : Indicator
	{
		#region Child Classes
		/// <summary>
		/// State for one ticker inside one basket or the comparison index. Each basket and the
		/// index builds its own instances in Configure, so the same ticker in two baskets keeps two
		/// separate StartValues.
		/// </summary>
		private class Symbol
		{
			public Symbol(string ticker, double weight, double ignoreTicksThresh)
			{
				Ticker = ticker;
				isFirstTick = true;
				Weight = weight;
				IgnoreTicksThresh = ignoreTicksThresh;
			}

			private bool isFirstTick { get; set; }
			public string Ticker { get; set; }
			public double Last { get; set; }
			public double Weight { get; set; }
			public double StartValue { get; set; }
			public double IgnoreTicksThresh { get; set; }
			/// <summary>
			/// SplitMultiplier, SplitDate and HasSplit are copied from SplitsDict in Configure;
			/// HasSplit stays false for tickers the splits file does not list.
			/// </summary>
			public double SplitMultiplier { get; set; }
			public DateTime SplitDate { get; set; }
			public bool HasSplit { get; set; }

			/// <summary>
			/// The first price that arrives while StartValue is still 0 becomes the base for every
			/// later return and is never replaced, so the base is the first bar that reaches this
			/// object. Callers pass prices that are already split-adjusted.
			/// </summary>
			public void SetLast (double price)
			{
				if (StartValue == 0)
				{
					StartValue = price;
					isFirstTick = false;
				}

				Last = price;
			}

			private bool InsideThreshold(double prev, double last)
			{
				var tickDiff = Math.Abs(last - prev);
				var percentDiff = tickDiff / Last * 100;

				if (percentDiff > IgnoreTicksThresh) return false;

				return true;
			}
		}

		/// <summary>
		/// One parsed line of the splits file: the moment after which prices are multiplied, and
		/// the factor.
		/// </summary>
		private class Split
		{
			public Split(DateTime splitDate, double splitMultiplier)
			{
				SplitDate = splitDate;
				SplitMultiplier = splitMultiplier;
			}

			public double SplitMultiplier { get; set; }
			public DateTime SplitDate { get; set; }
		}

		/// <summary>
		/// Open, high, low and close of a basket's computed value over one primary bar, stored in
		/// SjBarsDict under that bar's index.
		/// </summary>
		private class SjBars
		{
			public SjBars()
			{
				IsFirstTick = true;
			}

			public double Open { get; set; }
			public double High { get; set; }
			public double Low { get; set; }
			public double Close { get; set; }
			public bool IsFirstTick  { get; set; }

			/// <summary>
			/// The first value fills all four fields; later ones only widen High and Low and move
			/// Close. For values 0.5, 0.8, 0.2 and 0.6 the bar ends as O 0.5, H 0.8, L 0.2, C 0.6.
			/// </summary>
			public void ProcessTick(double price)
			{
				if (IsFirstTick)
				{
					Open = price;
					High = price;
					Low = price;
					Close = price;
					IsFirstTick = false;
				}
				else
				{
					High = price > High ? price : High;
					Low = price < Low ? price : Low;
					Close = price;
				}
			}
		}

		/// <summary>
		/// Settings and running state for one basket. The BasOne to BasSix properties read and
		/// write the display fields, while Configure and OnBarUpdate fill Symbols, WeightsDict and
		/// the per-time price dictionaries.
		/// </summary>
		private class Basket
		{
			public Basket(string name, int key, string tickerList, string weightsList, bool show, Brush upCandleBrush, Brush downCandleBrush, Brush labelTextBrush, float opacity, int lineWidth)
			{
				Key = key;
				Show = show;
				UpCandleBrush = upCandleBrush;
				DownCandleBrush = downCandleBrush;
				// Border brush and width are not constructor arguments; they start as black and 1
				// and change only through the Border properties.
				BorderBrush = Brushes.Black;
				BorderWidth = 1;
				Opacity = opacity;
				DrawLabel = true;
				LabelTextBrush = labelTextBrush;
				TickerList = tickerList;
				WeightsList = weightsList;
				DrawInfoBox = true;
				Name = name;
				// A RelSizeIndex of 1 makes drawInfoBox leave out its REL.IDX row.
				RelSizeIndex = 1;
				AdditionalInfoBoxRows = 0;
				LineWidth = lineWidth;
			}

			public string TickerList { get; set; }
			public string WeightsList { get; set; }
			public string Name { get; set; }
			public int Key { get; set; }
			public int LineWidth { get; set; }
			public bool Show { get; set; }
			public bool DrawInfoBox { get; set; }
			public Brush UpCandleBrush { get; set; }
			public Brush DownCandleBrush { get; set; }
			public Brush BorderBrush { get; set; }
			public float Opacity { get; set; }
			public int BorderWidth { get; set; }
			public bool DrawLabel { get; set; }
			public Brush LabelTextBrush { get; set; }
			public double RelSizeIndex { get; set; }
			public int AdditionalInfoBoxRows { get; set; }
			private int count { get; set; }
			/// <summary>
			/// Keyed by the primary bar index passed as barNo; OnRender and OnCalculateMinMax look
			/// bars up by chart bar index, so both must use the same numbering.
			/// </summary>
			public Dictionary<int, SjBars> SjBarsDict = new Dictionary<int, SjBars>();
			/// <summary>
			/// Keyed by the stripped, upper-case ticker. Its count is the number of prices a time
			/// slot must hold before a value is computed.
			/// </summary>
			public Dictionary<string, Symbol> Symbols = new Dictionary<string, Symbol>();
			/// <summary>
			/// Signed weight per ticker; drawInfoBox prints one row per entry and OnRender sizes
			/// the box from its count.
			/// </summary>
			public Dictionary<string, double> WeightsDict = new Dictionary<string, double>();
			/// <summary>
			/// Latest split-adjusted price of each member, grouped by time slot. A value can be
			/// computed for a slot only when it holds a price for every member.
			/// </summary>
			public Dictionary<DateTime, Dictionary<string, double>> SymbolsLastsDict = new Dictionary<DateTime, Dictionary<string, double>>();
			/// <summary>
			/// Once RealTimeInitialized is set, every later tick is filed under
			/// TimeAtRealTimeTransition instead of its own time.
			/// </summary>
			public DateTime TimeAtRealTimeTransition { get; set; }
			public bool RealTimeInitialized { get; set; }

			/// <summary>
			/// Handles one price from one member series. It adjusts for splits and records the
			/// price under a time slot. Once the slot is complete it computes the weighted return
			/// and folds it into the bar for barNo, relative to the index when one is active.
			/// </summary>
			public void ProcessTick(string ticker, double price, DateTime time, int barNo, double tickThresh, double indexLast, bool indexActive, string state)
			{
				// Prices after the split time are scaled by the multiplier. With a multiplier of
				// 4, a price of 25 after SplitDate counts as 100, on the same scale as a
				// StartValue taken before the split. The comparison is strict, so a bar stamped
				// exactly at SplitDate is not scaled.
				if (Symbols[ticker].HasSplit && time > Symbols[ticker].SplitDate)
				{
					price *= Symbols[ticker].SplitMultiplier;
				}
				Symbols[ticker].SetLast(price);

				// Created before any value is known; OnCalculateMinMax ignores its zero High and
				// Low until the first value arrives.
				if(!SjBarsDict.ContainsKey(barNo))
				{
					SjBarsDict.Add(barNo, new SjBars());
				}

				//Checks for realtime state switch, to insert correct time
				if (!RealTimeInitialized)
				{
					// Before real time each distinct bar time gets its own slot, so in history a
					// value forms only for minutes in which every member has a bar.
					if(!SymbolsLastsDict.ContainsKey(time))
					{
						SymbolsLastsDict.Add(time, new Dictionary<string, double>());
					}
					// The state string comes from State.ToString() in OnBarUpdate. The first
					// real-time tick fixes the slot key. From then on one shared slot keeps the
					// newest price of each member, so every real-time tick can produce a value
					// without all members printing at the same time.
					if (state == "Realtime")
					{
						TimeAtRealTimeTransition = time;
						RealTimeInitialized = true;
					}
				}
				// ForceProcessTick applies the same substitution, so both methods read the same
				// slot.
				time = RealTimeInitialized ? TimeAtRealTimeTransition : time;
				SymbolsLastsDict[time][ticker] = price;
				
				// Count reaches Symbols.Count only when every member has a price in this slot. The
				// indexer assignment above overwrites rather than adds, so repeated ticks for one
				// member do not raise the count.
				if (SymbolsLastsDict[time].Count == Symbols.Count)
				{
					double value = 0;
					foreach (var sym in Symbols)
					{
						// Each member adds its return since StartValue times its weight. MSFT
						// going 100 to 102 at weight 50 adds 0.02 x 50 = 1.0, and AAPL going 200
						// to 198 at weight 50 adds -0.01 x 50 = -0.5, so the basket value is 0.5,
						// a percent when weights sum to 100. A negative weight turns a rise into a
						// negative contribution.
						value += (SymbolsLastsDict[time][sym.Key] - sym.Value.StartValue) / sym.Value.StartValue * sym.Value.Weight;
					}
					
					// With an active index the basket is plotted as its return minus the index
					// return for the same time. double.MinValue from Index.GetLast means the index
					// has no complete value for that time, and the tick is dropped rather than
					// plotted unadjusted.
					if(indexActive)
					{
						if (indexLast != double.MinValue)
						{
							SjBarsDict[barNo].ProcessTick(value - indexLast);
						}
					} else {
						// Without an index the raw weighted return is plotted.
						SjBarsDict[barNo].ProcessTick(value);
					}
				}
			}

			/// <summary>
			/// Recomputes the basket value for a time slot after the index has updated, using
			/// member prices already stored, so a bar also moves when only the index changes. It
			/// never adds prices, and it returns without effect when no member has reported for the
			/// slot.
			/// </summary>
			public void ForceProcessTick(DateTime time, int barNo, double indexLast)
			{
				if(!SjBarsDict.ContainsKey(barNo))
				{
					SjBarsDict.Add(barNo, new SjBars());
				}

				//Checks for realtime state switch, to insert correct time
				time = RealTimeInitialized ? TimeAtRealTimeTransition : time;

				//If empty
				if(!SymbolsLastsDict.ContainsKey(time)) return;

				// Same completeness rule and formula as ProcessTick. The result is always taken
				// relative to indexLast, because OnBarUpdate calls this only for tickers in the
				// index, and an inactive index has no symbols.
				if (SymbolsLastsDict[time].Count == Symbols.Count)
				{
					double value = 0;
					foreach (var sym in Symbols)
					{
						value += (SymbolsLastsDict[time][sym.Key] - sym.Value.StartValue) / sym.Value.StartValue * sym.Value.Weight;
					}
					
					if (indexLast != double.MinValue)
					{
						SjBarsDict[barNo].ProcessTick(value - indexLast);
					}
				}
			}
		}

		/// <summary>
		/// Weighted comparison index built from ComparisonTickers. It records a complete weighted
		/// return per time in LastsDict, which baskets subtract from their own value.
		/// </summary>
		private class Index
		{
			public Dictionary<string, Symbol> Symbols = new Dictionary<string, Symbol>();
			public Dictionary<int, SjBars> SjBarsDict = new Dictionary<int, SjBars>();
			public Dictionary<string, double> WeightsDict = new Dictionary<string, double>();
			public Dictionary<DateTime, Dictionary<string, double>> SymbolsLastsDict = new Dictionary<DateTime, Dictionary<string,double>>();
			/// <summary>
			/// Weighted return per time, written only for times at which every index member has a
			/// price; GetLast reads it.
			/// </summary>
			public Dictionary<DateTime, double> LastsDict = new Dictionary<DateTime, double>();

			public Index(string tickerList, string name, bool active)
			{
				TickerList = tickerList;
				DrawInfoBox = true;
				Name = name;
				RelSizeSpx = 0;
				RelSizeNdx = 0;
				AdditionalInfoBoxRows = 0;
				Active = active;
			}

			public bool Active { get; set; }
			public bool DrawInfoBox { get; set; }
			public string TickerList { get; set; }
			public string Name { get; set; }
			public double TotalCap { get; set; }
			public double RelSizeSpx { get; set; }
			public double RelSizeNdx { get; set; }
			public int AdditionalInfoBoxRows { get; set; }
			
			/// <summary>
			/// Returns the index value stored for exactly this time, or double.MinValue as a
			/// no-value marker that the basket methods test before subtracting.
			/// </summary>
			public double GetLast (DateTime time)
			{
				var last = double.MinValue;

				if (LastsDict.ContainsKey(time))
				{
					last = LastsDict[time];
				}

				return last;
			}

			/// <summary>
			/// Same split and StartValue handling and the same weighted-return formula as
			/// Basket.ProcessTick. Here slots are always keyed by the tick's own time, in real time
			/// too, and the result goes into LastsDict instead of bars.
			/// </summary>
			public void ProcessTick(string ticker, double price, DateTime time, int barNo, double tickThresh)
			{
				if (Symbols[ticker].HasSplit && time > Symbols[ticker].SplitDate)
				{
					price *= Symbols[ticker].SplitMultiplier;
				}
				Symbols[ticker].SetLast(price);

				// Adds or overwrites this member's price in the slot for time, creating the slot
				// on first use.
				if (SymbolsLastsDict.ContainsKey(time))
				{
					if (SymbolsLastsDict[time].ContainsKey(ticker))
					{
						SymbolsLastsDict[time][ticker] = price;
					} else {
						SymbolsLastsDict[time].Add(ticker, price);
					}
				} else {
					var tempDict = new Dictionary<string, double>();
					tempDict.Add(ticker, price);
					SymbolsLastsDict.Add(time, tempDict);
				}

				if (SymbolsLastsDict[time].Count == Symbols.Count)
				{
					double value = 0;
					foreach (var sym in Symbols)
					{
						value += (SymbolsLastsDict[time][sym.Key] - sym.Value.StartValue) / sym.Value.StartValue * sym.Value.Weight;
					}
					
					// Overwrites any earlier value for the same time, so the last complete update
					// wins. Example: a single member SPY at weight 100 with StartValue 400 and
					// price 404 gives 0.01 x 100 = 1.0.
					LastsDict[time] = value;
				}
			}
		}
		#endregion

		#region Variables		
		/// <summary>
		/// Primary bar index that incoming ticks are assigned to; OnBarUpdate recomputes it before
		/// every use.
		/// </summary>
		int activeBar = -1;
		private SessionIterator sessionIterator;
		Brush axisColor;
		private bool isFirstTick = true;
		Brush zeroLineBrush;
		bool drawZeroLine = false;
		/// <summary>
		/// Configuration errors; a non-empty list makes OnBarUpdate draw them and skip all
		/// calculation.
		/// </summary>
		List<string> AppErrors = new List<string>();
		/// <summary>
		/// Keys of baskets with Show on, in BasketsDict order; OnRender and OnCalculateMinMax
		/// iterate these.
		/// </summary>
		List<int> VisibleBaskets = new List<int>();
		/// <summary>
		/// Keys of shown baskets whose DrawLabel is on; OnRender draws a price tag for each.
		/// </summary>
		List<int> LabelBaskets = new List<int>();
		/// <summary>
		/// Keys of shown baskets with DrawInfoBox on, kept in ascending order, which is their
		/// top-to-bottom stacking order in OnRender.
		/// </summary>
		List<int> InfoBoxBaskets = new List<int>();
		/// <summary>
		/// Keys 1 to 6 map to the six baskets; SetDefaults fills them and the property wrappers
		/// address them by fixed key.
		/// </summary>
		Dictionary<int, Basket> BasketsDict = new Dictionary<int, Basket>();
		/// <summary>
		/// Created in Configure: an active Index when ComparisonTickers is not blank, otherwise an
		/// inactive one with no symbols and no info box.
		/// </summary>
		Index index;
		/// <summary>
		/// Maps a stripped ticker to the keys of every shown basket holding it, so one series
		/// update can feed several baskets.
		/// </summary>
		Dictionary<string, List<int>> ProcessDict = new Dictionary<string, List<int>>();
		/// <summary>
		/// Split data keyed by the ticker exactly as written in the splits file. Lookups use
		/// stripped upper-case tickers, so the match is case-sensitive.
		/// </summary>
		Dictionary<string, Split> SplitsDict = new Dictionary<string, Split>();
		/// <summary>
		/// UI-thread timer created in the Historical state and stopped in Terminated.
		/// </summary>
		private System.Windows.Threading.DispatcherTimer Timer;
		#endregion

		#region Properties
		
		/// <summary>
		/// Each BasOne property reads and writes BasketsDict[1] directly, and the six groups differ
		/// only in the key. Because these wrappers index the dictionary, it must already hold keys
		/// 1 to 6, which SetDefaults adds.
		/// </summary>
		[Display(Name="Show Basket One", Order=0, GroupName="Basket One")]
        public bool BasOneShow
        {
			get { return BasketsDict[1].Show; }
			set { BasketsDict[1].Show = value; }
        }
		
		[Display(Name="Name", Order=10, GroupName="Basket One")]
        public string BasOneName
        {
			get { return BasketsDict[1].Name; }
			set { BasketsDict[1].Name = value; }
        }
		
		/// <summary>
		/// Configure parses this text: it splits on commas, applies aliases, trims and upper-cases
		/// each entry, and reads a leading '-' as a negative weight for that ticker.
		/// </summary>
		[Display(Name="Symbols (Comma Separated)", Order=20, GroupName="Basket One")]
        public string BasOneTickerList
        {
			get { return BasketsDict[1].TickerList; }
			set { BasketsDict[1].TickerList = value; }
        }
		
		/// <summary>
		/// One number per ticker in the same order; a count mismatch is reported and the basket is
		/// skipped.
		/// </summary>
		[Display(Name="Weights (Comma Separated)", Order=25, GroupName="Basket One")]
        public string BasOneWeightsList
        {
			get { return BasketsDict[1].WeightsList; }
			set { BasketsDict[1].WeightsList = value; }
        }

		/// <summary>
		/// Brush properties are excluded from XML; the hidden Serialize string property beside each
		/// one carries its value instead.
		/// </summary>
		[XmlIgnore]
		[Display(Name="Up Candle", GroupName="Basket One", Order=50)]
        public Brush BasOneUpCandleBrush
        {
			get { return BasketsDict[1].UpCandleBrush; }
			set { 
				BasketsDict[1].UpCandleBrush = value;
				// When the brush given is frozen, a clone is stored and frozen again, so the
				// stored object is a separate frozen copy; an unfrozen brush is stored as given.
				if (BasketsDict[1].UpCandleBrush != null && BasketsDict[1].UpCandleBrush.IsFrozen) { BasketsDict[1].UpCandleBrush = BasketsDict[1].UpCandleBrush.Clone(); BasketsDict[1].UpCandleBrush.Freeze(); }
			}
        }
		/// <summary>
		/// Hidden from the property grid; converts the brush to and from text with NinjaTrader's
		/// Serialize helpers for saving. Its setter stores the result directly, without the
		/// clone-and-freeze step.
		/// </summary>
		[Browsable(false)]
        public string BasOneUpCandleBrushSerialize
        {
			get { return Serialize.BrushToString(BasketsDict[1].UpCandleBrush); }
			set { BasketsDict[1].UpCandleBrush = Serialize.StringToBrush(value); }
        }
		
		[XmlIgnore]
		[Display(Name="Down Candle", GroupName="Basket One", Order=60)]
        public Brush BasOneDownCandleBrush
        {
			get { return BasketsDict[1].DownCandleBrush; }
			set { 
				BasketsDict[1].DownCandleBrush = value;
				if (BasketsDict[1].DownCandleBrush != null && BasketsDict[1].DownCandleBrush.IsFrozen) { BasketsDict[1].DownCandleBrush = BasketsDict[1].DownCandleBrush.Clone(); BasketsDict[1].DownCandleBrush.Freeze(); }
			}
        }
		[Browsable(false)]
        public string BasOneDownCandleBrushSerialize
        {
			get { return Serialize.BrushToString(BasketsDict[1].DownCandleBrush); }
			set { BasketsDict[1].DownCandleBrush = Serialize.StringToBrush(value); }
        }
		
		[XmlIgnore]
		[Display(Name="Border", GroupName="Basket One", Order=70)]
        public Brush BasOneBorderBrush
        {
			get { return BasketsDict[1].BorderBrush; }
			set { 
				BasketsDict[1].BorderBrush = value; 
				if (BasketsDict[1].BorderBrush != null && BasketsDict[1].BorderBrush.IsFrozen) { BasketsDict[1].BorderBrush = BasketsDict[1].BorderBrush.Clone(); BasketsDict[1].BorderBrush.Freeze(); }
			}
        }
		[Browsable(false)]
        public string BasOneBorderBrushSerialize
        {
			get { return Serialize.BrushToString(BasketsDict[1].BorderBrush); }
			set { BasketsDict[1].BorderBrush = Serialize.StringToBrush(value); }
        }
		
		/// <summary>
		/// drawCandle uses this as the stroke width for the candle outline, doji line and wicks.
		/// </summary>
		[Range(0, 4)]
		[Display(Name="Border Width", GroupName="Basket One", Order=80)]
        public int BasOneBorderWidth
        {
			get { return BasketsDict[1].BorderWidth; }
			set { BasketsDict[1].BorderWidth = value; }
        }
		
		[Display(Name="Draw Label", Order=90, GroupName="Basket One")]
        public bool BasOneDrawLabel
        {
			get { return BasketsDict[1].DrawLabel; }
			set { BasketsDict[1].DrawLabel = value; }
        }
		
		[XmlIgnore]
		[Display(Name="Label Text Color", GroupName="Basket One", Order=100)]
        public Brush BasOneLabelTextBrush
        {
			get { return BasketsDict[1].LabelTextBrush; }
			set { 
				BasketsDict[1].LabelTextBrush = value;
				if (BasketsDict[1].LabelTextBrush != null && BasketsDict[1].LabelTextBrush.IsFrozen) { BasketsDict[1].LabelTextBrush = BasketsDict[1].LabelTextBrush.Clone(); BasketsDict[1].LabelTextBrush.Freeze(); }
			}
        }
		
		[Display(Name="Draw InfoBox", Order=110, GroupName="Basket One")]
        public bool BasOneDrawInfoBox
        {
			get { return BasketsDict[1].DrawInfoBox; }
			set { BasketsDict[1].DrawInfoBox = value; }
        }
		[Browsable(false)]
        public string BasOneLabelTextBrushSerialize
        {
			get { return Serialize.BrushToString(BasketsDict[1].LabelTextBrush); }
			set { BasketsDict[1].LabelTextBrush = Serialize.StringToBrush(value); }
        }
		
		/// <summary>
		/// Entered as 0 to 100 and scaled by 0.01 in OnRender to the 0 to 1 opacity that Direct2D
		/// brushes take. It applies to candle body and border, not to line mode.
		/// </summary>
		[Range(0, 100)]
		[Display(Name="Opacity", GroupName="Basket One", Order=120)]
        public float BasOneOpacity
        {
			get { return BasketsDict[1].Opacity; }
			set { BasketsDict[1].Opacity = value; }
        }
		
		[Display(Name="Line Width (0 = Candle)", GroupName="Basket One", Order=130, Description="Setting this to something other than 0 will draw a line of that width instead of a Candle. The color will be dictated by the Up Candle color.")]
		[Range(0, 5)]
        public int BasOneLineWidth
        {
			get { return BasketsDict[1].LineWidth; }
			set { BasketsDict[1].LineWidth = value; }
        }
		
		/// <summary>
		/// Basket Two properties mirror Basket One, bound to BasketsDict[2].
		/// </summary>
		[Display(Name="Show Basket Two", Order=0, GroupName="Basket Two")]
        public bool BasTwoShow
        {
			get { return BasketsDict[2].Show; }
			set { BasketsDict[2].Show = value; }
        }
		
		[Display(Name="Name", Order=10, GroupName="Basket Two")]
        public string BasTwoName
        {
			get { return BasketsDict[2].Name; }
			set { BasketsDict[2].Name = value; }
        }
		
		[Display(Name="Symbols (Comma Separated)", Order=20, GroupName="Basket Two")]
        public string BasTwoTickerList
        {
			get { return BasketsDict[2].TickerList; }
			set { BasketsDict[2].TickerList = value; }
        }
		
		[Display(Name="Weights (Comma Separated)", Order=25, GroupName="Basket Two")]
        public string BasTwoWeightsList
        {
			get { return BasketsDict[2].WeightsList; }
			set { BasketsDict[2].WeightsList = value; }
        }

		[XmlIgnore]
		[Display(Name="Up Candle", GroupName="Basket Two", Order=50)]
        public Brush BasTwoUpCandleBrush
        {
			get { return BasketsDict[2].UpCandleBrush; }
			set { 
				BasketsDict[2].UpCandleBrush = value;
				if (BasketsDict[2].UpCandleBrush != null && BasketsDict[2].UpCandleBrush.IsFrozen) { BasketsDict[2].UpCandleBrush = BasketsDict[2].UpCandleBrush.Clone(); BasketsDict[2].UpCandleBrush.Freeze(); }
			}
        }
		[Browsable(false)]
        public string BasTwoUpCandleBrushSerialize
        {
			get { return Serialize.BrushToString(BasketsDict[2].UpCandleBrush); }
			set { BasketsDict[2].UpCandleBrush = Serialize.StringToBrush(value); }
        }
		
		[XmlIgnore]
		[Display(Name="Down Candle", GroupName="Basket Two", Order=60)]
        public Brush BasTwoDownCandleBrush
        {
			get { return BasketsDict[2].DownCandleBrush; }
			set { 
				BasketsDict[2].DownCandleBrush = value;
				if (BasketsDict[2].DownCandleBrush != null && BasketsDict[2].DownCandleBrush.IsFrozen) { BasketsDict[2].DownCandleBrush = BasketsDict[2].DownCandleBrush.Clone(); BasketsDict[2].DownCandleBrush.Freeze(); }
			}
        }
		[Browsable(false)]
        public string BasTwoDownCandleBrushSerialize
        {
			get { return Serialize.BrushToString(BasketsDict[2].DownCandleBrush); }
			set { BasketsDict[2].DownCandleBrush = Serialize.StringToBrush(value); }
        }

		[XmlIgnore]
		[Display(Name="Border", GroupName="Basket Two", Order=70)]
        public Brush BasTwoBorderBrush
        {
			get { return BasketsDict[2].BorderBrush; }
			set { 
				BasketsDict[2].BorderBrush = value; 
				if (BasketsDict[2].BorderBrush != null && BasketsDict[2].BorderBrush.IsFrozen) { BasketsDict[2].BorderBrush = BasketsDict[2].BorderBrush.Clone(); BasketsDict[2].BorderBrush.Freeze(); }
			}
        }
		[Browsable(false)]
        public string BasTwoBorderBrushSerialize
        {
			get { return Serialize.BrushToString(BasketsDict[2].BorderBrush); }
			set { BasketsDict[2].BorderBrush = Serialize.StringToBrush(value); }
        }

		[Range(0, 4)]
		[Display(Name="Border Width", GroupName="Basket Two", Order=80)]
        public int BasTwoBorderWidth
        {
			get { return BasketsDict[2].BorderWidth; }
			set { BasketsDict[2].BorderWidth = value; }
        }

		[Display(Name="Draw Label", Order=90, GroupName="Basket Two")]
        public bool BasTwoDrawLabel
        {
			get { return BasketsDict[2].DrawLabel; }
			set { BasketsDict[2].DrawLabel = value; }
        }

		[XmlIgnore]
		[Display(Name="Label Text Color", GroupName="Basket Two", Order=100)]
        public Brush BasTwoLabelTextBrush
        {
			get { return BasketsDict[2].LabelTextBrush; }
			set { 
				BasketsDict[2].LabelTextBrush = value;
				if (BasketsDict[2].LabelTextBrush != null && BasketsDict[2].LabelTextBrush.IsFrozen) { BasketsDict[2].LabelTextBrush = BasketsDict[2].LabelTextBrush.Clone(); BasketsDict[2].LabelTextBrush.Freeze(); }
			}
        }
		[Display(Name="Draw InfoBox", Order=110, GroupName="Basket Two")]
        public bool BasTwoDrawInfoBox
        {
			get { return BasketsDict[2].DrawInfoBox; }
			set { BasketsDict[2].DrawInfoBox = value; }
        }
		[Browsable(false)]
        public string BasTwoLabelTextBrushSerialize
        {
			get { return Serialize.BrushToString(BasketsDict[2].LabelTextBrush); }
			set { BasketsDict[2].LabelTextBrush = Serialize.StringToBrush(value); }
        }

		[Range(0, 100)]
		[Display(Name="Opacity", GroupName="Basket Two", Order=120)]
        public float BasTwoOpacity
        {
			get { return BasketsDict[2].Opacity; }
			set { BasketsDict[2].Opacity = value; }
        }

		[Range(0, 5)]
		[Display(Name="Line Width (0 = Candle)", GroupName="Basket Two", Order=130, Description="Setting this to something other than 0 will draw a line of that width instead of a Candle. The color will be dictated by the Up Candle color.")]
        public int BasTwoLineWidth
        {
			get { return BasketsDict[2].LineWidth; }
			set { BasketsDict[2].LineWidth = value; }
        }
		
		/// <summary>
		/// Basket Three properties mirror Basket One, bound to BasketsDict[3].
		/// </summary>
		[Display(Name="Show Basket Three", Order=0, GroupName="Basket Three")]
        public bool BasThreeShow
        {
			get { return BasketsDict[3].Show; }
			set { BasketsDict[3].Show = value; }
        }
		
		[Display(Name="Name", Order=10, GroupName="Basket Three")]
        public string BasThreeName
        {
			get { return BasketsDict[3].Name; }
			set { BasketsDict[3].Name = value; }
        }
		
		[Display(Name="Symbols (Comma Separated)", Order=20, GroupName="Basket Three")]
        public string BasThreeTickerList
        {
			get { return BasketsDict[3].TickerList; }
			set { BasketsDict[3].TickerList = value; }
        }
		
		[Display(Name="Weights (Comma Separated)", Order=25, GroupName="Basket Three")]
        public string BasThreeWeightsList
        {
			get { return BasketsDict[3].WeightsList; }
			set { BasketsDict[3].WeightsList = value; }
        }

		[XmlIgnore]
		[Display(Name="Up Candle", GroupName="Basket Three", Order=50)]
        public Brush BasThreeUpCandleBrush
        {
			get { return BasketsDict[3].UpCandleBrush; }
			set { 
				BasketsDict[3].UpCandleBrush = value;
				if (BasketsDict[3].UpCandleBrush != null && BasketsDict[3].UpCandleBrush.IsFrozen) { BasketsDict[3].UpCandleBrush = BasketsDict[3].UpCandleBrush.Clone(); BasketsDict[3].UpCandleBrush.Freeze(); }
			}
        }
		[Browsable(false)]
        public string BasThreeUpCandleBrushSerialize
        {
			get { return Serialize.BrushToString(BasketsDict[3].UpCandleBrush); }
			set { BasketsDict[3].UpCandleBrush = Serialize.StringToBrush(value); }
        }
		
		[XmlIgnore]
		[Display(Name="Down Candle", GroupName="Basket Three", Order=60)]
        public Brush BasThreeDownCandleBrush
        {
			get { return BasketsDict[3].DownCandleBrush; }
			set { 
				BasketsDict[3].DownCandleBrush = value;
				if (BasketsDict[3].DownCandleBrush != null && BasketsDict[3].DownCandleBrush.IsFrozen) { BasketsDict[3].DownCandleBrush = BasketsDict[3].DownCandleBrush.Clone(); BasketsDict[3].DownCandleBrush.Freeze(); }
			}
        }
		[Browsable(false)]
        public string BasThreeDownCandleBrushSerialize
        {
			get { return Serialize.BrushToString(BasketsDict[3].DownCandleBrush); }
			set { BasketsDict[3].DownCandleBrush = Serialize.StringToBrush(value); }
        }
		
		[XmlIgnore]
		[Display(Name="Border", GroupName="Basket Three", Order=70)]
        public Brush BasThreeBorderBrush
        {
			get { return BasketsDict[3].BorderBrush; }
			set { 
				BasketsDict[3].BorderBrush = value; 
				if (BasketsDict[3].BorderBrush != null && BasketsDict[3].BorderBrush.IsFrozen) { BasketsDict[3].BorderBrush = BasketsDict[3].BorderBrush.Clone(); BasketsDict[3].BorderBrush.Freeze(); }
			}
        }
		[Browsable(false)]
        public string BasThreeBorderBrushSerialize
        {
			get { return Serialize.BrushToString(BasketsDict[3].BorderBrush); }
			set { BasketsDict[3].BorderBrush = Serialize.StringToBrush(value); }
        }
		
		[Range(0, 4)]
		[Display(Name="Border Width", GroupName="Basket Three", Order=80)]
        public int BasThreeBorderWidth
        {
			get { return BasketsDict[3].BorderWidth; }
			set { BasketsDict[3].BorderWidth = value; }
        }
		
		[Display(Name="Draw Label", Order=90, GroupName="Basket Three")]
        public bool BasThreeDrawLabel
        {
			get { return BasketsDict[3].DrawLabel; }
			set { BasketsDict[3].DrawLabel = value; }
        }
		
		[XmlIgnore]
		[Display(Name="Label Text Color", GroupName="Basket Three", Order=100)]
        public Brush BasThreeLabelTextBrush
        {
			get { return BasketsDict[3].LabelTextBrush; }
			set { 
				BasketsDict[3].LabelTextBrush = value;
				if (BasketsDict[3].LabelTextBrush != null && BasketsDict[3].LabelTextBrush.IsFrozen) { BasketsDict[3].LabelTextBrush = BasketsDict[3].LabelTextBrush.Clone(); BasketsDict[3].LabelTextBrush.Freeze(); }
			}
        }
		
		[Display(Name="Draw InfoBox", Order=110, GroupName="Basket Three")]
        public bool BasThreeDrawInfoBox
        {
			get { return BasketsDict[3].DrawInfoBox; }
			set { BasketsDict[3].DrawInfoBox = value; }
        }
		[Browsable(false)]
        public string BasThreeLabelTextBrushSerialize
        {
			get { return Serialize.BrushToString(BasketsDict[3].LabelTextBrush); }
			set { BasketsDict[3].LabelTextBrush = Serialize.StringToBrush(value); }
        }
		
		[Range(0, 100)]
		[Display(Name="Opacity", GroupName="Basket Three", Order=120)]
        public float BasThreeOpacity
        {
			get { return BasketsDict[3].Opacity; }
			set { BasketsDict[3].Opacity = value; }
        }
		
		[Display(Name="Line Width (0 = Candle)", GroupName="Basket Three", Order=130, Description="Setting this to something other than 0 will draw a line of that width instead of a Candle. The color will be dictated by the Up Candle color.")]
		[Range(0, 5)]
        public int BasThreeLineWidth
        {
			get { return BasketsDict[3].LineWidth; }
			set { BasketsDict[3].LineWidth = value; }
        }
		
		/// <summary>
		/// Basket Four properties mirror Basket One, bound to BasketsDict[4].
		/// </summary>
		[Display(Name="Show Basket Four", Order=0, GroupName="Basket Four")]
        public bool BasFourShow
        {
			get { return BasketsDict[4].Show; }
			set { BasketsDict[4].Show = value; }
        }
		
		[Display(Name="Name", Order=10, GroupName="Basket Four")]
        public string BasFourName
        {
			get { return BasketsDict[4].Name; }
			set { BasketsDict[4].Name = value; }
        }
		
		[Display(Name="Symbols (Comma Separated)", Order=20, GroupName="Basket Four")]
        public string BasFourTickerList
        {
			get { return BasketsDict[4].TickerList; }
			set { BasketsDict[4].TickerList = value; }
        }
		
		[Display(Name="Weights (Comma Separated)", Order=25, GroupName="Basket Four")]
        public string BasFourWeightsList
        {
			get { return BasketsDict[4].WeightsList; }
			set { BasketsDict[4].WeightsList = value; }
        }

		[XmlIgnore]
		[Display(Name="Up Candle", GroupName="Basket Four", Order=50)]
        public Brush BasFourUpCandleBrush
        {
			get { return BasketsDict[4].UpCandleBrush; }
			set { 
				BasketsDict[4].UpCandleBrush = value;
				if (BasketsDict[4].UpCandleBrush != null && BasketsDict[4].UpCandleBrush.IsFrozen) { BasketsDict[4].UpCandleBrush = BasketsDict[4].UpCandleBrush.Clone(); BasketsDict[4].UpCandleBrush.Freeze(); }
			}
        }
		[Browsable(false)]
        public string BasFourUpCandleBrushSerialize
        {
			get { return Serialize.BrushToString(BasketsDict[4].UpCandleBrush); }
			set { BasketsDict[4].UpCandleBrush = Serialize.StringToBrush(value); }
        }
		
		[XmlIgnore]
		[Display(Name="Down Candle", GroupName="Basket Four", Order=60)]
        public Brush BasFourDownCandleBrush
        {
			get { return BasketsDict[4].DownCandleBrush; }
			set { 
				BasketsDict[4].DownCandleBrush = value;
				if (BasketsDict[4].DownCandleBrush != null && BasketsDict[4].DownCandleBrush.IsFrozen) { BasketsDict[4].DownCandleBrush = BasketsDict[4].DownCandleBrush.Clone(); BasketsDict[4].DownCandleBrush.Freeze(); }
			}
        }
		[Browsable(false)]
        public string BasFourDownCandleBrushSerialize
        {
			get { return Serialize.BrushToString(BasketsDict[4].DownCandleBrush); }
			set { BasketsDict[4].DownCandleBrush = Serialize.StringToBrush(value); }
        }
		
		[XmlIgnore]
		[Display(Name="Border", GroupName="Basket Four", Order=70)]
        public Brush BasFourBorderBrush
        {
			get { return BasketsDict[4].BorderBrush; }
			set { 
				BasketsDict[4].BorderBrush = value; 
				if (BasketsDict[4].BorderBrush != null && BasketsDict[4].BorderBrush.IsFrozen) { BasketsDict[4].BorderBrush = BasketsDict[4].BorderBrush.Clone(); BasketsDict[4].BorderBrush.Freeze(); }
			}
        }
		[Browsable(false)]
        public string BasFourBorderBrushSerialize
        {
			get { return Serialize.BrushToString(BasketsDict[4].BorderBrush); }
			set { BasketsDict[4].BorderBrush = Serialize.StringToBrush(value); }
        }
		
		[Range(0, 4)]
		[Display(Name="Border Width", GroupName="Basket Four", Order=80)]
        public int BasFourBorderWidth
        {
			get { return BasketsDict[4].BorderWidth; }
			set { BasketsDict[4].BorderWidth = value; }
        }
		
		[Display(Name="Draw Label", Order=90, GroupName="Basket Four")]
        public bool BasFourDrawLabel
        {
			get { return BasketsDict[4].DrawLabel; }
			set { BasketsDict[4].DrawLabel = value; }
        }
		
		[XmlIgnore]
		[Display(Name="Label Text Color", GroupName="Basket Four", Order=100)]
        public Brush BasFourLabelTextBrush
        {
			get { return BasketsDict[4].LabelTextBrush; }
			set { 
				BasketsDict[4].LabelTextBrush = value;
				if (BasketsDict[4].LabelTextBrush != null && BasketsDict[4].LabelTextBrush.IsFrozen) { BasketsDict[4].LabelTextBrush = BasketsDict[4].LabelTextBrush.Clone(); BasketsDict[4].LabelTextBrush.Freeze(); }
			}
        }
		
		[Display(Name="Draw InfoBox", Order=110, GroupName="Basket Four")]
        public bool BasFourDrawInfoBox
        {
			get { return BasketsDict[4].DrawInfoBox; }
			set { BasketsDict[4].DrawInfoBox = value; }
        }
		[Browsable(false)]
        public string BasFourLabelTextBrushSerialize
        {
			get { return Serialize.BrushToString(BasketsDict[4].LabelTextBrush); }
			set { BasketsDict[4].LabelTextBrush = Serialize.StringToBrush(value); }
        }
		
		[Range(0, 100)]
		[Display(Name="Opacity", GroupName="Basket Four", Order=120)]
        public float BasFourOpacity
        {
			get { return BasketsDict[4].Opacity; }
			set { BasketsDict[4].Opacity = value; }
        }
		
		[Display(Name="Line Width (0 = Candle)", GroupName="Basket Four", Order=130, Description="Setting this to something other than 0 will draw a line of that width instead of a Candle. The color will be dictated by the Up Candle color.")]
		[Range(0, 5)]
        public int BasFourLineWidth
        {
			get { return BasketsDict[4].LineWidth; }
			set { BasketsDict[4].LineWidth = value; }
        }
		
		/// <summary>
		/// Basket Five properties mirror Basket One, bound to BasketsDict[5].
		/// </summary>
		[Display(Name="Show Basket Five", Order=0, GroupName="Basket Five")]
        public bool BasFiveShow
        {
			get { return BasketsDict[5].Show; }
			set { BasketsDict[5].Show = value; }
        }
		
		[Display(Name="Name", Order=10, GroupName="Basket Five")]
        public string BasFiveName
        {
			get { return BasketsDict[5].Name; }
			set { BasketsDict[5].Name = value; }
        }
		
		[Display(Name="Symbols (Comma Separated)", Order=20, GroupName="Basket Five")]
        public string BasFiveTickerList
        {
			get { return BasketsDict[5].TickerList; }
			set { BasketsDict[5].TickerList = value; }
        }
		
		[Display(Name="Weights (Comma Separated)", Order=25, GroupName="Basket Five")]
        public string BasFiveWeightsList
        {
			get { return BasketsDict[5].WeightsList; }
			set { BasketsDict[5].WeightsList = value; }
        }

		[XmlIgnore]
		[Display(Name="Up Candle", GroupName="Basket Five", Order=50)]
        public Brush BasFiveUpCandleBrush
        {
			get { return BasketsDict[5].UpCandleBrush; }
			set { 
				BasketsDict[5].UpCandleBrush = value;
				if (BasketsDict[5].UpCandleBrush != null && BasketsDict[5].UpCandleBrush.IsFrozen) { BasketsDict[5].UpCandleBrush = BasketsDict[5].UpCandleBrush.Clone(); BasketsDict[5].UpCandleBrush.Freeze(); }
			}
        }
		[Browsable(false)]
        public string BasFiveUpCandleBrushSerialize
        {
			get { return Serialize.BrushToString(BasketsDict[5].UpCandleBrush); }
			set { BasketsDict[5].UpCandleBrush = Serialize.StringToBrush(value); }
        }
		
		[XmlIgnore]
		[Display(Name="Down Candle", GroupName="Basket Five", Order=60)]
        public Brush BasFiveDownCandleBrush
        {
			get { return BasketsDict[5].DownCandleBrush; }
			set { 
				BasketsDict[5].DownCandleBrush = value;
				if (BasketsDict[5].DownCandleBrush != null && BasketsDict[5].DownCandleBrush.IsFrozen) { BasketsDict[5].DownCandleBrush = BasketsDict[5].DownCandleBrush.Clone(); BasketsDict[5].DownCandleBrush.Freeze(); }
			}
        }
		[Browsable(false)]
        public string BasFiveDownCandleBrushSerialize
        {
			get { return Serialize.BrushToString(BasketsDict[5].DownCandleBrush); }
			set { BasketsDict[5].DownCandleBrush = Serialize.StringToBrush(value); }
        }
		
		[XmlIgnore]
		[Display(Name="Border", GroupName="Basket Five", Order=70)]
        public Brush BasFiveBorderBrush
        {
			get { return BasketsDict[5].BorderBrush; }
			set { 
				BasketsDict[5].BorderBrush = value; 
				if (BasketsDict[5].BorderBrush != null && BasketsDict[5].BorderBrush.IsFrozen) { BasketsDict[5].BorderBrush = BasketsDict[5].BorderBrush.Clone(); BasketsDict[5].BorderBrush.Freeze(); }
			}
        }
		[Browsable(false)]
        public string BasFiveBorderBrushSerialize
        {
			get { return Serialize.BrushToString(BasketsDict[5].BorderBrush); }
			set { BasketsDict[5].BorderBrush = Serialize.StringToBrush(value); }
        }
		
		[Range(0, 4)]
		[Display(Name="Border Width", GroupName="Basket Five", Order=80)]
        public int BasFiveBorderWidth
        {
			get { return BasketsDict[5].BorderWidth; }
			set { BasketsDict[5].BorderWidth = value; }
        }
		
		[Display(Name="Draw Label", Order=90, GroupName="Basket Five")]
        public bool BasFiveDrawLabel
        {
			get { return BasketsDict[5].DrawLabel; }
			set { BasketsDict[5].DrawLabel = value; }
        }
		
		[XmlIgnore]
		[Display(Name="Label Text Color", GroupName="Basket Five", Order=100)]
        public Brush BasFiveLabelTextBrush
        {
			get { return BasketsDict[5].LabelTextBrush; }
			set { 
				BasketsDict[5].LabelTextBrush = value;
				if (BasketsDict[5].LabelTextBrush != null && BasketsDict[5].LabelTextBrush.IsFrozen) { BasketsDict[5].LabelTextBrush = BasketsDict[5].LabelTextBrush.Clone(); BasketsDict[5].LabelTextBrush.Freeze(); }
			}
        }

		[Display(Name="Draw InfoBox", Order=110, GroupName="Basket Five")]
        public bool BasFiveDrawInfoBox
        {
			get { return BasketsDict[5].DrawInfoBox; }
			set { BasketsDict[5].DrawInfoBox = value; }
        }
		[Browsable(false)]
        public string BasFiveLabelTextBrushSerialize
        {
			get { return Serialize.BrushToString(BasketsDict[5].LabelTextBrush); }
			set { BasketsDict[5].LabelTextBrush = Serialize.StringToBrush(value); }
        }
		
		[Range(0, 100)]
		[Display(Name="Opacity", GroupName="Basket Five", Order=120)]
        public float BasFiveOpacity
        {
			get { return BasketsDict[5].Opacity; }
			set { BasketsDict[5].Opacity = value; }
        }
		
		[Display(Name="Line Width (0 = Candle)", GroupName="Basket Five", Order=130, Description="Setting this to something other than 0 will draw a line of that width instead of a Candle. The color will be dictated by the Up Candle color.")]
		[Range(0, 5)]
        public int BasFiveLineWidth
        {
			get { return BasketsDict[5].LineWidth; }
			set { BasketsDict[5].LineWidth = value; }
        }
		
		/// <summary>
		/// Basket Six properties mirror Basket One, bound to BasketsDict[6].
		/// </summary>
		[Display(Name="Show Basket Six", Order=0, GroupName="Basket Six")]
        public bool BasSixShow
        {
			get { return BasketsDict[6].Show; }
			set { BasketsDict[6].Show = value; }
        }
		
		[Display(Name="Name", Order=10, GroupName="Basket Six")]
        public string BasSixName
        {
			get { return BasketsDict[6].Name; }
			set { BasketsDict[6].Name = value; }
        }
		
		[Display(Name="Symbols (Comma Separated)", Order=20, GroupName="Basket Six")]
        public string BasSixTickerList
        {
			get { return BasketsDict[6].TickerList; }
			set { BasketsDict[6].TickerList = value; }
        }
		
		[Display(Name="Weights (Comma Separated)", Order=25, GroupName="Basket Six")]
        public string BasSixWeightsList
        {
			get { return BasketsDict[6].WeightsList; }
			set { BasketsDict[6].WeightsList = value; }
        }

		[XmlIgnore]
		[Display(Name="Up Candle", GroupName="Basket Six", Order=50)]
        public Brush BasSixUpCandleBrush
        {
			get { return BasketsDict[6].UpCandleBrush; }
			set { 
				BasketsDict[6].UpCandleBrush = value;
				if (BasketsDict[6].UpCandleBrush != null && BasketsDict[6].UpCandleBrush.IsFrozen) { BasketsDict[6].UpCandleBrush = BasketsDict[6].UpCandleBrush.Clone(); BasketsDict[6].UpCandleBrush.Freeze(); }
			}
        }
		[Browsable(false)]
        public string BasSixUpCandleBrushSerialize
        {
			get { return Serialize.BrushToString(BasketsDict[6].UpCandleBrush); }
			set { BasketsDict[6].UpCandleBrush = Serialize.StringToBrush(value); }
        }
		
		[XmlIgnore]
		[Display(Name="Down Candle", GroupName="Basket Six", Order=60)]
        public Brush BasSixDownCandleBrush
        {
			get { return BasketsDict[6].DownCandleBrush; }
			set { 
				BasketsDict[6].DownCandleBrush = value;
				if (BasketsDict[6].DownCandleBrush != null && BasketsDict[6].DownCandleBrush.IsFrozen) { BasketsDict[6].DownCandleBrush = BasketsDict[6].DownCandleBrush.Clone(); BasketsDict[6].DownCandleBrush.Freeze(); }
			}
        }
		[Browsable(false)]
        public string BasSixDownCandleBrushSerialize
        {
			get { return Serialize.BrushToString(BasketsDict[6].DownCandleBrush); }
			set { BasketsDict[6].DownCandleBrush = Serialize.StringToBrush(value); }
        }
		
		[XmlIgnore]
		[Display(Name="Border", GroupName="Basket Six", Order=70)]
        public Brush BasSixBorderBrush
        {
			get { return BasketsDict[6].BorderBrush; }
			set { 
				BasketsDict[6].BorderBrush = value; 
				if (BasketsDict[6].BorderBrush != null && BasketsDict[6].BorderBrush.IsFrozen) { BasketsDict[6].BorderBrush = BasketsDict[6].BorderBrush.Clone(); BasketsDict[6].BorderBrush.Freeze(); }
			}
        }
		[Browsable(false)]
        public string BasSixBorderBrushSerialize
        {
			get { return Serialize.BrushToString(BasketsDict[6].BorderBrush); }
			set { BasketsDict[6].BorderBrush = Serialize.StringToBrush(value); }
        }
		
		[Range(0, 4)]
		[Display(Name="Border Width", GroupName="Basket Six", Order=80)]
        public int BasSixBorderWidth
        {
			get { return BasketsDict[6].BorderWidth; }
			set { BasketsDict[6].BorderWidth = value; }
        }
		
		[Display(Name="Draw Label", Order=90, GroupName="Basket Six")]
        public bool BasSixDrawLabel
        {
			get { return BasketsDict[6].DrawLabel; }
			set { BasketsDict[6].DrawLabel = value; }
        }
		
		[XmlIgnore]
		[Display(Name="Label Text Color", GroupName="Basket Six", Order=100)]
        public Brush BasSixLabelTextBrush
        {
			get { return BasketsDict[6].LabelTextBrush; }
			set { 
				BasketsDict[6].LabelTextBrush = value;
				if (BasketsDict[6].LabelTextBrush != null && BasketsDict[6].LabelTextBrush.IsFrozen) { BasketsDict[6].LabelTextBrush = BasketsDict[6].LabelTextBrush.Clone(); BasketsDict[6].LabelTextBrush.Freeze(); }
			}
        }
		
		[Display(Name="Draw InfoBox", Order=110, GroupName="Basket Six")]
        public bool BasSixDrawInfoBox
        {
			get { return BasketsDict[6].DrawInfoBox; }
			set { BasketsDict[6].DrawInfoBox = value; }
        }
		[Browsable(false)]
        public string BasSixLabelTextBrushSerialize
        {
			get { return Serialize.BrushToString(BasketsDict[6].LabelTextBrush); }
			set { BasketsDict[6].LabelTextBrush = Serialize.StringToBrush(value); }
        }
		
		[Range(0, 100)]
		[Display(Name="Opacity", GroupName="Basket Six", Order=120)]
        public float BasSixOpacity
        {
			get { return BasketsDict[6].Opacity; }
			set { BasketsDict[6].Opacity = value; }
        }
		
		[Display(Name="Line Width (0 = Candle)", GroupName="Basket Six", Order=130, Description="Setting this to something other than 0 will draw a line of that width instead of a Candle. The color will be dictated by the Up Candle color.")]
		[Range(0, 5)]
        public int BasSixLineWidth
        {
			get { return BasketsDict[6].LineWidth; }
			set { BasketsDict[6].LineWidth = value; }
        }
		
		/// <summary>
		/// Blank or whitespace selects no index. Otherwise it is parsed like a basket list,
		/// including a leading '-' for a negative weight, but without alias substitution.
		/// </summary>
		[Display(Name="Comparison Index (CSV) or empty for none", Description="Optional. Leave empty for no index. Or enter a symbol or CSV list of symbols.", Order=0, GroupName="Index Settings")]
		public string ComparisonTickers { get; set; }   

		/// <summary>
		/// Paired with ComparisonTickers by position; tickers beyond the weight count are left out
		/// of the index.
		/// </summary>
		[Display(Name="Comparison Index Weights (Comma Separated)", Order=5, GroupName="Index Settings")] 
        public string IndexWeights { get; set; }

		/// <summary>
		/// Shown as the heading of the index info box.
		/// </summary>
		[Display(Name="Comparison Index Name", Description="The name you enter here will be shown in the InfoBox for the Index.", Order=10, GroupName="Index Settings")] 
        public string ComparisonIndexName { get; set; }
		
		/// <summary>
		/// Used only when drawZeroLine is set, which Configure does when ComparisonTickers is not
		/// blank.
		/// </summary>
		[XmlIgnore]
		[Display(Name="Index Zero Line", Description="When using a Comparison Index, prices tend to oscillate around zero. This is the color for the zero line that is automatically drawn if a Comparison Index is in use.", GroupName="Index Settings", Order=20)]
		public Brush ZeroLineBrush
		{ 
			get { return zeroLineBrush; }
			set { 
				zeroLineBrush = value;
				if (zeroLineBrush != null && zeroLineBrush.IsFrozen)
				{
					zeroLineBrush = zeroLineBrush.Clone();
					zeroLineBrush.Freeze();
				}
			}
		}
 
		/// <summary>
		/// Same hidden string form as the basket brushes, for saving this brush.
		/// </summary>
		[Browsable(false)]
		public string ZeroLineBrushSerialize
		{
			get { return Serialize.BrushToString(zeroLineBrush); }
			set { zeroLineBrush = Serialize.StringToBrush(value); }
		}

		/// <summary>
		/// drawLabel adds this to the chart label font size when computing the tag height; the text
		/// itself keeps the label font size.
		/// </summary>
		[Display(Name="Label Text Adjustment", Order=10, GroupName="SJ Other Settings")]
		[Range(-2, 4)]
		public int LabelTextAdjustment { get; set; }

		/// <summary>
		/// Added to the 50-pixel base width of each price tag.
		/// </summary>
		[Range(-15, 15)]
		[Display(Name="Label Width Adjustment", Order=20, GroupName="SJ Other Settings")]
		public int LabelWidthAdjustment { get; set; }
		
		/// <summary>
		/// Font size for info box text; the step between rows is this size plus 2 pixels.
		/// </summary>
		[Display(Name="InfoBox Font Size", Order=30, GroupName="SJ Other Settings")]
		[Range(8, 20)]
		public int InfoBoxFontSize { get; set; }

		/// <summary>
		/// Added to the 120-pixel base width of each info box.
		/// </summary>
		[Range(-20, 200)]
		[Display(Name="InfoBox Width Adjustment", Order=40, GroupName="SJ Other Settings")]
		public int InfoBoxWidthAdjustment { get; set; }

		[Display(Name="Filter Ticks N Percent Away", Order=50, GroupName="SJ Other Settings")]
		[Range(0, 10)]
		public double IgnoreTicksThresh { get; set; }
		#endregion
		
		#region Event Processors

		/// <summary>
		/// Runs on each dispatcher timer tick and repeats the license check from Configure every
		/// 165 seconds while the timer is enabled.
		/// </summary>
		private void TimerEventProcessor(Object myObject, EventArgs myEventArgs)
		{
			sjUtilities.LicenseCheckAsync(Name);
		}
		#endregion

		#region OnStateChange
		/// <summary>
		/// SetDefaults fills default settings and the six baskets. Configure parses the settings,
		/// loads the alias and split files and adds data series. Historical starts the timer,
		/// DataLoaded reads chart properties, and Terminated stops the timer.
		/// </summary>
		protected override void OnStateChange()
		{
			if (State == State.SetDefaults)
			{
				Description									= @"Enter the description for your new custom Indicator here.";
				Name										= "sjCustomWeightedDaily";
				Calculate									= Calculate.OnBarClose; //(option)"OnBarClose" / "OnPriceChange" / "OnEachTick"
				IsOverlay									= false;
				DisplayInDataBox							= true;
				DrawOnPricePanel							= false;
				DrawHorizontalGridLines						= true;
				DrawVerticalGridLines						= true;
				PaintPriceMarkers							= true;
				ScaleJustification 							= NinjaTrader.Gui.Chart.ScaleJustification.Left;
				IsSuspendedWhileInactive					= false;
				MaximumBarsLookBack = MaximumBarsLookBack.Infinite;
				//Custom defaults
				LabelTextAdjustment = 0;
				LabelWidthAdjustment = 0;

				InfoBoxWidthAdjustment = 0;
				InfoBoxFontSize = 12; //Default for infobox font size when it is a day bar
				IgnoreTicksThresh = 1;

				ComparisonTickers = "SPY";
				IndexWeights = "100";
				ComparisonIndexName = "S&P 500";

				zeroLineBrush = Brushes.DarkGray;

				//Basket Defaults
				BasketsDict.Add(1, new Basket("Basket One", 1, "MSFT,AAPL", "50,50", true, Brushes.Green, Brushes.Red, Brushes.White, 100, 0));
				// Keys 1 to 6 must all be present, since every basket property indexes BasketsDict
				// by fixed key. Each weight string lists one number per ticker in the same order,
				// and baskets four to six start hidden.
				BasketsDict.Add(2, new Basket("Bond Portfolio", 2, "SHY,TLT,IEF,HYG", "10,30,40,20", true, Brushes.Yellow, Brushes.Gray, Brushes.Black, 100, 0));
				BasketsDict.Add(3, new Basket("FANG Index", 3, "FB,AAPL,NFLX,GOOG,GOOGL", "20,20,20,20,20", true, Brushes.Blue, Brushes.Black, Brushes.White, 100, 0));
				BasketsDict.Add(4, new Basket("Stock & Bond Index", 4, "SPY,TLT,IEF,SHY,HYG", "60,15,10,8,7", false, Brushes.DarkGray, Brushes.Black, Brushes.White, 100, 0));
				BasketsDict.Add(5, new Basket("Basket Five", 5, "XLK,XLY", "60,40", false, Brushes.Violet, Brushes.Purple, Brushes.White, 100, 0));
				BasketsDict.Add(6, new Basket("Basket Six", 6, "XLI,XLB", "50,50", false, Brushes.Orange, Brushes.OrangeRed, Brushes.White, 100, 0));
			}
			else if (State == State.Configure)
			{
				// Resetting the lists and removing earlier error drawings lets this state rebuild
				// them from the current settings.
				ClearOutputWindow();
				AppErrors.Clear();
				VisibleBaskets.Clear();
				LabelBaskets.Clear();
				InfoBoxBaskets.Clear();
				RemoveDrawObject("app-errors");
				RemoveDrawObject("license-errors");
				sjUtilities.LicenseCheckAsync(Name);
				//Initialize list of added datafeeds to avoid re-adding and to check later if index symbol is already part of a basket
				var indexSeriesList = new List<string>();

				// Alias map read from sj-symbols.txt; raw text in a basket list is replaced by the
				// mapped text before parsing.
				var SymbolsDict = new Dictionary<string, string>();

				// Each file read is retried for up to 400 ms: an IOException is logged and retried
				// after 100 ms, while success or a missing file ends the loop at once. If every
				// attempt fails, the indicator carries on without that file's data.
				bool symbolStreamDone = false;
				var timer = DateTime.UtcNow;
				while (DateTime.UtcNow - timer < TimeSpan.FromMilliseconds(400))
        		{
					if(File.Exists(Globals.UserDataDir + "sj-symbols.txt") && !symbolStreamDone)
					{
						try
						{
							foreach (var line in File.ReadAllLines(Globals.UserDataDir + "sj-symbols.txt"))
							{
								// Each line is "from=to". A line without "=", such as a blank one,
								// is skipped, and a repeated "from" keeps its first mapping.
								var pair = line.Split('=');
								
								if(pair.Length > 1 && !SymbolsDict.ContainsKey(pair[0]))
									SymbolsDict.Add(pair[0], pair[1]);
							}
							symbolStreamDone = true;
							break;
						}
						catch (IOException ex)
						{
							Log("IxtaBex Error: " + ex, LogLevel.Error);
							Thread.Sleep(100);
						}
					} else {
						break;
					}
				}

				// The splits file is read with the same retry scheme.
				bool splitsStreamDone = false;
				timer = DateTime.UtcNow;
				while (DateTime.UtcNow - timer < TimeSpan.FromMilliseconds(400))
        		{
					if(File.Exists(Globals.UserDataDir + "sj-splits.txt") && !splitsStreamDone)
					{
						try
						{
							foreach (var line in File.ReadAllLines(Globals.UserDataDir + "sj-splits.txt"))
							{
								// Each line is "symbol,date,multiplier". A line whose date does
								// not parse is reported and skipped; the other lines still load.
								// A line with fewer fields, such as a blank one, a bad multiplier
								// or a repeated symbol is skipped.
								var split = line.Split(',');
								if(split.Length < 3)
									continue;
								DateTime splitDate;
								double multiplier;
								bool success = DateTime.TryParse(split[1], out splitDate);
								if(!success)
								{
									// An unparsable date is reported through AppErrors, and that
									// entry halts all calculation until the file is corrected.
									AppErrors.Add("IxtaBex Error: Symbol '" + split[0] + "' has an invalid split date. Use this format: '08/31/2020 16:00'. Note the Military time and no AM or PM.");
									continue;
								}
								// DateTime.TryParse and double.TryParse use the current culture,
								// so the date and number formats follow the machine's regional
								// settings.
								if(double.TryParse(split[2], out multiplier) && !SplitsDict.ContainsKey(split[0]))
									SplitsDict.Add(split[0], new Split(splitDate, multiplier));
							}
							splitsStreamDone = true;
							break;
						}
						catch (IOException ex)
						{
							Log("IxtaBex Error: " + ex, LogLevel.Error);
							Thread.Sleep(100);
						}
					} else {
						break;
					}
				}

				//Sorts out futures and swaps in the front month values.
				foreach (var basket in BasketsDict)
				{
					// Only shown baskets are parsed and get data series; hidden ones keep empty
					// Symbols and never receive ticks.
					if(basket.Value.Show)
					{
						//Validation
						if(basket.Value.TickerList == "") 
						{
							// An empty list is reported but parsing goes on; the error alone is
							// enough to block OnBarUpdate.
							AppErrors.Add("IxtaBex Error: Please enter some symbols into the preferences.");
						}
						
						VisibleBaskets.Add(basket.Key);
						if(basket.Value.DrawInfoBox)
						{
							InfoBoxBaskets.Add(basket.Key);
							// Re-sorting after each add keeps InfoBoxBaskets in ascending key
							// order.
							InfoBoxBaskets = InfoBoxBaskets.OrderBy(i => i).ToList(); 
						}
						if(basket.Value.DrawLabel) LabelBaskets.Add(basket.Key);

						var tempTickerList = basket.Value.TickerList; 
						// Matching is case-sensitive and happens before upper-casing. With an
						// alias AAPL=XYZ the list 'AAPL,AAPLX' becomes 'XYZ,AAPLX', because the
						// lookarounds reject a match with a letter, digit, underscore or dot
						// beside it. Aliases apply one after another, so a later alias can rewrite
						// text an earlier one produced.
						foreach (var alias in SymbolsDict)
						{
							// Substitutions replace a key on the raw list, applied in dictionary
							// order, only where it stands as a whole ticker.
							tempTickerList = Regex.Replace(tempTickerList, @"(?<![\w.])" + Regex.Escape(alias.Key) + @"(?![\w.])", match => alias.Value);
						}
						// Empty entries from doubled or trailing commas are dropped, so
						// 'MSFT,,AAPL,' yields two tickers; spaces around commas are removed by
						// the Trim below.
						string[] tickerList = tempTickerList.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

						List<string> basketTickers = new List<string>(tickerList.ToArray().Select(element => element.Trim().ToUpper()));
						
						string[] weightsList = basket.Value.WeightsList.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
						List<string> basketWeights = new List<string>(weightsList.ToArray().Select(element => element.Trim()));

						//Validation
						if (basketTickers.Count > 25)
						{
							// A basket with more than 25 tickers is reported and its symbols are
							// not set up.
							AppErrors.Add("IxtaBex Error: The maximum number of symbols is 30 per Basket. Please open your preferences and remove some symbols from " + basket.Value.Name);
							continue;
						}
						if (basketTickers.Count != basketWeights.Count)
						{
							// Tickers and weights are paired by position, so their counts must
							// match; on a mismatch the basket is reported and left without
							// symbols.
							AppErrors.Add("IxtaBex Error: Basket " + basket.Key + " has " + basketTickers.Count + " symbols and " + basketWeights.Count + " weights. Please adjust your preferences so they match.");
							continue;
						}
						
						// i pairs each ticker with the weight at the same position.
						int i = 0;
						foreach (var symbol in basketTickers)
						{
							//Weight
							var sign = basketTickers[i][0] == '-' ? -1 : 1;
							
							// A leading '-' marks a negative weight, so '-TLT' with weight 30 is
							// stored as TLT with -30. The stripped ticker is the key everywhere
							// else.
							var strippedTicker = basketTickers[i].TrimStart(new char[] {'-'});
							
							basket.Value.Symbols.Add(strippedTicker, new Symbol(strippedTicker, Convert.ToDouble(basketWeights[i]) * sign, IgnoreTicksThresh));
							basket.Value.WeightsDict.Add(strippedTicker, Convert.ToDouble(basketWeights[i]) * sign);

							//Splits
							if(SplitsDict.ContainsKey(strippedTicker))
							{
								// The split data is copied onto this basket's own Symbol, so the
								// same split applies separately in every basket and in the index.
								basket.Value.Symbols[strippedTicker].SplitDate = SplitsDict[strippedTicker].SplitDate;
								basket.Value.Symbols[strippedTicker].SplitMultiplier = SplitsDict[strippedTicker].SplitMultiplier;
								basket.Value.Symbols[strippedTicker].HasSplit = true;
							}

							//Add Datafeed
							if(!indexSeriesList.Contains(strippedTicker))
							{
								// One one-minute Last series for each distinct ticker across all
								// baskets and the index; indexSeriesList stops the same ticker
								// being added twice. OnBarUpdate matches updates by
								// Instrument.FullName, so a ticker is processed only when the
								// added instrument's full name equals the stripped, upper-case
								// text.
								AddDataSeries(strippedTicker, BarsPeriodType.Minute, 1, MarketDataType.Last);
								indexSeriesList.Add(strippedTicker);
							}
							
							//Fills process Dictionary which is used in the bar update to process the tick data
							if(ProcessDict.ContainsKey(strippedTicker))
							{
								// A ticker may appear in several baskets; each basket key is
								// recorded once.
								if(!ProcessDict[strippedTicker].Contains(basket.Key))
								{
									ProcessDict[strippedTicker].Add(basket.Key);
								}
							} else {
								var basketKeys = new List<int>();
								basketKeys.Add(basket.Key);
								ProcessDict.Add(strippedTicker, basketKeys);
							}
							
							i++;
						}
					}
				}

				//Comparison Index set from the main indicator properties. Is appended onto the indices dictionary as the last one for processing. 
				//Could just be a single symbol
				if(ComparisonTickers.Trim() != string.Empty)
				{
					//Symbols
					string[] tickers =	ComparisonTickers.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
					// Index tickers are trimmed and upper-cased but get no alias substitution.
					List<string> indexTickers =	new List<string>(tickers.ToArray().Select(element => element.Trim().ToUpper()));
					
					//Weights
					string[] idxWeights =	IndexWeights.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
					List<string> indexTickerWeights =	new List<string>(idxWeights.ToArray().Select(element => element.Trim()));

					//Validation
					if (indexTickers.Count > 20)
					{
						// More than 20 tickers or a count mismatch is only recorded in AppErrors.
						// The index is still built, and the non-empty error list stops
						// OnBarUpdate.
						AppErrors.Add("IxtaBex Error: For performance reasons, the maximum number of symbols in the Comparison Index is 20. Please open your preferences and remove some symbols.");
					}
					if (indexTickers.Count != indexTickerWeights.Count)
					{
						AppErrors.Add("IxtaBex Error: Your Comparison Index has " + indexTickers.Count + " symbols and " + indexTickerWeights.Count + " weights. Please adjust your preferences so they match.");
					}
					
					// The raw ComparisonTickers text is kept as TickerList; the members come from
					// the parsed list below.
					index = new Index(ComparisonTickers, ComparisonIndexName, true);
					
					int j = 0;
					foreach (var symbol in indexTickers)
					{
						// Stops at the last weight, so tickers beyond the weight count are left
						// out.
						if (j >= indexTickerWeights.Count) break;

						//Weights
						var sign = indexTickers[j][0] == '-' ? -1 : 1;

						var strippedTicker = indexTickers[j].TrimStart(new char[] {'-'});

						// Same sign handling, parse exceptions and duplicate-key failure as for
						// baskets.
						index.Symbols.Add(strippedTicker, new Symbol(strippedTicker, Convert.ToDouble(indexTickerWeights[j]) * sign, IgnoreTicksThresh));
						index.WeightsDict.Add(strippedTicker, Convert.ToDouble(indexTickerWeights[j]) * sign);

						//Splits
						if(SplitsDict.ContainsKey(strippedTicker))
						{
							index.Symbols[strippedTicker].SplitDate = SplitsDict[strippedTicker].SplitDate;
							index.Symbols[strippedTicker].SplitMultiplier = SplitsDict[strippedTicker].SplitMultiplier;
							index.Symbols[strippedTicker].HasSplit = true;
						}

						// Shares indexSeriesList with the baskets, so a ticker already added for a
						// basket gets no second series, and its updates feed both.
						if(!indexSeriesList.Contains(strippedTicker))
						{
							AddDataSeries(strippedTicker, BarsPeriodType.Minute, 1, MarketDataType.Last);
							indexSeriesList.Add(strippedTicker);
						}

						j++;
					}

					// Turns on the zero line in OnRender.
					drawZeroLine = true;
				} else {
					// Inactive placeholder with no symbols: OnBarUpdate never sends ticks to it,
					// and baskets plot raw returns.
					index = new Index("none", "Empty", false);
					index.DrawInfoBox = false;
				}

				// The list only guards against duplicate AddDataSeries calls during this pass.
				indexSeriesList.Clear();
			}
			//Used to re-initialize timer if indicator is on an undocked and unmaximized window
			else if ( State == State.Historical )	
			{
				// The null check keeps a single timer per instance. With no ChartControl there is
				// no dispatcher to own it, so no timer is created.
				if (Timer == null)
				{
					if (ChartControl == null) return;
					// A DispatcherTimer raises Tick on the thread whose dispatcher created it, so
					// it is built inside InvokeAsync on the chart's UI thread.
					ChartControl.Dispatcher.InvokeAsync((() => 
						{ 
							Timer = new System.Windows.Threading.DispatcherTimer();
							//Set Timer Duration - 165000 ms
							Timer.Interval = TimeSpan.FromMilliseconds(165000);
							//Tell DispatchTimer which method to call...
							Timer.Tick += new EventHandler(TimerEventProcessor);
							//Start the timer...
							Timer.IsEnabled = true;
						}));
				}

			}
			else if (State == State.Terminated)
            {
                // Disabling stops further ticks before the reference is dropped.
                if (Timer != null)
				{
					Timer.IsEnabled = false;
					Timer = null;
				}
            }
			else if (State == State.DataLoaded)
			{
				// Created from the primary Bars, which are loaded by now.
				sessionIterator = new NinjaTrader.Data.SessionIterator(Bars);
				// axisColor is read from the chart only when one exists.
				if (ChartControl != null) 
				{
					axisColor = ChartControl.Properties.AxisPen.Brush;
				}
			}
		}
		#endregion

		/// <summary>
		/// Called for every series. Order matters: the index is updated before the baskets, so the
		/// basket calls below read an index value that already includes this tick.
		/// </summary>
		protected override void OnBarUpdate()
        {
			// License errors take priority over configuration errors. Either one replaces the plot
			// with centred text and skips all processing.
			if(sjUtilities.LicenseErrors.Count > 0)
			{
				Draw.TextFixed(this, "license-errors", string.Join("\n", sjUtilities.LicenseErrors), TextPosition.Center, ChartControl.Properties.ChartText, ChartControl.Properties.LabelFont, Brushes.Blue, Brushes.Transparent, 0);
				return;
			}

			if(AppErrors.Count > 0)
			{
				Draw.TextFixed(this, "app-errors", string.Join("\n", AppErrors), TextPosition.Center, ChartControl.Properties.ChartText, ChartControl.Properties.LabelFont, ChartControl.Properties.ChartText, Brushes.Transparent, 0);
				return;
			}
			
			// With no primary bar yet, there is no bar index to assign the tick to.
			if(CurrentBars[0] < 0) return;
				
			if(State == State.Historical) 
			{	
				// In history the added series can run ahead of the primary bar. A tick stamped at
				// the primary bar's own time joins that bar, and one stamped later belongs to the
				// next primary bar, which is not yet built. Example: with primary bar 10 closed at
				// 16:00, a 16:00 minute bar goes to 10 and a 09:31 minute bar goes to 11.
				activeBar = Times[BarsInProgress][0] == Times[0][0] ? CurrentBars[0] : CurrentBars[0] + 1;
			}
			if(State == State.Realtime)
			{
				// In real time, ticks join the latest primary bar.
				activeBar = CurrentBars[0];
			}

			// Updates the index first, then makes each visible basket recompute for the same time
			// with the new index value, even though no basket member ticked.
			if(index.Symbols.ContainsKey(Instrument.FullName))
			{
				index.ProcessTick(Instrument.FullName, Close[0], Time[0], activeBar, IgnoreTicksThresh);
				foreach(int key in VisibleBaskets)
				{
					BasketsDict[key].ForceProcessTick(Time[0], activeBar, index.GetLast(Time[0]));
				}
			}

			if(ProcessDict.ContainsKey(Instrument.FullName))
			{	
				foreach	(var key in ProcessDict[Instrument.FullName])
				{
					// Sends this price to every basket holding the ticker. A ticker in both the
					// index and a basket goes through both branches, index first.
					BasketsDict[key].ProcessTick(Instrument.FullName, Close[0], Time[0], activeBar, IgnoreTicksThresh, index.GetLast(Time[0]), index.Active, State.ToString());
				}
			}
		}
	
		/// <summary>
		/// Widens the panel's scale to cover the High and Low of every visible basket bar in the
		/// visible range. Values of exactly 0 are skipped, so bars created before their first value
		/// do not pull the scale to 0. Example: a bar with High 1.2 and Low -0.4 raises MaxValue to
		/// at least 1.2 and lowers MinValue to at most -0.4.
		/// </summary>
		public override void OnCalculateMinMax()
		{
			base.OnCalculateMinMax();

			//Loops through all baskets
			foreach (int basket in VisibleBaskets)
			{
				var tempMax = 0.0;
				var tempMin = 0.0;
				for (int barIndex = ChartBars.FromIndex; barIndex <= ChartBars.ToIndex; barIndex++)
				{
					if(BasketsDict[basket].SjBarsDict.ContainsKey(barIndex))
					{
						tempMax = BasketsDict[basket].SjBarsDict[barIndex].High;
						tempMin = BasketsDict[basket].SjBarsDict[barIndex].Low;
						
						if (tempMax != 0 && tempMax > MaxValue)
							MaxValue = tempMax;
						if (tempMin != 0 && tempMin < MinValue)
							MinValue = tempMin;
					}
				}
			}
		}

		/// <summary>
		/// Draws in layers: basket candles or lines, then price tags, the zero line, and last the
		/// info boxes stacked down the left of the panel, so later layers paint over earlier ones.
		/// </summary>
		protected override void OnRender(ChartControl chartControl, ChartScale chartScale)
		{
			base.OnRender(chartControl, chartScale);
			
			// One pixel narrower than the primary bar's paint width, leaving a gap between
			// neighbouring candles.
			var barWidth = chartControl.GetBarPaintWidth(chartControl.BarsArray[0]) - 1;
			
			//Baskets
			foreach (int basket in VisibleBaskets)
			{
				for (int barIndex = ChartBars.FromIndex; barIndex <= ChartBars.ToIndex; barIndex++)
				{
					// x is the centre of the primary bar with this index, the same index that keys
					// SjBarsDict.
					int x = chartControl.GetXByBarIndex(ChartBars, barIndex);
					
					if(BasketsDict[basket].SjBarsDict.ContainsKey(barIndex))
					{
						if(BasketsDict[basket].LineWidth > 0)
						{
						    // Line mode joins the previous bar's close to this bar's close, so the
						    // first bar, or one whose previous bar has no entry, has nothing to
						    // connect to. The colour comes from the up brush.
						    if (barIndex != 0 && BasketsDict[basket].SjBarsDict.ContainsKey(barIndex - 1)) 
							{
								int prevX = chartControl.GetXByBarIndex(ChartBars, barIndex - 1);
								drawLine(BasketsDict[basket].SjBarsDict[barIndex - 1].Close, BasketsDict[basket].SjBarsDict[barIndex].Close, BasketsDict[basket].UpCandleBrush, BasketsDict[basket].LineWidth, x, prevX, chartControl, chartScale);
							}
						} else {
							// Opacity is scaled here from 0-100 to 0-1.
							drawCandle(BasketsDict[basket].SjBarsDict[barIndex].Open, BasketsDict[basket].SjBarsDict[barIndex].High, 
							BasketsDict[basket].SjBarsDict[barIndex].Low, BasketsDict[basket].SjBarsDict[barIndex].Close, BasketsDict[basket].UpCandleBrush, 
							BasketsDict[basket].DownCandleBrush, BasketsDict[basket].BorderBrush, BasketsDict[basket].BorderWidth, BasketsDict[basket].Opacity * 0.01f, 
							barWidth, x, chartControl, chartScale);
						}
						
					}
				}
			}

			//Labels
			foreach (int basket in LabelBaskets)
			{
				// Searches back from the last visible bar to the newest bar with a value, which
				// can lie left of the visible range. The search stops once it reaches 0, and if
				// bar 0 has no entry either, no tag is drawn.
				int barIndex = ChartBars.ToIndex;
				while(!BasketsDict[basket].SjBarsDict.ContainsKey(barIndex))
				{
					barIndex--;
					if(barIndex < 1) {
						break;
					}
				}
				if(BasketsDict[basket].SjBarsDict.ContainsKey(barIndex))
				{
					var price = BasketsDict[basket].SjBarsDict[barIndex].Close;
					// The tag sits at the close and shows three decimals, so 0.5 becomes '0.500';
					// the basket's up brush is its background.
					drawLabel(price, string.Format("{0:0.000}", price), LabelTextAdjustment, LabelWidthAdjustment, BasketsDict[basket].LabelTextBrush, BasketsDict[basket].UpCandleBrush, Brushes.Black, chartControl, chartScale);
				}
			}

			//Zero Line for indicating index (if there is one)
			if(drawZeroLine)
			{
				// The zero line is built from segments between each pair of adjacent visible bars,
				// skipping bar 0, which has no left neighbour.
				for (int barIndex = ChartBars.FromIndex; barIndex <= ChartBars.ToIndex; barIndex++)
				{
					int x = chartControl.GetXByBarIndex(ChartBars, barIndex);
					if(barIndex != 0) 
					{
						int prevX = chartControl.GetXByBarIndex(ChartBars, barIndex - 1);
						drawLine(0, 0, zeroLineBrush, 1, x, prevX, chartControl, chartScale);
					}
				}
			}

			//InfoBoxes
			int yAdjustment = 20;
			// Boxes stack from 20 px below the panel top with a 3 px gap between them.
			int height;
			int infoBoxFontSizeAdjust = InfoBoxFontSize + 8;
			
			foreach (int basket in InfoBoxBaskets)
			{
				// Height is one row per weight plus extra rows, each font size + 2, plus 5 px and
				// a heading allowance of font size + 8. With font 12 and two tickers: 2 x 14 + 5 +
				// 20 = 53, so the next box starts at 20 + 53 + 3 = 76.
				height = ((BasketsDict[basket].WeightsDict.Count + BasketsDict[basket].AdditionalInfoBoxRows) * (InfoBoxFontSize + 2)) + 5 + infoBoxFontSizeAdjust;
				drawInfoBox(BasketsDict[basket].Name, BasketsDict[basket].WeightsDict, BasketsDict[basket].UpCandleBrush, Brushes.Black, BasketsDict[basket].LabelTextBrush, 1, 1.0f, yAdjustment, InfoBoxWidthAdjustment, InfoBoxFontSize, height, BasketsDict[basket].RelSizeIndex, chartControl, chartScale);
				yAdjustment += height + 3;
			}
			// The index box goes below all basket boxes, white with black text, and passes
			// relIndexWeight 1, so it has no REL.IDX row.
			if(index.DrawInfoBox)
			{
				height = ((index.WeightsDict.Count + index.AdditionalInfoBoxRows) * (InfoBoxFontSize + 2)) + 5 + infoBoxFontSizeAdjust;
				drawInfoBox(index.Name, index.WeightsDict, Brushes.White, Brushes.Black, Brushes.Black, 1, 1.0f, yAdjustment, InfoBoxWidthAdjustment, InfoBoxFontSize, height, 1, chartControl, chartScale);
			}
		}

		#region worker functions

		/// <summary>
		/// Draws one candle centred on x: a horizontal line when open equals close, otherwise a
		/// filled body with an outline, plus wicks only where high or low lies beyond the body.
		/// Every Direct2D brush created here is disposed before returning.
		/// </summary>
		private void drawCandle(
		    double o, double h, double l, double c,
		    Brush upCandleBrush, Brush downCandleBrush, Brush borderBrush,
		    int borderWidth, float opacity,
		    int barWidth, int x, ChartControl chartControl, ChartScale chartScale)
		    {
				Vector2 p1 = new Vector2();
				Vector2 p2 = new Vector2();
				SharpDX.RectangleF candleRect = new SharpDX.RectangleF();

				// The border brush serves the outline, doji line and wicks, at the same opacity as
				// the body.
				SharpDX.Direct2D1.Brush borderBrushDX = borderBrush.ToDxBrush(RenderTarget);
				borderBrushDX.Opacity = opacity;

				if (o == c) // doji
				{
					p1.X = x - (float)(barWidth * .5);
					p1.Y = chartScale.GetYByValue(c);
					p2.X = x + (float)(barWidth * .5);
					p2.Y = chartScale.GetYByValue(c);
					RenderTarget.DrawLine(p1, p2, borderBrushDX, borderWidth);
				}
				else
				{
					candleRect.X = x - (float)(barWidth * .5);
					// Screen Y grows downward, so the higher of open and close gives the body's
					// top edge; the height is the pixel distance between the two.
					candleRect.Y = chartScale.GetYByValue(Math.Max(c, o));
					candleRect.Width = barWidth;
					candleRect.Height = Math.Abs(chartScale.GetYByValue(o) - chartScale.GetYByValue(c));

					// Close above open selects the up brush; close below open selects the down
					// brush.
					if (c > o)
					{
						var upCandleDX = upCandleBrush.ToDxBrush(RenderTarget);
						upCandleDX.Opacity = opacity;

						RenderTarget.FillRectangle(candleRect, upCandleDX);
						upCandleDX.Dispose();
					}
					else
					{
						var downCandleDX = downCandleBrush.ToDxBrush(RenderTarget);
						downCandleDX.Opacity = opacity;


						RenderTarget.FillRectangle(candleRect, downCandleDX);
						downCandleDX.Dispose();
					}
					
					RenderTarget.DrawRectangle(candleRect, borderBrushDX, borderWidth);
				}

				// Upper wick from high down to the body top; skipped when high equals the body
				// top.
				if (h > Math.Max(o, c))
				{
					p1.X = x; p1.Y = chartScale.GetYByValue(h);
					p2.X = x; p2.Y = chartScale.GetYByValue(Math.Max(o, c));
					RenderTarget.DrawLine(p1, p2, borderBrushDX, borderWidth);
				}

				// Lower wick from low up to the body bottom; skipped when low equals the body
				// bottom.
				if (l < Math.Min(o, c))
				{
					p1.X = x; p1.Y = chartScale.GetYByValue(l);
					p2.X = x; p2.Y = chartScale.GetYByValue(Math.Min(o, c));
					RenderTarget.DrawLine(p1, p2, borderBrushDX, borderWidth);
				}

				borderBrushDX.Dispose();
		    }

		    /// <summary>
		    /// Draws one straight segment from the previous bar's x at startPrice to this bar's x
		    /// at endPrice. The brush is converted and disposed on every call.
		    /// </summary>
		    private void drawLine(double startPrice, double endPrice, Brush brush, int lineWidth, int x, int prevX, ChartControl chartControl, ChartScale chartScale)
		    {
				Vector2 p1 = new Vector2();
				Vector2 p2 = new Vector2();
				
				var dx = brush.ToDxBrush(RenderTarget);

				p1.X = prevX; p1.Y = chartScale.GetYByValue(startPrice);
				p2.X = x; p2.Y = chartScale.GetYByValue(endPrice);
				RenderTarget.DrawLine(p1, p2, dx, lineWidth);

				dx.Dispose();
		    }

		    /// <summary>
		    /// Draws a price tag at the right edge of the canvas: a five-sided box pointing left at
		    /// the price, filled with backBrush, outlined in borderBrush, with the text inside.
		    /// </summary>
		    private void drawLabel(double price, string labelText, int fontSizeAdjust, int labelWidthAdjust, Brush textBrush, Brush backBrush, Brush borderBrush, ChartControl chartControl, ChartScale chartScale)
		    {
				ChartControlProperties p = chartControl.Properties;

				// Aliased mode is used for the tag shape and set back to per-primitive
				// antialiasing before the text is drawn.
				RenderTarget.AntialiasMode = SharpDX.Direct2D1.AntialiasMode.Aliased;
				// Sets the chart's right bar margin to 70 px on every call; this is a chart-wide
				// property, not a setting of the tag.
				p.BarMarginRight = 70;

				// Height is the label font size plus the adjustment plus 6 px. With font 12 and
				// adjustment 0 the tag is 18 px tall and 50 px wide, plus a 6 px point.
				float yHeight = (float)p.LabelFont.Size +  fontSizeAdjust + 6;
				var xWidth = 50 + labelWidthAdjust;

				// p1 and p2 are the top and bottom right corners, p3 and p5 the bottom and top
				// left corners, and p4 the point 6 px further left at mid-height, level with the
				// price.
				Vector2 p1 = new Vector2(chartControl.CanvasRight, chartScale.GetYByValue(price) - (yHeight/2));
				Vector2 p2 = new Vector2(p1.X, p1.Y + yHeight);
				Vector2 p3 = new Vector2(chartControl.CanvasRight - xWidth, p1.Y + yHeight);
				Vector2 p4 = new Vector2(p3.X - 6, p1.Y + yHeight/2);
				Vector2 p5 = new Vector2(p3.X, p1.Y);
				
				SharpDX.Direct2D1.Brush textBrushDX = textBrush.ToDxBrush(RenderTarget);
				SharpDX.Direct2D1.Brush borderBrushDX = borderBrush.ToDxBrush(RenderTarget);

				SharpDX.Direct2D1.Brush bgdBrushDx = backBrush.ToDxBrush(RenderTarget);

				// The outline is filled as one closed path geometry; the sink and geometry are
				// disposed once used.
				SharpDX.Direct2D1.PathGeometry geometry = new SharpDX.Direct2D1.PathGeometry(Globals.D2DFactory);
				SharpDX.Direct2D1.GeometrySink sink = geometry.Open();

				sink.BeginFigure(p1, SharpDX.Direct2D1.FigureBegin.Filled);

				sink.AddLine(new Vector2(p2.X, p2.Y));
				sink.AddLine(new Vector2(p3.X, p2.Y));
				sink.AddLine(new Vector2(p4.X, p4.Y));
				sink.AddLine(new Vector2(p5.X, p5.Y));

				sink.EndFigure(SharpDX.Direct2D1.FigureEnd.Closed);
				sink.Close();
				sink.Dispose();

				RenderTarget.FillGeometry(geometry, bgdBrushDx);
				geometry.Dispose();
				bgdBrushDx.Dispose();

				// The border is stroked as five separate lines over the fill.
				RenderTarget.DrawLine(p1, p2, borderBrushDX, 1);
				RenderTarget.DrawLine(p2, p3, borderBrushDX, 1);
				RenderTarget.DrawLine(p3, p4, borderBrushDX, 1);
				RenderTarget.DrawLine(p4, p5, borderBrushDX, 1);
				RenderTarget.DrawLine(p5, p1, borderBrushDX, 1);
				
				borderBrushDX.Dispose();

				RenderTarget.AntialiasMode = SharpDX.Direct2D1.AntialiasMode.PerPrimitive;

				// A DirectWrite factory and text format are created and disposed on every call.
				// The text box spans the tag from its left corner to the right edge, 2 px below
				// the top.
				var factory = new SharpDX.DirectWrite.Factory();
				var textFormat = new SharpDX.DirectWrite.TextFormat(factory, "arial", (float)p.LabelFont.Size);
				RenderTarget.DrawText(labelText, textFormat, new SharpDX.RectangleF(p3.X, p5.Y+2, p1.X - p5.X, p2.Y - p1.Y), textBrushDX);
				textBrushDX.Dispose();
				textFormat.Dispose();
				factory.Dispose();
		    }

		    /// <summary>
		    /// Draws a box in the panel's top-left corner: a centred heading, then one row per
		    /// weight with the ticker on the left and the weight on the right, and an optional
		    /// REL.IDX row. r is moved as rows are drawn, so its Y tracks the current row.
		    /// </summary>
		    private void drawInfoBox(string headingText, Dictionary<string, double> weights, Brush backBrush, Brush borderBrush, Brush textBrush, int borderWidth, float opacity, int yAdjustment, int widthAdjustment, int infoBoxFontSize, float height, double relIndexWeight, ChartControl chartControl, ChartScale chartScale)
		    {
				//Set the x,y,width,height of the rectangle
				SharpDX.RectangleF r = new SharpDX.RectangleF();
				// The box sits 5 px inside the panel's left edge and yAdjustment below its top,
				// 120 px wide plus the width setting.
				r.X = ChartPanel.X + 5;
				r.Y = ChartPanel.Y + yAdjustment;
				r.Width = 120 + widthAdjustment;
				r.Height = height;

				//Fills the rectangle
				SharpDX.Direct2D1.Brush bgdBrushDX = backBrush.ToDxBrush(RenderTarget);
				bgdBrushDX.Opacity = opacity;
				RenderTarget.FillRectangle(r, bgdBrushDX);
				bgdBrushDX.Dispose();

				//Draws the border
				SharpDX.Direct2D1.Brush borderBrushDX = borderBrush.ToDxBrush(RenderTarget);
				RenderTarget.DrawRectangle(r, borderBrushDX, borderWidth);
				borderBrushDX.Dispose();

				//Writes the box text 
				SharpDX.Direct2D1.Brush textBrushDX = textBrush.ToDxBrush(RenderTarget);

				var factory = new SharpDX.DirectWrite.Factory();
				var textFormat = new SharpDX.DirectWrite.TextFormat(factory, "courier new", infoBoxFontSize);
				var textFormat2 = new SharpDX.DirectWrite.TextFormat(factory, "courier new", infoBoxFontSize);
				var textFormat3 = new SharpDX.DirectWrite.TextFormat(factory, "courier new", SharpDX.DirectWrite.FontWeight.Bold, SharpDX.DirectWrite.FontStyle.Normal, infoBoxFontSize);

				// Three formats: right-aligned for values, centred for the heading, bold
				// left-aligned for tickers.
				textFormat.TextAlignment = SharpDX.DirectWrite.TextAlignment.Trailing;
				textFormat2.TextAlignment = SharpDX.DirectWrite.TextAlignment.Center;
				textFormat3.TextAlignment = SharpDX.DirectWrite.TextAlignment.Leading;
				
				//Heading
				RenderTarget.DrawText(headingText, textFormat2, new SharpDX.RectangleF(r.X, r.Y+=4, r.Width, infoBoxFontSize), textBrushDX);

				// Rows are indented 5 px; the heading's r.Y += 4 above has already moved r below
				// the box top.
				r.X += 5;
				
				//Symbol Weights Texts
				foreach (KeyValuePair<string, double> entry in weights)
				{
					// r.Y advances by font size + 2 before each row is drawn; the ticker gets the
					// left half of the box.
					RenderTarget.DrawText(entry.Key + " ", textFormat3, new SharpDX.RectangleF(r.X, r.Y+=(infoBoxFontSize + 2), (r.Width/2), infoBoxFontSize), textBrushDX);
					// Shifting right by half the width less 10 px places the right-aligned value
					// column. The shift is undone after the value, so the next row starts at the
					// left again.
					r.X += r.Width/2 - 10;
					// Weights are printed as given, rounded to two decimals with a percent sign,
					// so 50 becomes '50.00%' and -30 becomes '-30.00%', whether or not they sum to
					// 100.
					RenderTarget.DrawText(Math.Round(entry.Value, 2).ToString("0.00")  + "%", textFormat, new SharpDX.RectangleF(r.X, r.Y, (r.Width/2), infoBoxFontSize), textBrushDX);
					r.X -= r.Width/2 - 10;
				}
				// Drawn only when relIndexWeight is not 1; since it is the last row, its shift to
				// the right is not undone.
				if(relIndexWeight != 1)
				{
					RenderTarget.DrawText("REL.IDX", textFormat3, new SharpDX.RectangleF(r.X, r.Y+=(infoBoxFontSize + 2), (r.Width/2), infoBoxFontSize), textBrushDX);
					r.X += r.Width/2 - 10;
					RenderTarget.DrawText(Math.Round(relIndexWeight, 2).ToString("0.00")  + "%", textFormat, new SharpDX.RectangleF(r.X, r.Y, (r.Width/2), infoBoxFontSize), textBrushDX);
				}	
				textBrushDX.Dispose();
				textFormat.Dispose();
				textFormat2.Dispose();
				textFormat3.Dispose();
				factory.Dispose();
			}

		    private void drawProfilePrices(Dictionary<double, double> prices, double high, double low, double pocVal, double pocVol, Brush profileBrush, Brush borderBrush, Brush profilePocBrush, int borderWidth, float opacity, int x, ChartControl chartControl, ChartScale chartScale)
		    {
				SharpDX.Direct2D1.Brush borderBrushDX = borderBrush.ToDxBrush(RenderTarget);
				SharpDX.Direct2D1.Brush profileBrushDX = profileBrush.ToDxBrush(RenderTarget);
				
				float barWidth = chartControl.GetBarPaintWidth(chartControl.BarsArray[0]);
				float maxWidth = ChartControl.Properties.BarDistance;

				SharpDX.RectangleF levelRect = new SharpDX.RectangleF();
				levelRect.X = x - barWidth * 0.5f;

				float volMax = (float)pocVol;
				if(volMax == 0)
				{
					Print("PocVol is 0");
					return;
				}

				Dictionary<double, double> priceLevels = new Dictionary<double, double>(prices);

				float barHeight = (chartScale.GetYByValue(high) - chartScale.GetYByValue(low)) / priceLevels.Count;

				foreach (KeyValuePair<double, double> p in priceLevels)
				{
					levelRect.Y = chartScale.GetYByValue(p.Key);

					float val = (float)p.Value;
					float percentage = ((val/ volMax));
					
					levelRect.Width = maxWidth * percentage;
					levelRect.Height = barHeight;
					
					if(volMax == val)
					{
						SharpDX.Direct2D1.Brush profilePocBrushDX = profilePocBrush.ToDxBrush(RenderTarget);
						RenderTarget.FillRectangle(levelRect, profilePocBrushDX);
						profilePocBrushDX.Dispose();
					} else {
						profileBrushDX.Opacity = Math.Max(0.01f, (0.8f * percentage));
						RenderTarget.FillRectangle(levelRect, profileBrushDX);
					}
					
					borderBrushDX.Opacity = Math.Max(0.1f,(0.8f * percentage));
					RenderTarget.DrawRectangle(levelRect, borderBrushDX, borderWidth);
				}
				
				profileBrushDX.Dispose();
				borderBrushDX.Dispose();
		    }
	
			private void Put (string path, string content)
			{
				using (FileStream fs = File.Create(path))
				{
					byte[] data = new System.Text.UTF8Encoding(true).GetBytes(content);
					fs.Write(data, 0, data.Length);
				}
			}
		#endregion
	}
}
