/*
 * Builds a synthetic intraday index from a list of tickers and plots it as open, high, low and
 * close series. In Configure it reads symbol renames and splits from two user files, splits the
 * ticker list into legs on '|', expands '$' index names and creates one Symbol per ticker with its
 * market cap and sign. ProcessTick stores each split-adjusted price. Once every symbol has a
 * price, GetLast fixes per-symbol multipliers from market-cap weights and sums price times
 * multiplier, offset so the first full value equals StartingValue. OnBarUpdate copies the
 * resulting field last into the current bar's plots, and a session start clears all prices until
 * each symbol trades again.
 */
#region Using declarations

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using NinjaTrader.Cbi;
using NinjaTrader.Gui;
using NinjaTrader.NinjaScript;
using NinjaTrader.Data;
using NinjaTrader.NinjaScript.AddOns;
using NinjaTrader.Gui.Chart;
using System.Collections.Concurrent;
using System.Windows.Threading;
using NinjaTrader.Core;
using System.Windows;
using System.Net.Http;
using System.Resources;
using System.Security;
using NinjaTrader.NinjaScript.Indicators;
using System.Windows.Media;
using System.IO;
using System.Threading;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
#endregion

namespace NinjaTrader.NinjaScript.Indicators.IxtaBex.CoreIndicators
{
    /// <summary>
    /// Prices reach the basket only through ProcessTick; the chart's own bar series sets only bar
    /// and session boundaries in OnBarUpdate.
    /// </summary>
    public class sjCapIndexIntradayLibrary : Indicator
    {
        #region Variables 

        /// <summary>
        /// Created on the chart dispatcher once the indicator turns historical; fires a license
        /// check every 165 seconds and is disabled at termination.
        /// </summary>
        private DispatcherTimer Timer;
        /// <summary>
        /// True until the first GetLast call that finds a price for every symbol. That call fixes
        /// weights and multipliers, which then stay fixed for the life of the instance, across
        /// sessions too.
        /// </summary>
        private bool isFirstTick = true;
        /// <summary>
        /// Number of '|'-separated legs. Each leg's weights are divided by it, so every leg gets an
        /// equal share of the basket.
        /// </summary>
        public int LegCount = 1;
        /// <summary>
        /// Keyed by ticker without its leading '-'. A ticker listed twice keeps only its first
        /// entry, sign and leg.
        /// </summary>
        private ConcurrentDictionary<string, Symbol> Symbols = new ConcurrentDictionary<string, Symbol>();
        /// <summary>
        /// Signed weight per ticker, filled once when the multipliers are fixed; a short's weight
        /// is negative.
        /// </summary>
        public ConcurrentDictionary<string, double> WeightsDict = new ConcurrentDictionary<string, double>();
        /// <summary>
        /// One split per ticker from the splits file; a repeated ticker keeps its first line.
        /// </summary>
        private ConcurrentDictionary<string, Split> SplitsDict = new ConcurrentDictionary<string, Split>();
        /// <summary>
        /// Maps each ticker to its leg number; the first entry for a ticker wins.
        /// </summary>
        private ConcurrentDictionary<string, int> ProcessDict = new ConcurrentDictionary<string, int>();
        public List<string> AppErrors = new List<string>();
        /// <summary>
        /// CurrentBars[0] of the last bar OnBarUpdate started; a higher index marks a new bar.
        /// </summary>
        private int activeBar = -1;
        /// <summary>
        /// Latest index value fed to the plots; zero means not every symbol has had a price since
        /// the last session start.
        /// </summary>
        private double last = 0;
        private double prevLast = 0;
        /// <summary>
        /// When set, each leg's starting notional comes from its market cap's share of SPY's
        /// instead of Value. DataLoaded turns it off for baskets with shorts, an unshorted SPY or
        /// QQQ, or more than one leg.
        /// </summary>
        private bool impactMode = false;
        public bool HasShorts = false;
        public bool ContainsMajorIndex = false;
        /// <summary>
        /// Sum of market caps over all entries as listed, counting shorts as positive and a
        /// repeated ticker each time.
        /// </summary>
        public double AbsMarketCap = 0;
        /// <summary>
        /// Offset added to every raw basket total so that the first full total equals
        /// StartingValue.
        /// </summary>
        private double StartingAdjustment = 0;
        private SessionIterator sessionIterator;

        #endregion

        #region Miscellaneous

        /// <summary>
        /// Runs on the chart dispatcher at each timer tick and starts the license check without
        /// awaiting it.
        /// </summary>
        void TimerEventProcessor(Object myObject, EventArgs myEventArgs)
        {
            sjUtilities.LicenseCheckAsync(Name);
        }

        #endregion

        #region GetLast(), SplitAdjust(), Process Core Indexes()

        /// <summary>
        /// Applies a split only to ticks stamped strictly after the split date. For example,
        /// multiplier 4 turns a price of 25 into 100, while a tick at the split date itself stays
        /// 25.
        /// </summary>
        private double SplitAdjust(double price, string instrument, DateTime time)
        {
            Split split;
            if (SplitsDict.TryGetValue(instrument, out split) && (time > split.SplitDate))
            {
                return price * split.SplitMultiplier;
            }
            else
            {
                return price;
            }
        }

        /// <summary>
        /// Returns 0 until every symbol has a nonzero adjusted price, and callers read 0 as no
        /// value yet. Before the first full set, Multiplier is still 1, so the zero test is only a
        /// readiness check. The first full set then fixes the multipliers and recomputes the total
        /// with them.
        /// </summary>
        private double GetLast()
        {
            double total = 0;
            foreach (KeyValuePair<string, Symbol> kv in Symbols)
            {
                // This local shadows the field last.
                double last = kv.Value.GetLast();
                if (last == 0)
                    return 0;

                total += last;

            }
            if (isFirstTick)
            {
                isFirstTick = false;
                for (int i = 1; i <= LegCount; i++)
                {
                    double legMarketCap = 0;
                    foreach (KeyValuePair<string, Symbol> kv in Symbols)
                    {
                        if (i == kv.Value.LegNumber)
                        {
                            // The first full prices become each symbol's cost per share, the base
                            // the multiplier divides by.
                            kv.Value.StartingCostPerShare = kv.Value.Last;
                            legMarketCap += kv.Value.StartingMarketCap;
                        }
                    }
                    foreach (KeyValuePair<string, Symbol> kv in Symbols)
                    {
                        if (i == kv.Value.LegNumber)
                        {
                            var originalBasketTotalStartingValue = kv.Value.BasketTotalStartingValue;
                            if (impactMode)
                            {
                                // Impact mode sizes the leg at 10000 times its market-cap share of
                                // SPY: a leg worth 10% of SPY's cap gets weight 0.1, legSize 10
                                // and a starting notional of 1000.
                                var weight = legMarketCap / sjUtilities.sjFund.GetData("SPY", "marketCap");
                                var legSize = (weight *100);
                                originalBasketTotalStartingValue = legSize * 100;
                            }
                            kv.Value.BasketTotalStartingMarketCap = legMarketCap;
                            // Example with one leg: caps 300 and 100 give legMarketCap 400 and
                            // weights 0.75 and 0.25. With Value 1000 and prices 50 and 20, the
                            // multipliers are 15 and 12.5, so the basket starts at 750 + 250 =
                            // 1000. With two legs, each weight is halved.
                            kv.Value.Weight = kv.Value.StartingMarketCap / kv.Value.BasketTotalStartingMarketCap / LegCount;
                            // Shares held are the weighted notional divided by the starting price,
                            // negative for a short so that its rises lower the index.
                            kv.Value.Multiplier = (kv.Value.Weight * originalBasketTotalStartingValue) / kv.Value.StartingCostPerShare * kv.Value.Direction;
                            kv.Value.TotalInvested = kv.Value.Weight * originalBasketTotalStartingValue;
                            WeightsDict.TryAdd(kv.Key, kv.Value.Weight * kv.Value.Direction);
                        }
                    }
                }
                // Recomputes the total with the new multipliers, since the first loop summed raw
                // prices.
                double total2 = 0;
                foreach (KeyValuePair<string, Symbol> kv in Symbols)
                {
                    double last2 = kv.Value.GetLast();
                    // A symbol whose multiplier came out zero, as with a market cap of 0, yields
                    // zero here and the call returns no value.
                    if (last2 == 0)
                    {
                        Print("This is an issue");
                        return 0;
                    }
                    total2 += last2;
                }
                // For example, StartingValue 1200 over a raw total of 1000 gives an adjustment of
                // 200, so the index opens at 1200 and later moves one for one with the basket.
                StartingAdjustment = StartingValue - total2;
                return total2;
            }
            return total;
        }

        /// <summary>
        /// Called at each session start. It clears the index and every symbol's price, so the index
        /// stays blank until each symbol ticks again in the new session; weights and multipliers
        /// stay as first fixed.
        /// </summary>
        private void SetOpensToZero()
        {
            last = 0;

            foreach (KeyValuePair<string, Symbol> kv in Symbols)
            {
                kv.Value.Last = 0;
            }
        }

        /// <summary>
        /// Expands entries containing '$' into the member list stored for that name in IndexesDict
        /// and keeps other entries as they are. For example, '-$X' with members 'A,-B' becomes '-A'
        /// and 'B', so shorting an index flips each member's sign, while '$X' keeps the members'
        /// own signs.
        /// </summary>
        private List<string> ProcessCoreIndexes(List<string> tickers)
        {
            List<string> newTickers = new List<string>();
            foreach (string originalTicker in tickers)
            {
                if (!originalTicker.Contains("$"))
                {
                    newTickers.Add(originalTicker);
                    continue;
                }
                bool tickerIsShort = false;
                if (originalTicker[0] == '-')
                {
                    tickerIsShort = true;
                }
                var indexName = originalTicker.TrimStart('-');
                if (sjUtilities.sjFund.IndexesDict.ContainsKey(indexName))
                {
                    var indexSymbols = sjUtilities.sjFund.IndexesDict[indexName].Split(',');
                    foreach (var indexSymbol in indexSymbols)
                    {
                        if (indexSymbol[0] == '-' && tickerIsShort != false)
                        {
                            newTickers.Add(indexSymbol.TrimStart('-'));
                        }
                        else if (indexSymbol[0] != '-' && tickerIsShort != false)
                        {
                            newTickers.Add("-" + indexSymbol);
                        }
                        else if (indexSymbol[0] == '-' && tickerIsShort == false)
                        {
                            newTickers.Add(indexSymbol);
                        }
                        else if (indexSymbol[0] != '-' && tickerIsShort == false)
                        {
                            newTickers.Add(indexSymbol);
                        }
                    }
                }
                else
                {
                    // An unknown index name returns the full input list at once, dropping
                    // members expanded so far; the unknown entry then goes on as a ticker.
                    return tickers;
                }
            }
            return newTickers;
        }

        /// <summary>
        /// Drops every space and turns commas inside parentheses into '^', so a later split on ','
        /// keeps a parenthesised group as one entry. For example, 'A, (B,C) | D' becomes
        /// 'A,(B^C)|D'.
        /// </summary>
        private string PreProcessTickers(string tickerList)
        {
            string newTickerList = "";
            bool insideParens = false;

            for (int x = 0; x < tickerList.Length; x++)
            {
                if (tickerList[x] != ' ')
                {
                    if (tickerList[x] == '(')
                    {
                        insideParens = true;
                    }
                    if (tickerList[x] == ')')
                    {
                        insideParens = false;
                    }
                    if (tickerList[x] == ',' && insideParens != false)
                    {
                        newTickerList += '^';
                    }
                    else
                    {
                        newTickerList += tickerList[x];
                    }
                }
            }

            return newTickerList;
        }

        #endregion Lib_Code

        #region Call_On_Bar

        /// <summary>
        /// Lets code outside the class run OnBarUpdate, which is protected.
        /// </summary>
        public void CallOnBarUpdate()
        {
            OnBarUpdate();
        }

        #endregion Call_On_Bar

        #region Indicator_Code

        /// <summary>
        /// Configure builds Symbols and must finish before any ProcessTick call, since ProcessTick
        /// indexes Symbols directly.
        /// </summary>
        protected override void OnStateChange()
        {
            if (State == State.SetDefaults)
            {
                Description = @"Enter the description for your new custom Indicator here.";
                Name = "sjCapIndexIntradayLibrary";
                Calculate = Calculate.OnEachTick;
                BarsRequiredToPlot = 0;
                IsOverlay = false;
                MaximumBarsLookBack = MaximumBarsLookBack.Infinite;
                DisplayInDataBox = true;
                DrawOnPricePanel = true;
                DrawHorizontalGridLines = true;
                DrawVerticalGridLines = true;
                PaintPriceMarkers = true;
                ScaleJustification = NinjaTrader.Gui.Chart.ScaleJustification.Right;
                IsSuspendedWhileInactive = true;

                TickerList = "MSFT,AAPL";
                StartingValue = 1000;
                Value = 1000;
                Initialized = false;
                IgnoreTicksThresh = 4;

                // Plot order fixes Values indexes 0 to 3, which the SjOpens, SjHighs, SjLows and
                // SjCloses properties read.
                AddPlot(Brushes.DodgerBlue, "SjOpens");
                AddPlot(Brushes.DodgerBlue, "SjHighs");
                AddPlot(Brushes.DodgerBlue, "SjLows");
                AddPlot(Brushes.DodgerBlue, "SjCloses");

            }
            else if (State == State.Configure)
            {
                // Clear the errors..... 
                AppErrors.Clear();
                sjUtilities.LicenseCheckAsync(Name);

                if (TickerList == "")
                    AppErrors.Add("IxtaBex Error: Please enter some symbols into the preferences.");

                // Updates Custom Symbols
                var updatedSymbols = new Dictionary<string, string>();

                var waitTime = DateTime.UtcNow;

                bool fileReadIsSuccessful = false;
                // Tries the renames file for up to 400 ms. An IOException, such as on a locked
                // file, logs a warning and retries after 100 ms, while a missing file or a
                // completed read ends the loop at once.
                while (DateTime.UtcNow - waitTime < TimeSpan.FromMilliseconds(400))
                {
                    if (!File.Exists(Globals.UserDataDir + "sj-symbols.txt") || fileReadIsSuccessful)
                        break;

                    try
                    {
                        string[] updatedSymbolsData = File.ReadAllLines(Globals.UserDataDir + "sj-symbols.txt");
                        foreach (string symbolData in updatedSymbolsData)
                        {
                            string[] splitData = symbolData.Split('=');
                            // Each line holds "old=new"; a line without '=', such as a blank one, is
                            // skipped, and a repeated key keeps its first mapping.
                            if (splitData.Length > 1 && !updatedSymbols.ContainsKey(splitData[0]))
                                updatedSymbols.Add(splitData[0], splitData[1]);
                        }
                        fileReadIsSuccessful = true;
                    }
                    catch (IOException ex)
                    {
                        NinjaScript.Log("IxtaBex Error: " + ex, LogLevel.Warning);
                        Thread.Sleep(100);
                    }
                }
                foreach (KeyValuePair<string, string> updatedSymbol in updatedSymbols)
                {
                    // Renames replace a key only where it stands as a whole ticker, not inside a
                    // longer one.
                    TickerList = Regex.Replace(TickerList, @"(?<![\w.])" + Regex.Escape(updatedSymbol.Key) + @"(?![\w.])", match => updatedSymbol.Value);
                }

                // Updates splits
                waitTime = DateTime.UtcNow;

                bool fileReadIsSuccessful2 = false;
                // Same 400 ms retry pattern as the renames file.
                while (DateTime.UtcNow - waitTime < TimeSpan.FromMilliseconds(400))
                {
                    if (!File.Exists(Globals.UserDataDir + "sj-splits.txt") || fileReadIsSuccessful2)
                        break;

                    try
                    {
                        string[] updatedSplitsData = File.ReadAllLines(Globals.UserDataDir + "sj-splits.txt");
                        foreach (string splitData in updatedSplitsData)
                        {
                            // Each split line is "ticker,date,multiplier". A line with fewer fields,
                            // such as a blank one, or a bad multiplier is skipped; a bad date adds
                            // an error and skips the line.
                            var lineParts = splitData.Split(',');
                            if (lineParts.Length < 3)
                                continue;

                            // datetime splitDate, double splitMultiplier
                            DateTime splitDate;
                            double multiplier;
                            if (!DateTime.TryParse(lineParts[1], out splitDate))
                            {
                                AppErrors.Add("IxtaBex Error: Symbol '" + lineParts[0] + "' has an invalid split date. Use this format: '08/31/2020 16:00'. Note the Military time and no AM or PM.");
                            }
                            else if (double.TryParse(lineParts[2], out multiplier))
                            {
                                SplitsDict.TryAdd(lineParts[0], new Split(splitDate, multiplier));
                            }
                        }
                        fileReadIsSuccessful2 = true;
                    }
                    catch (IOException ex)
                    {
                        NinjaScript.Log("IxtaBex Error: " + ex, LogLevel.Warning);
                        Thread.Sleep(100);
                    }
                }

                // Splits legs on '|' after preprocessing and drops empty legs. For example,
                // 'A,B|-C' gives two legs, numbered 1 and 2 through x below.
                List<string> originalTickerList = new List<string>(PreProcessTickers(TickerList).Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries));
                LegCount = originalTickerList.Count;
                int x = 1;
                foreach (string tickerList in originalTickerList)
                {
                    string[] tickerArray = tickerList.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    // Entries are trimmed and upper-cased before index expansion and lookup.
                    List<string> originaltickers = new List<string>(tickerArray.Select(element => element.Trim().ToUpper()).ToArray());
                    List<string> tickers = ProcessCoreIndexes(originaltickers);

                    foreach (string originalTicker in tickers)
                    {
                        int direction = 1;
                        // A leading '-' marks a short. The sign is stripped for the key, so
                        // '-MSFT' and 'MSFT' share one Symbol and the first listed wins.
                        if (originalTicker[0] == '-')
                        {
                            direction = -1;
                            HasShorts = true;
                        }
                        string ticker = originalTicker.TrimStart('-');

                        // Tested on the signed entry, so a shorted SPY or QQQ is counted through
                        // HasShorts instead.
                        if (originalTicker == "SPY" || originalTicker == "QQQ")
                            ContainsMajorIndex = true;

                        double marketCap = 0;
                        // A ticker missing from the data gets cap 0 and an error, but is still
                        // added to the basket.
                        if (sjUtilities.sjFund.DataDict.ContainsKey(ticker))
                            marketCap = sjUtilities.sjFund.GetData(ticker, "marketCap");
                        else
                            AppErrors.Add("IxtaBex error: " + ticker + " not found in our database.");
                        AbsMarketCap += marketCap;
                        // Every symbol starts with Value as its leg notional; impact mode uses its
                        // own figure when the weights are fixed.
                        Symbols.TryAdd(ticker, new Symbol(ticker, x, direction, marketCap, Value));
                        // Initial symbols
                        ProcessDict.TryAdd(ticker, x);
                    }
                    x++;
                }
            }
            else if (State == State.DataLoaded)
            {
                sessionIterator = new NinjaTrader.Data.SessionIterator(Bars);
                // Impact mode applies only to a single leg with no shorts and no unshorted SPY or
                // QQQ; otherwise it is switched off here, before any tick.
                if ((HasShorts || ContainsMajorIndex || LegCount > 1) && impactMode)
                {
                    impactMode = false;

                    return;
                }
            }
            else if (State == State.Historical)
            {
                // Stops a second timer from starting on a repeated Historical transition. Without
                // a chart there is no dispatcher, so no timer starts.
                if (Timer != null) return;
                if (ChartControl == null) return; // some chart weirdness
                Dispatcher chartDispatcher = ChartControl.Dispatcher;

                chartDispatcher.InvokeAsync((() =>
                {
                    Timer = new DispatcherTimer();
                    Timer.Interval = TimeSpan.FromMilliseconds(165000);// 165 seconds              
                    Timer.Tick += new EventHandler(TimerEventProcessor);
                    Timer.IsEnabled = true;
                }));
            }
            else if ((State == State.Terminated))
            {
                // Stops the timer so its license checks end with the indicator.
                if (Timer != null)
                {
                    Timer.IsEnabled = false;
                    Timer = null;
                }
            }
        }

        /// <summary>
        /// instrument must be a Symbols key, which has no leading '-', or the dictionary indexer
        /// throws KeyNotFoundException. Only the field last changes here, and a zero result leaves
        /// it at its previous value; the plots pick it up when OnBarUpdate next runs.
        /// </summary>
        public void ProcessTick(double price, string instrument, DateTime time)
        {
            Symbols[instrument].Last = SplitAdjust(price, instrument, time);
            var result = GetLast();
            if (result != 0)
            {
                last = result + StartingAdjustment;
                prevLast = last;
            }
        }
        /// <summary>
        /// Takes its price only from the field last; the primary series supplies only bar and
        /// session boundaries.
        /// </summary>
        protected override void OnBarUpdate()
        {
            // Handle bars processed on an indicator's first tick event before the indicator is in a Realtime state
            if (CurrentBars[0] < 0)
                return;

            // On the first tick of a new bar...
            if (CurrentBars[0] > activeBar)
            {
                // If this is a new bar that is also at the beginning of a session...
                if (Bars.IsFirstBarOfSession)
                    SetOpensToZero();
                else if (SjCloses.IsValidDataPoint(1))
                {
                    // A new bar mid-session opens flat at the previous close, so it shows a value
                    // even before the next full update; after a bar without one it waits for the
                    // first full update.
                    SjOpens[0] = SjCloses[1];
                    SjHighs[0] = SjCloses[1];
                    SjLows[0] = SjCloses[1];
                    SjCloses[0] = SjCloses[1];
                }
                // Recording the bar keeps the reset above from repeating on later ticks of the
                // same bar.
                activeBar = CurrentBars[0];
            }

            // Do not update the cap index until all data is available for all plots
            if (last == 0)
                return;


            // First tick of the new bar
            if (!SjOpens.IsValidDataPoint(0))
            {
                // A session's first bar, or a bar after one without values, opens at the first
                // full index value it sees.
                SjOpens[0] = last;
                SjHighs[0] = last;
                SjLows[0] = last;
                SjCloses[0] = last;
            }
            // Subsequent ticks, update high/low/close
            else
            {
                // High and low track every value of last seen within the bar.
                SjHighs[0] = last > SjHighs[0] ? last : SjHighs[0];
                SjLows[0] = last < SjLows[0] ? last : SjLows[0];
                SjCloses[0] = last;
            }
        }

        #endregion

        #region Properties

        [NinjaScriptProperty]
        [Display(Name = "Symbol List (csv list)", Description = "Single symbol or comma separated list of symbols", Order = 10, GroupName = "Parameters")]
        public string TickerList { get; set; }

        [NinjaScriptProperty]
        [Display(Name = "Starting Value", Order = 20, GroupName = "Parameters")]
        public double StartingValue { get; set; }

        [NinjaScriptProperty]
        [Display(Name = "Value", Order = 30, GroupName = "Parameters")]
        public double Value { get; set; }

        [NinjaScriptProperty]
        [Display(Name = "Ignore Ticks Threshold", Order = 40, GroupName = "Parameters")]
        public int IgnoreTicksThresh { get; set; }

        /// <summary>
        /// Exposed setting for impactMode; DataLoaded can still turn a true value off.
        /// </summary>
        [NinjaScriptProperty]
        [Display(Name = "Impact Mode", Order = 50, GroupName = "Parameters")]
        public bool ImpactMode
        {
            get { return impactMode; }
            set { impactMode = value; }
        }

        [Browsable(false)]
        [XmlIgnore]
        public bool Initialized { get; set; }

        [Browsable(false)]
        [XmlIgnore]
        public Series<double> SjOpens { get { return Values[0]; } }

        [Browsable(false)]
        [XmlIgnore]
        public Series<double> SjHighs { get { return Values[1]; } }

        [Browsable(false)]
        [XmlIgnore]
        public Series<double> SjLows { get { return Values[2]; } }

        [Browsable(false)]// this line prevents the data series from being displayed in the indicator properties dialog, do not remove
        [XmlIgnore] //this line ensures that the indicator can be saved/recovered as part of a chart template, do not remove
        public Series<double> SjCloses { get { return Values[3]; } }

        #endregion

        /// <summary>
        /// Per-ticker state: leg, sign, market cap, latest split-adjusted price and the multiplier
        /// fixed on the first full set of prices.
        /// </summary>
        private class Symbol
        {
            private string Ticker { get; set; }
            public double Last { get; set; }
            public double Multiplier { get; set; }
            public int Direction { get; set; }
            public double Weight { get; set; }
            public int LegNumber { get; set; }
            public double TotalInvested { get; set; }
            public double StartingMarketCap { get; set; }
            public double StartingCostPerShare { get; set; }
            /// <summary>
            /// Sum of the starting market caps of this symbol's leg, stored in each member.
            /// </summary>
            public double BasketTotalStartingMarketCap = 0;
            /// <summary>
            /// The Value passed at creation. Impact mode computes its own notional without changing
            /// this field.
            /// </summary>
            public double BasketTotalStartingValue = 0;
            public double SplitMultiplier { get; set; }
            public DateTime SplitDate { get; set; }
            public bool HasSplit { get; set; }

            public Symbol(string ticker, int legNumber, int direction, double startingMarketCap, double basketTotalStartingValue)
            {
                StartingMarketCap = startingMarketCap;
                Direction = direction;
                BasketTotalStartingValue = basketTotalStartingValue;
                Ticker = ticker;
                Last = 0;
                LegNumber = legNumber;

                HasSplit = false;
                Multiplier = 1;
            }
            /// <summary>
            /// Returns the signed contribution, price times shares. Zero means no price yet, and
            /// Multiplier is 1 until the weights are fixed.
            /// </summary>
            public double GetLast()
            {
                if (Last == 0)
                    return 0;

                return Last * Multiplier;
            }
        }

        /// <summary>
        /// Split date and price multiplier read from one splits-file line.
        /// </summary>
        private class Split
        {
            public double SplitMultiplier { get; set; }
            public DateTime SplitDate { get; set; }

            public Split(DateTime splitDate, double splitMultiplier)
            {
                SplitDate = splitDate;
                SplitMultiplier = splitMultiplier;
            }
        }
    }
}

#region NinjaScript generated code. Neither change nor remove.

namespace NinjaTrader.NinjaScript.Indicators
{
    public partial class Indicator
    {
        /// <summary>
        /// Creates the indicator with these parameters and registers it as a child of the calling
        /// indicator.
        /// </summary>
        public IxtaBex.CoreIndicators.sjCapIndexIntradayLibrary sjCapIndexIntradayLibrary(string tickerList, double startingValue, double value, int ignoreTicksThresh, bool impactMode)
        {
            return AddChildIndicator(new IxtaBex.CoreIndicators.sjCapIndexIntradayLibrary() { TickerList = tickerList, StartingValue = startingValue, Value = value, IgnoreTicksThresh = ignoreTicksThresh, ImpactMode = impactMode });
        }
    }
}

#endregion
