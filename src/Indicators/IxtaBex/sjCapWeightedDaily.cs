#region Using declarations
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using NinjaTrader.Cbi;
using NinjaTrader.Data;
using NinjaTrader.Core;
using NinjaTrader.Gui;
using NinjaTrader.Gui.Chart;
using System.Windows;
using System.Windows.Threading;
using SharpDX;
using SharpDX.Direct2D1;
using SharpDX.DirectWrite;
using System.Windows.Media;
using NinjaTrader.NinjaScript;
using NinjaTrader.NinjaScript.DrawingTools;
using System.IO;
using System.Net.Http;
using NinjaTrader.NinjaScript.AddOns;
#endregion

namespace NinjaTrader.NinjaScript.Indicators.IxtaBex
{
    /// <summary>
    /// Orders the eleven basket groups in the property grid from one to eleven; each name here must
    /// match the GroupName string used by the basket properties below for this order to apply to
    /// them.
    /// </summary>
    [CategoryOrder("Basket One", 1)]
    [CategoryOrder("Basket Two", 2)]
    [CategoryOrder("Basket Three", 3)]
    [CategoryOrder("Basket Four", 4)]
    [CategoryOrder("Basket Five", 5)]
    [CategoryOrder("Basket Six", 6)]
    [CategoryOrder("Basket Seven", 7)]
    [CategoryOrder("Basket Eight", 8)]
    [CategoryOrder("Basket Nine", 9)]
    [CategoryOrder("Basket Ten", 10)]
    [CategoryOrder("Basket Eleven", 11)]
    public class sjCapWeightedDaily : Indicator
    {
        /// <summary>
        /// Error messages gathered during Configure. While the list is non-empty, OnBarUpdate draws
        /// them as fixed centred text and returns before any tick is processed, so a single bad
        /// ticker, split date or oversized list stops every basket from plotting.
        /// </summary>
        List<String> AppErrors = new List<String>();
        /// <summary>
        /// Keys of baskets whose Show flag was true at Configure, in BasketsDict enumeration order.
        /// The forced index updates, the min/max pass and the render pass iterate this list rather
        /// than all of BasketsDict, so hidden baskets are neither updated nor drawn.
        /// </summary>
        List<int> VisibleBaskets = new List<int>();
        /// <summary>
        /// Keys of shown baskets whose DrawLabel is set; OnRender draws one right-edge price tag
        /// per entry.
        /// </summary>
        List<int> LabelBaskets = new List<int>();
        /// <summary>
        /// Keys of shown baskets with DrawInfoBox set, re-sorted ascending after each insert.
        /// OnRender stacks the info boxes from the top down in this order, so basket 1 always sits
        /// above basket 3.
        /// </summary>
        List<int> InfoBoxBaskets = new List<int>();
        /// <summary>
        /// All eleven baskets, keyed 1 to 11 and created in SetDefaults. Every basket property
        /// getter and setter indexes this dictionary with a fixed key, so the entries must exist
        /// before saved or user-edited property values are applied.
        /// </summary>
        Dictionary<int, Basket> BasketsDict = new Dictionary<int, Basket>();
        /// <summary>
        /// Ticker to the keys of every shown basket containing it, with no key listed twice.
        /// OnBarUpdate looks up the ticking instrument's name here, so a ticker shared by several
        /// baskets updates each of them from one tick. Tickers that appear only in the comparison
        /// index are not entered.
        /// </summary>
        Dictionary<string, List<int>> ProcessDict = new Dictionary<string, List<int>>();
        /// <summary>
        /// Splits read from sj-splits.txt, keyed by the ticker text exactly as written in the file;
        /// the first line for a ticker wins.
        /// </summary>
        Dictionary<String, Split> SplitsDict = new Dictionary<string, Split>();
        SessionIterator sessionIterator;
        /// <summary>
        /// Primary-series bar index the current secondary tick is attributed to; it becomes the key
        /// of the SjBars entry the tick updates. Starts at -1 and is set on every OnBarUpdate that
        /// passes the error and empty-bar checks.
        /// </summary>
        int activeBar = -1;
        bool isFirstTick = true;
        int count = 1;
        /// <summary>
        /// Brush of the chart's axis pen, captured on entering the Historical state and used as the
        /// text colour of the impact-mode line.
        /// </summary>
        System.Windows.Media.Brush axisColor;
        System.Windows.Media.Brush zeroLineBrush;
        /// <summary>
        /// Set only while weighting an active index that has at least one member; OnRender then
        /// draws a horizontal line at zero across the visible bars.
        /// </summary>
        bool drawZeroLine;

        /// <summary>
        /// Comparison index. Configure always assigns it, either an active one built from
        /// ComparisonTickers or an inactive placeholder, so OnBarUpdate and OnRender dereference it
        /// without a null check.
        /// </summary>
        Index index;

        /// <summary>
        /// Drives setup through the NinjaTrader states: SetDefaults seeds properties and the
        /// default baskets, Configure parses all inputs, adds data series and fixes every weight,
        /// DataLoaded creates the session iterator and the licence timer, Historical captures the
        /// axis colour and Terminated stops the timer.
        /// </summary>
        protected override void OnStateChange()
        {
            // The eleven baskets created here are the only Basket instances; the property setters
            // later overwrite their fields instead of creating new ones.
            if (State == State.SetDefaults)
            {
                Description = @"Enter the description for your new custom Indicator here.";
                Name = "sjCapWeightedDaily";
                // Per-tick calculation makes every real-time tick of the added one-tick series
                // reach OnBarUpdate as it arrives, so basket bars move live.
                Calculate = Calculate.OnEachTick;
                IsOverlay = false;
                DisplayInDataBox = true;
                DrawOnPricePanel = false;
                DrawHorizontalGridLines = true;
                DrawVerticalGridLines = true;
                PaintPriceMarkers = true;
                ScaleJustification = NinjaTrader.Gui.Chart.ScaleJustification.Right;
                IsSuspendedWhileInactive = false;
                MaximumBarsLookBack = MaximumBarsLookBack.Infinite;
                LabelTextAdjustment = 0;
                LabelWidthAdjustment = 0;
                InfoBoxWidthAdjustment = 0;
                InfoBoxFontSize = 12;
                IgnoreTicksThresh = 1;
                // A non-empty default makes the comparison index active, so by default every
                // basket plots its value minus the index value rather than its raw change.
                ComparisonTickers = "SPY";
                ComparisonIndexName = "S&P 500";
                zeroLineBrush = System.Windows.Media.Brushes.DarkGray;
                ImpactMode = false;
                IndexInfoBox = false;
                // Arguments are name, key, ticker list, show flag, up, down and label-text
                // brushes, opacity 100 and line width 0. The key passed in equals the dictionary
                // key, because the properties reach each basket only through that key. Each
                // default list holds one ticker, and line width 0 means candles.
                BasketsDict.Add(1, new Basket("Technology", 1, "XLK", true, System.Windows.Media.Brushes.Green, System.Windows.Media.Brushes.Red, System.Windows.Media.Brushes.White, 100, 0));
                BasketsDict.Add(2, new Basket("Discretionary", 2, "XLY", true, System.Windows.Media.Brushes.Yellow, System.Windows.Media.Brushes.Gray, System.Windows.Media.Brushes.Black, 100, 0));
                BasketsDict.Add(3, new Basket("Communciations", 3, "XLC", true, System.Windows.Media.Brushes.Blue, System.Windows.Media.Brushes.Black, System.Windows.Media.Brushes.White, 100, 0));
                BasketsDict.Add(4, new Basket("Financials", 4, "XLF", true, System.Windows.Media.Brushes.LightGreen, System.Windows.Media.Brushes.DarkOliveGreen, System.Windows.Media.Brushes.Black, 100, 0));
                BasketsDict.Add(5, new Basket("Energy", 5, "XLE", true, System.Windows.Media.Brushes.MistyRose, System.Windows.Media.Brushes.Firebrick, System.Windows.Media.Brushes.Black, 100, 0));
                BasketsDict.Add(6, new Basket("Industrials", 6, "XLI", true, System.Windows.Media.Brushes.Orange, System.Windows.Media.Brushes.OrangeRed, System.Windows.Media.Brushes.White, 100, 0));
                BasketsDict.Add(7, new Basket("Basic Materials", 7, "XLB", true, System.Windows.Media.Brushes.SandyBrown, System.Windows.Media.Brushes.Chocolate, System.Windows.Media.Brushes.White, 100, 0));
                BasketsDict.Add(8, new Basket("Healthcare", 8, "XLV", true, System.Windows.Media.Brushes.Violet, System.Windows.Media.Brushes.Purple, System.Windows.Media.Brushes.White, 100, 0));
                BasketsDict.Add(9, new Basket("Consumer Staples", 9, "XLP", true, System.Windows.Media.Brushes.Pink, System.Windows.Media.Brushes.DeepPink, System.Windows.Media.Brushes.Black, 100, 0));
                BasketsDict.Add(10, new Basket("Utilities", 10, "XLU", true, System.Windows.Media.Brushes.LightGray, System.Windows.Media.Brushes.Gray, System.Windows.Media.Brushes.Black, 100, 0));
                BasketsDict.Add(11, new Basket("Real Estate", 11, "XLRE", true, System.Windows.Media.Brushes.LightSteelBlue, System.Windows.Media.Brushes.RoyalBlue, System.Windows.Media.Brushes.Black, 100, 0));

            }
            else if (State == State.Configure)
            {
                // Clears the output, the error list and the key lists and removes earlier error
                // text objects, so messages and keys from a previous configuration pass do not
                // carry over.
                ClearOutputWindow();
                AppErrors.Clear();
                VisibleBaskets.Clear();
                LabelBaskets.Clear();
                InfoBoxBaskets.Clear();
                RemoveDrawObject("app-errors");
                RemoveDrawObject("license-errors");
                // Starts the licence check without awaiting it; the outcome is read later through
                // sjUtilities.LicenseErrors at the top of OnBarUpdate, and the timer created in
                // DataLoaded repeats the call.
                sjUtilities.LicenseCheckAsync(Name);
                // Tickers already given a data series, shared by the basket and index loops below,
                // so each distinct ticker gets exactly one AddDataSeries call however many baskets
                // list it.
                var sjDataSeriesList = new List<string>();
                // Largest TotalCap among the shown baskets; impact mode without an index divides
                // every symbol's cap by it.
                double maxMarketCap = 0;

                // Aliases from sj-symbols.txt, substituted into each basket's raw ticker text
                // before it is split.
                Dictionary<string, string> symbolAliases = new Dictionary<string, string>();
                bool symbolReadLock = false;
                DateTime lockTime = DateTime.UtcNow;
                // Reads the file within a 400 ms window: a missing file ends the loop at once, a
                // successful read sets the lock flag so the next pass exits, and an IOException
                // such as a sharing violation is logged and retried after 100 ms. If no attempt
                // succeeds in time, configuration continues without aliases.
                while ((DateTime.UtcNow - lockTime) < TimeSpan.FromMilliseconds(400))
                {
                    if (!File.Exists(Globals.UserDataDir + "sj-symbols.txt") || symbolReadLock)
                    {
                        break;
                    }

                    try
                    {
                        foreach (string line in File.ReadAllLines(Globals.UserDataDir + "sj-symbols.txt"))
                        {
                            // Keys and values are not trimmed, and only the first two parts of the
                            // split are used, so a line A=B=C maps A to B.
                            var lineParts = line.Split('=');
                            // Each line reads KEY=VALUE. A line without '=', such as a blank one,
                            // is skipped, and a repeated key keeps its first alias.
                            if (lineParts.Length > 1 && !symbolAliases.ContainsKey(lineParts[0]))
                                symbolAliases.Add(lineParts[0], lineParts[1]);
                        }
                        // This flag ends the loop after one successful read. Without it the file
                        // would be read again until the 400 ms window closed.
                        symbolReadLock = true;
                    }
                    catch (IOException e)
                    {
                        Log("IxtaBex Error: " + e, NinjaTrader.Cbi.LogLevel.Error);
                        System.Threading.Thread.Sleep(100);
                    }
                }

                bool splitsReadLock = false;
                lockTime = DateTime.UtcNow;
                // Same bounded retry as the alias file; if no read of the split file succeeds
                // within 400 ms, no splits are applied and nothing is shown on the chart.
                while ((DateTime.UtcNow - lockTime) < TimeSpan.FromMilliseconds(400))
                {
                    if (!File.Exists(Globals.UserDataDir + "sj-splits.txt") || splitsReadLock)
                    {
                        break;
                    }

                    try
                    {
                        foreach (string line in File.ReadAllLines(Globals.UserDataDir + "sj-splits.txt"))
                        {
                            var lineParts = line.Split(',');
                            // Split format: AAPL,08/31/2020 16:00,4 
                            // A line with fewer fields, such as a blank one, a bad multiplier or a
                            // repeated ticker is skipped.
                            if (lineParts.Length < 3)
                                continue;
                            DateTime splitDateTimeOut;
                            double splitMultiplier;
                            // DateTime.TryParse uses the current culture, so the date must be
                            // written in a form that culture accepts.
                            bool isSplitDateFormat = DateTime.TryParse(lineParts[1], out splitDateTimeOut);

                            // A bad date is reported through AppErrors, which stops the whole
                            // indicator from plotting rather than only this ticker.
                            if (!isSplitDateFormat)
                            {
                                AppErrors.Add("IxtaBex Error: Symbol '" + lineParts[0] + "' has an invalid split date. Use this format: '08/31/2020 16:00'. Note the Military time and no AM or PM.");
                            }
                            else if (double.TryParse(lineParts[2], out splitMultiplier) && !SplitsDict.ContainsKey(lineParts[0]))
                            {
                                // Basket and index tickers are trimmed and upper-cased before they
                                // are looked up here, so a split only takes effect if its ticker
                                // is written in that same form in the file.
                                SplitsDict.Add(lineParts[0], new Split(splitDateTimeOut, splitMultiplier));
                            }
                        }
                        splitsReadLock = true;
                    }
                    catch (IOException e)
                    {
                        Log("IxtaBex Error: " + e, NinjaTrader.Cbi.LogLevel.Error);
                        System.Threading.Thread.Sleep(100);
                    }
                }

                foreach (var itemBasket in BasketsDict)
                {
                    // Only shown baskets get symbols, series and routing entries, so a hidden
                    // basket's Symbols stays empty and the weighting loops further down do nothing
                    // for it.
                    if (itemBasket.Value.Show)
                    {
                        // An empty list still puts the basket into VisibleBaskets below, but the
                        // error recorded here blocks all plotting.
                        if (itemBasket.Value.TickerList == "")
                        {
                            AppErrors.Add("IxtaBex Error: Please enter some symbols into the preferences.");
                        }

                        var basketTickers = itemBasket.Value.TickerList.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries).ToList();

                        VisibleBaskets.Add(itemBasket.Key);

                        if (itemBasket.Value.DrawInfoBox)
                        {
                            InfoBoxBaskets.Add(itemBasket.Key);
                            InfoBoxBaskets = InfoBoxBaskets.OrderBy(i => i).ToList();
                        }

                        if (itemBasket.Value.DrawLabel)
                        {
                            LabelBaskets.Add(itemBasket.Key);
                        }

                        // Aliases are substituted into this copy of the text; TickerList itself is
                        // left as the user entered it.
                        string symbolsWithSwitchesApplied = itemBasket.Value.TickerList;

                        // The lookarounds treat letters, digits, underscore and dot as ticker
                        // characters, so with an alias key BRK a standalone BRK is replaced while
                        // BRK.B is left untouched.
                        foreach (var item in symbolAliases)
                        {
                            // Aliases replace a key over the whole ticker text, applied in
                            // dictionary order, only where it stands as a whole ticker.
                            symbolsWithSwitchesApplied = Regex.Replace(symbolsWithSwitchesApplied, @"(?<![\w.])" + Regex.Escape(item.Key) + @"(?![\w.])", match => item.Value);
                        }

                        // Splits on commas, drops empty entries, then trims and upper-cases each
                        // one. Example: the text " aapl, -msft ,,nvda" yields AAPL, -MSFT and
                        // NVDA.
                        string[] arrElement = symbolsWithSwitchesApplied.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                        List<string> symbolList = new List<string>(arrElement.Select(element => element.Trim().ToUpper()).ToArray());

                        // Counts every entry, shorts included, and records an error when there are
                        // more than 25.
                        if (symbolList.Count > 25)
                        {
                            AppErrors.Add("IxtaBex Error: The maximum number of symbols is 30 per Basket. Please open your preferences and remove some symbols from " + itemBasket.Value.Name);
                        }

                        // Set when any entry is short; it suppresses the REL.SPX and REL.NDX
                        // figures computed below.
                        bool basketHasShorts = false;

                        foreach (string s in symbolList)
                        {
                            double dir = 0;

                            // A leading dash marks a short: direction -1 flips the sign of the
                            // symbol's weight and multiplier, so a rise in that ticker lowers the
                            // basket value.
                            if (s[0] == '-')
                            {
                                dir = -1;
                            }
                            else
                            {
                                dir = 1;
                            }

                            // TrimStart removes every leading dash, so --XYZ is treated as one
                            // short of XYZ.
                            string st = s.TrimStart(new char[] { '-' });

                            if (dir == -1)
                            {
                                basketHasShorts = true;
                            }


                            // A ticker missing from the fundamentals data is reported but still
                            // added, using whatever GetData returns as its market cap.
                            if (!sjUtilities.sjFund.DataDict.ContainsKey(st))
                            {
                                AppErrors.Add(st + " not found in our database.");
                            }

                            // TotalCap adds the unsigned cap of every entry, shorts included, so
                            // short members also count in each weight's denominator. Example: long
                            // A with cap 300 and short B with cap 100 give TotalCap 400 and
                            // weights 0.75 and -0.25.
                            itemBasket.Value.TotalCap = itemBasket.Value.TotalCap + sjUtilities.sjFund.GetData(st, "marketCap");
                            // Symbols is keyed by ticker, so listing the same ticker twice in one
                            // basket makes Dictionary.Add throw an ArgumentException.
                            itemBasket.Value.Symbols.Add(st, new Symbol(st, sjUtilities.sjFund.GetData(st, "marketCap"), dir, IgnoreTicksThresh));

                            // Each basket keeps its own Symbol object per ticker, so the split
                            // data is copied into this basket's instance.
                            if (SplitsDict.ContainsKey(st))
                            {
                                itemBasket.Value.Symbols[st].SplitDate = SplitsDict[st].SplitDate;
                                itemBasket.Value.Symbols[st].SplitMultiplier = SplitsDict[st].SplitMultiplier;
                                itemBasket.Value.Symbols[st].HasSplit = true;
                            }

                            if (!sjDataSeriesList.Contains(st))
                            {
                                // A one-tick series of Last prices. OnBarUpdate identifies series
                                // by Instrument.FullName rather than by BarsInProgress index, so
                                // the order in which series are added does not affect routing.
                                AddDataSeries(st, BarsPeriodType.Tick, 1, MarketDataType.Last);
                                sjDataSeriesList.Add(st);
                            }

                            // Records that ticks of this ticker must reach this basket; the
                            // Contains check keeps one basket from being listed twice for the same
                            // ticker.
                            if (ProcessDict.ContainsKey(st))
                            {
                                if (!ProcessDict[st].Contains(itemBasket.Key))
                                {
                                    ProcessDict[st].Add(itemBasket.Key);
                                }
                            }
                            else
                            {
                                var baskets = new List<int>();
                                baskets.Add(itemBasket.Key);
                                ProcessDict.Add(st, baskets);
                            }
                        }

                        // REL.SPX is computed only when the basket neither contains SPY nor has
                        // shorts, as a percentage of the SPY market cap from the same data source.
                        // Example: TotalCap 2,000 against 40,000 gives 5. Each figure computed
                        // here adds one row to the basket's info-box height.
                        if (!itemBasket.Value.Symbols.ContainsKey("SPY") && !basketHasShorts)
                        {
                            itemBasket.Value.RelSizeSpx = itemBasket.Value.TotalCap / sjUtilities.sjFund.GetData("SPY", "marketCap") * 100;
                            itemBasket.Value.AdditionalInfoBoxRows = itemBasket.Value.AdditionalInfoBoxRows + 1;
                        }

                        // Same for QQQ. A basket holding SPY or QQQ, or any short, keeps that
                        // figure at 0, and drawInfoBox prints only non-zero figures, so the row
                        // count and the drawn rows stay in step.
                        if (!itemBasket.Value.Symbols.ContainsKey("QQQ") && !basketHasShorts)
                        {
                            itemBasket.Value.RelSizeNdx = itemBasket.Value.TotalCap / sjUtilities.sjFund.GetData("QQQ", "marketCap") * 100;
                            itemBasket.Value.AdditionalInfoBoxRows = itemBasket.Value.AdditionalInfoBoxRows + 1;
                        }

                        maxMarketCap = maxMarketCap > itemBasket.Value.TotalCap ? maxMarketCap : itemBasket.Value.TotalCap;
                    }
                }

                // A blank or all-space comparison list leaves the index inactive; any other text
                // builds an active index.
                if (ComparisonTickers.Trim() != string.Empty)
                {
                    // Parsed like a basket list, except that aliases from sj-symbols.txt are not
                    // substituted here.
                    string[] comparisonArrElement = ComparisonTickers.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    List<string> comparisonSymbolList = new List<string>(comparisonArrElement.Select(element => element.Trim().ToUpper()).ToArray());

                    if (comparisonSymbolList.Count > 20)
                    {
                        AppErrors.Add("IxtaBex Error: For performance reasons, the maximum number of symbols in the Comparison Index is 20. Please open your preferences and remove some symbols.");
                    }
                    
                    // The Index stores the unparsed text as its TickerList; its DrawInfoBox
                    // follows the Index InfoBox setting.
                    index = new Index(ComparisonTickers, ComparisonIndexName, true, IndexInfoBox);
                    bool indexHasShorts = false;

                    // Index members get data series and split data but no ProcessDict entry;
                    // OnBarUpdate recognises their ticks through index.Symbols instead.
                    foreach (string s in comparisonSymbolList)
                    {
                        double dir = 0;

                        if (s[0] == '-')
                        {
                            dir = -1;
                        }
                        else
                        {
                            dir = 1;
                        }

                        string st = s.TrimStart(new char[] { '-' });

                        if (dir == -1)
                        {
                            indexHasShorts = true;
                        }

                        if (!sjUtilities.sjFund.DataDict.ContainsKey(st))
                        {
                            AppErrors.Add(st + " not found in our database.");
                        }

                        index.TotalCap = index.TotalCap + sjUtilities.sjFund.GetData(st, "marketCap");
                        index.Symbols.Add(st, new Symbol(st, sjUtilities.sjFund.GetData(st, "marketCap"), dir, IgnoreTicksThresh));

                        if (SplitsDict.ContainsKey(st))
                        {
                            index.Symbols[st].SplitDate = SplitsDict[st].SplitDate;
                            index.Symbols[st].SplitMultiplier = SplitsDict[st].SplitMultiplier;
                            index.Symbols[st].HasSplit = true;
                        }

                        if (!sjDataSeriesList.Contains(st))
                        {
                            AddDataSeries(st, BarsPeriodType.Tick, 1, MarketDataType.Last);
                            sjDataSeriesList.Add(st);
                        }
                    }

                    // Relative-size rows for the index follow the basket rules: computed only when
                    // SPY or QQQ is not a member and no member is short.
                    if (!index.Symbols.ContainsKey("SPY") && !indexHasShorts)
                    {
                        index.RelSizeSpx = index.TotalCap / sjUtilities.sjFund.GetData("SPY", "marketCap") * 100;
                        index.AdditionalInfoBoxRows = index.AdditionalInfoBoxRows + 1;
                    }

                    if (!index.Symbols.ContainsKey("QQQ") && !indexHasShorts)
                    {
                        index.RelSizeNdx = index.TotalCap / sjUtilities.sjFund.GetData("QQQ", "marketCap") * 100;
                        index.AdditionalInfoBoxRows = index.AdditionalInfoBoxRows + 1;
                    }
                }
                else
                {
                    // There's no list of symbols for the Index.
                    index = new Index("none", "Empty", false, false);
                    index.DrawInfoBox = false;
                }

                // Series registration is finished, so the tracking list is no longer needed.
                sjDataSeriesList.Clear();
                Symbol symbol;

                // Index is active
                if (index.Active)
                {
                    // Index weights are each member's signed share of the index cap, and the
                    // multiplier turns a fractional change into percentage points. Example: caps
                    // 300 and 100 give weights 0.75 and 0.25 and multipliers 75 and 25; a 2% rise
                    // in the first alone makes the index value 0.02 * 75 = 1.5.
                    foreach (var item in index.Symbols)
                    {
                        symbol = item.Value;
                        symbol.Weight = symbol.MarketCap / index.TotalCap * symbol.Direction;
                        index.WeightsDict.Add(item.Key, symbol.Weight);
                        symbol.Multiplier = symbol.Weight * 100;
                        // Set inside the loop, so an active index whose list parsed to no members,
                        // such as a lone comma, leaves the zero line off.
                        drawZeroLine = true;
                    }
                }

                // Index is NOT active, but impact mode is NOT active
                if (!index.Active && !ImpactMode)
                {
                    // Without an index or impact mode, each weight is the symbol's signed share of
                    // its own basket's cap, so a basket's value is the cap-weighted percentage
                    // change of its members, independent of the other baskets' sizes.
                    foreach (var basketItem in BasketsDict)
                    {
                        foreach (var symbolItem in basketItem.Value.Symbols)
                        {
                            symbol = symbolItem.Value;
                            symbol.Weight = symbol.MarketCap / basketItem.Value.TotalCap * symbol.Direction;
                            // WeightsDict holds the signed weights shown in the info box, one row
                            // per symbol.
                            basketItem.Value.WeightsDict.Add(symbolItem.Key, symbol.Weight);
                            symbol.Multiplier = symbol.Weight * 100;
                        }
                    }
                }

                // Index is not active, but impact mode is active
                if (!index.Active && ImpactMode)
                {
                    // Impact mode without an index keeps the info-box weights as shares of the
                    // basket but plots with multipliers based on the largest shown basket's cap,
                    // so smaller baskets move proportionally less. Example: largest TotalCap 100
                    // and a symbol with cap 50 alone in its basket give multiplier 50, so a 2%
                    // rise plots as 1.0 instead of 2.0.
                    foreach (var basketItem in BasketsDict)
                    {
                        foreach (var symbolItem in basketItem.Value.Symbols)
                        {
                            symbol = symbolItem.Value;
                            symbol.Weight = symbol.MarketCap / basketItem.Value.TotalCap * symbol.Direction;
                            basketItem.Value.WeightsDict.Add(symbolItem.Key, symbol.Weight);
                            symbol.Multiplier = symbol.MarketCap / maxMarketCap * 100 * symbol.Direction;
                        }
                    }
                }

                // Index is active, but impact mode is not active
                if (index.Active && !ImpactMode)
                {
                    // With an index but no impact mode the weighting matches the plain case;
                    // RelSizeIndex keeps its constructor value 1, so the basket's lead over the
                    // index is not rescaled.
                    foreach (var basketItem in BasketsDict)
                    {
                        foreach (var symbolItem in basketItem.Value.Symbols)
                        {
                            symbol = symbolItem.Value;
                            symbol.Weight = symbol.MarketCap / basketItem.Value.TotalCap * symbol.Direction;
                            basketItem.Value.WeightsDict.Add(symbolItem.Key, symbol.Weight);
                            symbol.Multiplier = symbol.Weight * 100;
                        }
                    }
                }

                // Index is active and in impact mode
                if (index.Active && ImpactMode)
                {
                    // With an index and impact mode, multipliers stay basket-relative, but
                    // RelSizeIndex becomes the basket's cap as a fraction of the index cap, and
                    // Basket.ProcessTick multiplies the basket-minus-index value by it. Example:
                    // basket 1,000 against index 4,000 gives 0.25, so a 2-point lead over the
                    // index plots as 0.5.
                    foreach (var basketItem in BasketsDict)
                    {
                        bool basketHasShorts = false;
                        foreach (var symbolItem in basketItem.Value.Symbols)
                        {
                            symbol = symbolItem.Value;
                            symbol.Weight = symbol.MarketCap / basketItem.Value.TotalCap * symbol.Direction;
                            basketItem.Value.WeightsDict.Add(symbolItem.Key, symbol.Weight);
                            symbol.Multiplier = symbol.Weight * 100;

                            if (symbol.Direction == -1)
                            {
                                basketHasShorts = true;
                            }
                        }
                        basketItem.Value.RelSizeIndex = basketItem.Value.TotalCap / index.TotalCap;

                        // A ratio of exactly 1 adds no row, matching drawInfoBox, which prints
                        // REL.IDX only when the value differs from 1.
                        if (basketItem.Value.RelSizeIndex != 1 && !basketHasShorts)
                        {
                            basketItem.Value.AdditionalInfoBoxRows = basketItem.Value.AdditionalInfoBoxRows + 1;
                        }
                    }
                }
            }
            else if (State == State.DataLoaded)
            {
                // The session iterator is built on the primary Bars once data is loaded.
                sessionIterator = new SessionIterator(Bars);

                // The licence timer is created only for an indicator hosted on a chart, and only
                // once.
                if (Timer != null || ChartControl == null) return;
                // The DispatcherTimer is created on the chart's dispatcher, so its Tick handler
                // runs on that UI thread.
                ChartControl.Dispatcher.InvokeAsync((() =>
                {
                    Timer = new DispatcherTimer();
                    // 165,000 ms is 2 minutes 45 seconds between licence re-checks.
                    Timer.Interval = TimeSpan.FromMilliseconds(165000);
                    Timer.Tick += new EventHandler(TimerEventProcessor);
                    Timer.IsEnabled = true;
                }));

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
            else if (State == State.Historical)
            {
                // ChartControl is null when no chart hosts the indicator, in which case axisColor
                // stays null.
                if (ChartControl != null)
                {
                    axisColor = ChartControl.Properties.AxisPen.Brush;
                }
            }
        }

        /// <summary>
        /// Processes every tick of every series. Error text takes precedence over all processing;
        /// otherwise the tick is given a primary bar index, and ticks of added series are routed to
        /// the index and to every basket containing the ticker. Ticks of the primary series only
        /// update activeBar.
        /// </summary>
        protected override void OnBarUpdate()
        {

            // Licence errors are checked first and are shown instead of any application errors.
            if (sjUtilities.LicenseErrors.Count > 0)
            {
                Draw.TextFixed(this, "license-errors", string.Join("\n", sjUtilities.LicenseErrors), TextPosition.Center,
                ChartControl.Properties.ChartText, ChartControl.Properties.LabelFont, System.Windows.Media.Brushes.Blue, System.Windows.Media.Brushes.Transparent, 0);
                return;
            }

            if (AppErrors.Count > 0)
            {
                Draw.TextFixed(this, "app-errors", string.Join("\n", AppErrors), TextPosition.Center,
                    ChartControl.Properties.ChartText, ChartControl.Properties.LabelFont, ChartControl.Properties.ChartText, System.Windows.Media.Brushes.Transparent, 0);
                return;
            }
            // No primary bar exists yet, so there is no bar index to attribute ticks to.
            if (CurrentBars[0] < 0)
            {
                return;
            }

            // In historical processing a secondary tick whose timestamp equals the current primary
            // bar's time belongs to that bar; a later timestamp has not reached a primary bar yet
            // and goes to the next index. Example: with primary bar 10 stamped 10:05:00, a tick at
            // 10:05:00 goes to bar 10 and one at 10:05:20 to bar 11.
            if (State == State.Historical)
            {
                activeBar = Times[BarsInProgress][0] == Times[0][0] ? CurrentBars[0] : (CurrentBars[0] + 1);
            }

            // In real time every tick belongs to the bar currently forming.
            if (State == State.Realtime)
            {
                activeBar = CurrentBars[0];
            }

            // Index 0 is the chart's primary series; past this point only added ticker series are
            // processed.
            if (BarsInProgress < 1) return;

            // An index tick updates the index value for its timestamp and then forces every shown
            // basket to recompute against it, so baskets follow index moves even when their own
            // tickers are quiet.
            if (index.Symbols.ContainsKey(Instrument.FullName)) // This is the index symbol
            {
                index.ProcessTick(Instrument.FullName, Close[0], Time[0], activeBar, IgnoreTicksThresh);

                foreach (int i in VisibleBaskets)
                {
                    BasketsDict[i].ForceProcessTick(Time[0], activeBar, index.GetLast(Time[0]));
                }
            }

            // A ticker may belong to both the index and one or more baskets; both blocks then run
            // for the same tick.
            if (ProcessDict.ContainsKey(Instrument.FullName))
            {
                foreach (var basketKey in ProcessDict[Instrument.FullName])
                {
                    // GetLast returns double.MinValue when the index has no complete value at this
                    // exact timestamp; an index-relative basket then stores the price but adds no
                    // point to its bar.
                    BasketsDict[basketKey].ProcessTick(Instrument.FullName, Close[0], Time[0], activeBar, IgnoreTicksThresh, index.GetLast(Time[0]), index.Active, State.ToString());
                }
            }
        }

        /// <summary>
        /// Widens the panel scale to cover every shown basket's bars in the visible range; MaxValue
        /// and MinValue are only pushed outward from what the base call set. A high or low of
        /// exactly 0 is skipped, since a bar entry created before any complete snapshot keeps all
        /// its values at zero.
        /// </summary>
        public override void OnCalculateMinMax()
        {
            base.OnCalculateMinMax();
            double high;
            double low;
            foreach (int i in VisibleBaskets) // Evaluate each visible basket
            {
                high = 0;
                low = 0;

                // Evalulate all bars on the chart to get the min and max
                for (int barIndex = ChartBars.FromIndex; barIndex <= ChartBars.ToIndex; barIndex++)
                {
                    if (BasketsDict[i].SjBarsDict.ContainsKey(barIndex))
                    {
                        high = BasketsDict[i].SjBarsDict[barIndex].High;
                        low = BasketsDict[i].SjBarsDict[barIndex].Low;

                        // Only for bars that have legitimate high and lows are they evaulted
                        if (high != 0 && high > MaxValue)
                        {
                            MaxValue = high;
                        }
                        if (low != 0 && low < MinValue)
                        {
                            MinValue = low;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Draws each shown basket bar by bar over the visible range, then the labels, the zero
        /// line, the impact-mode line and the stacked info boxes, in that order, so later items
        /// paint over earlier ones.
        /// </summary>
        protected override void OnRender(ChartControl chartControl, ChartScale chartScale)
        {
            base.OnRender(chartControl, chartScale);
            // One pixel narrower than the chart's own bar width, leaving a gap between
            // neighbouring candles.
            var barWidth = chartControl.GetBarPaintWidth(chartControl.BarsArray[0]) -1;
            // Create each of the candles for the baskets
            foreach (int i in VisibleBaskets)
            {
                for (int barIndex = ChartBars.FromIndex; barIndex <= ChartBars.ToIndex; barIndex++)
                {
                    int xFrom = chartControl.GetXByBarIndex(ChartBars, barIndex);
                    if (BasketsDict[i].SjBarsDict.ContainsKey(barIndex))
                    {

                        // A positive LineWidth switches the basket from candles to a
                        // close-to-close line in the up-candle colour.
                        if (BasketsDict[i].LineWidth > 0)
                        {

                            // Bar 0 has no predecessor, and a segment is drawn only when both this
                            // bar and the previous one have data, so bars without data leave gaps
                            // in the line.
                            if (barIndex != 0)
                            {

                                int xTo = chartControl.GetXByBarIndex(ChartBars, barIndex - 1);

                                if (BasketsDict[i].SjBarsDict.ContainsKey(barIndex - 1) && BasketsDict[i].SjBarsDict.ContainsKey(barIndex))
                                {
                                    drawLine(BasketsDict[i].SjBarsDict[barIndex - 1].Close, BasketsDict[i].SjBarsDict[barIndex].Close, BasketsDict[i].UpCandleBrush, BasketsDict[i].LineWidth, xFrom, xTo, chartControl, chartScale);
                                }
                            }
                        }
                        else
                        {
                            // Opacity is stored on a 0 to 100 scale and converted here to the 0 to
                            // 1 fraction drawCandle applies to the Direct2D brushes.
                            drawCandle(
                            BasketsDict[i].SjBarsDict[barIndex].Open, BasketsDict[i].SjBarsDict[barIndex].High, BasketsDict[i].SjBarsDict[barIndex].Low, BasketsDict[i].SjBarsDict[barIndex].Close,
                            BasketsDict[i].UpCandleBrush, BasketsDict[i].DownCandleBrush, BasketsDict[i].BorderBrush, BasketsDict[i].BorderWidth, ((BasketsDict[i].Opacity) / 100f), barWidth, xFrom, chartControl, chartScale
                            );
                        }
                    }
                }
            }

            // Create the labels for the the baskets
            int labelIndex;
            double labelLast;
            foreach (int i in LabelBaskets)
            {
                // Searches back from the last visible bar for the newest bar with data. The loop
                // stops below index 1 and the check after it also covers bar 0, so the tag may
                // show a bar left of the visible range. The close is printed with three decimals,
                // so 1.23456 shows as 1.235.
                labelIndex = ChartBars.ToIndex;
                labelLast = 0;
                while (!BasketsDict[i].SjBarsDict.ContainsKey(labelIndex))
                {
                    labelIndex--;
                    if (labelIndex < 1) { break; }
                }
                if (BasketsDict[i].SjBarsDict.ContainsKey(labelIndex))
                {
                    labelLast = BasketsDict[i].SjBarsDict[labelIndex].Close;
                    drawLabel(labelLast, String.Format("{0:0.000}", labelLast), LabelTextAdjustment, LabelWidthAdjustment, BasketsDict[i].LabelTextBrush, BasketsDict[i].UpCandleBrush, System.Windows.Media.Brushes.Black, chartControl, chartScale);
                }
            }

            if (drawZeroLine)
            {
                // The zero line is drawn as one segment for each pair of adjacent visible bars.
                for (int barIndex = ChartBars.FromIndex; barIndex <= ChartBars.ToIndex; barIndex++)
                {
                    int xFrom = chartControl.GetXByBarIndex(ChartBars, barIndex);

                    if (barIndex != 0)
                    {
                        int xTo = chartControl.GetXByBarIndex(ChartBars, barIndex - 1);

                        drawLine(0, 0, ZeroLineBrush, 1, xFrom, xTo, chartControl, chartScale);
                    }
                }
            }

            // Apply the starting adjustment
            int yAdjustment = 20;
            // The heading offset, font size plus 8 pixels, is added to every box height: 20 pixels
            // at font size 12.
            int headingOffset = InfoBoxFontSize + 8;

            // The impact mode line sits at the top, and each info box is stacked below the previous
            // one.
            drawImpactModeText(ImpactMode, axisColor, InfoBoxFontSize + 2, InfoBoxFontSize, yAdjustment, InfoBoxWidthAdjustment, chartControl, chartScale);
            // Moves the cursor below the impact-mode line: at font size 12 from 20 to 44 pixels.
            yAdjustment = yAdjustment + InfoBoxFontSize + 12;

            int boxHeight;
            foreach (int i in InfoBoxBaskets)
            {
                // Box height is the number of rows times the line height, plus padding and the heading
                // offset. Example: 3 weights, 2 extra rows, font 12 gives (5 * 14) + 5 + 20 = 95.
                boxHeight = ((BasketsDict[i].WeightsDict.Count + BasketsDict[i].AdditionalInfoBoxRows) * (InfoBoxFontSize + 2)) + 5 + headingOffset;

                drawInfoBox(BasketsDict[i].Name, BasketsDict[i].WeightsDict, BasketsDict[i].UpCandleBrush, System.Windows.Media.Brushes.Black,
                    BasketsDict[i].LabelTextBrush, 1, 1, yAdjustment, InfoBoxWidthAdjustment, InfoBoxFontSize, boxHeight, BasketsDict[i].RelSizeSpx, BasketsDict[i].RelSizeNdx, BasketsDict[i].RelSizeIndex, chartControl, chartScale);

                // Each box starts 3 pixels below the previous one.
                yAdjustment = yAdjustment + boxHeight + 3;
            }

            int indexBoxHeight;
            // The index box passes 1 as relIndexWeight, so its REL.IDX row is never drawn, and its
            // height comes from the index's own row counts.
            if (index.DrawInfoBox)
            {
                // Draw a modified InfoBox for the Index
                indexBoxHeight = ((index.WeightsDict.Count + index.AdditionalInfoBoxRows) * (InfoBoxFontSize + 2)) + 5 + headingOffset;

                drawInfoBox(index.Name, index.WeightsDict, System.Windows.Media.Brushes.White, System.Windows.Media.Brushes.Black,
                    System.Windows.Media.Brushes.Black, 1, 1, yAdjustment, InfoBoxWidthAdjustment, InfoBoxFontSize, indexBoxHeight, index.RelSizeSpx, index.RelSizeNdx, 1, chartControl, chartScale);
            }
        }

        #region Properties

        #region Basket One
        /// <summary>
        /// Read only in Configure, so a change takes effect when the indicator is reconfigured; a
        /// hidden basket gets no series and is never drawn.
        /// </summary>
        [Display(Name = "Show Basket One", Order = 0, GroupName = "Basket One")]
        public bool BasOneShow
        {
            get { return BasketsDict[1].Show; }
            set { BasketsDict[1].Show = value; }
        }

        [Display(Name = "Name", Order = 10, GroupName = "Basket One")]
        public string BasOneName
        {
            get { return BasketsDict[1].Name; }
            set { BasketsDict[1].Name = value; }
        }

        /// <summary>
        /// Comma-separated tickers; a leading dash makes an entry short, and aliases from
        /// sj-symbols.txt are substituted before parsing. More than 25 entries records an error.
        /// </summary>
        [Display(Name = "Symbols (Comma Separated)", Order = 20, GroupName = "Basket One")]
        public string BasOneTickerList
        {
            get { return BasketsDict[1].TickerList; }
            set { BasketsDict[1].TickerList = value; }
        }

        /// <summary>
        /// Brushes are excluded from XML and persisted through the string property that follows. A
        /// frozen incoming brush is replaced by a frozen clone, so the basket stores its own
        /// instance rather than the shared frozen one.
        /// </summary>
        [XmlIgnore]
        [Display(Name = "Up Candle", GroupName = "Basket One", Order = 50)]
        public System.Windows.Media.Brush BasOneUpCandleBrush
        {
            get { return BasketsDict[1].UpCandleBrush; }
            set
            {
                BasketsDict[1].UpCandleBrush = value;
                if (BasketsDict[1].UpCandleBrush != null && BasketsDict[1].UpCandleBrush.IsFrozen)
                {
                    BasketsDict[1].UpCandleBrush = BasketsDict[1].UpCandleBrush.Clone();
                    BasketsDict[1].UpCandleBrush.Freeze();
                }
            }
        }

        /// <summary>
        /// Hidden from the property grid; saves and restores the up-candle brush as text through
        /// the Serialize helpers.
        /// </summary>
        [Browsable(false)]
        public string BasOneUpCandleBrushSerialize
        {
            get { return Serialize.BrushToString(BasketsDict[1].UpCandleBrush); }
            set { BasketsDict[1].UpCandleBrush = Serialize.StringToBrush(value); }
        }

        [XmlIgnore]
        [Display(Name = "Down Candle", GroupName = "Basket One", Order = 60)]
        public System.Windows.Media.Brush BasOneDownCandleBrush
        {
            get { return BasketsDict[1].DownCandleBrush; }
            set
            {
                BasketsDict[1].DownCandleBrush = value;
                if (BasketsDict[1].DownCandleBrush != null && BasketsDict[1].DownCandleBrush.IsFrozen)
                {
                    BasketsDict[1].DownCandleBrush = BasketsDict[1].DownCandleBrush.Clone();
                    BasketsDict[1].DownCandleBrush.Freeze();
                }
            }
        }

        [Browsable(false)]
        public string BasOneDownCandleBrushSerialize
        {
            get { return Serialize.BrushToString(BasketsDict[1].DownCandleBrush); }
            set { BasketsDict[1].DownCandleBrush = Serialize.StringToBrush(value); }
        }

        [XmlIgnore]
        [Display(Name = "Border", GroupName = "Basket One", Order = 70)]
        public System.Windows.Media.Brush BasOneBorderBrush
        {
            get { return BasketsDict[1].BorderBrush; }
            set
            {
                BasketsDict[1].BorderBrush = value;
                if (BasketsDict[1].BorderBrush != null && BasketsDict[1].BorderBrush.IsFrozen)
                {
                    BasketsDict[1].BorderBrush = BasketsDict[1].BorderBrush.Clone();
                    BasketsDict[1].BorderBrush.Freeze();
                }
            }
        }

        [Browsable(false)]
        public string BasOneBorderBrushSerialize
        {
            get { return Serialize.BrushToString(BasketsDict[1].BorderBrush); }
            set { BasketsDict[1].BorderBrush = Serialize.StringToBrush(value); }
        }

        /// <summary>
        /// Width in pixels of candle outlines and wicks, 0 to 4.
        /// </summary>
        [Range(0, 4)]
        [Display(Name = "Border Width", GroupName = "Basket One", Order = 80)]
        public int BasOneBorderWidth
        {
            get { return BasketsDict[1].BorderWidth; }
            set { BasketsDict[1].BorderWidth = value; }
        }

        /// <summary>
        /// Decides membership in LabelBaskets when Configure runs.
        /// </summary>
        [Display(Name = "Draw Label", Order = 90, GroupName = "Basket One")]
        public bool BasOneDrawLabel
        {
            get { return BasketsDict[1].DrawLabel; }
            set { BasketsDict[1].DrawLabel = value; }
        }

        [XmlIgnore]
        [Display(Name = "Label Text Color", GroupName = "Basket One", Order = 100)]
        public System.Windows.Media.Brush BasOneLabelTextBrush
        {
            get { return BasketsDict[1].LabelTextBrush; }
            set
            {
                BasketsDict[1].LabelTextBrush = value;
                if (BasketsDict[1].LabelTextBrush != null && BasketsDict[1].LabelTextBrush.IsFrozen)
                {
                    BasketsDict[1].LabelTextBrush = BasketsDict[1].LabelTextBrush.Clone();
                    BasketsDict[1].LabelTextBrush.Freeze();
                }
            }
        }

        /// <summary>
        /// Decides membership in InfoBoxBaskets; the box lists every symbol's signed weight plus
        /// any relative-size rows.
        /// </summary>
        [Display(Name = "Draw InfoBox", Order = 110, GroupName = "Basket One")]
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
        /// Percent opacity of candle fills and borders, divided by 100 at render time.
        /// </summary>
        [Range(0, 100)]
        [Display(Name = "Opacity", GroupName = "Basket One", Order = 120)]
        public float BasOneOpacity
        {
            get { return BasketsDict[1].Opacity; }
            set { BasketsDict[1].Opacity = value; }
        }

        /// <summary>
        /// Above 0 the basket is drawn as a line of this width in the up-candle colour; the
        /// down-candle, border and opacity settings are then not used.
        /// </summary>
        [Range(0, 5)]
        [Display(Name = "Line Width (0 = Candle)", GroupName = "Basket One", Order = 130, Description = "Setting this to something other than 0 will draw a line of that width instead of a Candle. The color will be dictated by the Up Candle color.")]
        public int BasOneLineWidth
        {
            get { return BasketsDict[1].LineWidth; }
            set { BasketsDict[1].LineWidth = value; }
        }
        #endregion

        #region Basket Two
        /// <summary>
        /// Same layout as Basket One, backed by BasketsDict[2], whose defaults are the name
        /// Discretionary, a single ticker, yellow up candles, gray down candles and black label
        /// text.
        /// </summary>
        [Display(Name = "Show Basket Two", Order = 0, GroupName = "Basket Two")]
        public bool BasTwoShow
        {
            get { return BasketsDict[2].Show; }
            set { BasketsDict[2].Show = value; }
        }

        [Display(Name = "Name", Order = 10, GroupName = "Basket Two")]
        public string BasTwoName
        {
            get { return BasketsDict[2].Name; }
            set { BasketsDict[2].Name = value; }
        }

        [Display(Name = "Symbols (Comma Separated)", Order = 20, GroupName = "Basket Two")]
        public string BasTwoTickerList
        {
            get { return BasketsDict[2].TickerList; }
            set { BasketsDict[2].TickerList = value; }
        }

        [XmlIgnore]
        [Display(Name = "Up Candle", GroupName = "Basket Two", Order = 50)]
        public System.Windows.Media.Brush BasTwoUpCandleBrush
        {
            get { return BasketsDict[2].UpCandleBrush; }
            set
            {
                BasketsDict[2].UpCandleBrush = value;
                if (BasketsDict[2].UpCandleBrush != null && BasketsDict[2].UpCandleBrush.IsFrozen)
                {
                    BasketsDict[2].UpCandleBrush = BasketsDict[2].UpCandleBrush.Clone();
                    BasketsDict[2].UpCandleBrush.Freeze();
                }
            }
        }

        [Browsable(false)]
        public string BasTwoUpCandleBrushSerialize
        {
            get { return Serialize.BrushToString(BasketsDict[2].UpCandleBrush); }
            set { BasketsDict[2].UpCandleBrush = Serialize.StringToBrush(value); }
        }

        [XmlIgnore]
        [Display(Name = "Down Candle", GroupName = "Basket Two", Order = 60)]
        public System.Windows.Media.Brush BasTwoDownCandleBrush
        {
            get { return BasketsDict[2].DownCandleBrush; }
            set
            {
                BasketsDict[2].DownCandleBrush = value;
                if (BasketsDict[2].DownCandleBrush != null && BasketsDict[2].DownCandleBrush.IsFrozen)
                {
                    BasketsDict[2].DownCandleBrush = BasketsDict[2].DownCandleBrush.Clone();
                    BasketsDict[2].DownCandleBrush.Freeze();
                }
            }
        }

        [Browsable(false)]
        public string BasTwoDownCandleBrushSerialize
        {
            get { return Serialize.BrushToString(BasketsDict[2].DownCandleBrush); }
            set { BasketsDict[2].DownCandleBrush = Serialize.StringToBrush(value); }
        }

        [XmlIgnore]
        [Display(Name = "Border", GroupName = "Basket Two", Order = 70)]
        public System.Windows.Media.Brush BasTwoBorderBrush
        {
            get { return BasketsDict[2].BorderBrush; }
            set
            {
                BasketsDict[2].BorderBrush = value;
                if (BasketsDict[2].BorderBrush != null && BasketsDict[2].BorderBrush.IsFrozen)
                {
                    BasketsDict[2].BorderBrush = BasketsDict[2].BorderBrush.Clone();
                    BasketsDict[2].BorderBrush.Freeze();
                }
            }
        }

        [Browsable(false)]
        public string BasTwoBorderBrushSerialize
        {
            get { return Serialize.BrushToString(BasketsDict[2].BorderBrush); }
            set { BasketsDict[2].BorderBrush = Serialize.StringToBrush(value); }
        }

        [Range(0, 4)]
        [Display(Name = "Border Width", GroupName = "Basket Two", Order = 80)]
        public int BasTwoBorderWidth
        {
            get { return BasketsDict[2].BorderWidth; }
            set { BasketsDict[2].BorderWidth = value; }
        }

        [Display(Name = "Draw Label", Order = 90, GroupName = "Basket Two")]
        public bool BasTwoDrawLabel
        {
            get { return BasketsDict[2].DrawLabel; }
            set { BasketsDict[2].DrawLabel = value; }
        }

        [XmlIgnore]
        [Display(Name = "Label Text Color", GroupName = "Basket Two", Order = 100)]
        public System.Windows.Media.Brush BasTwoLabelTextBrush
        {
            get { return BasketsDict[2].LabelTextBrush; }
            set
            {
                BasketsDict[2].LabelTextBrush = value;
                if (BasketsDict[2].LabelTextBrush != null && BasketsDict[2].LabelTextBrush.IsFrozen)
                {
                    BasketsDict[2].LabelTextBrush = BasketsDict[2].LabelTextBrush.Clone();
                    BasketsDict[2].LabelTextBrush.Freeze();
                }
            }
        }

        [Display(Name = "Draw InfoBox", Order = 110, GroupName = "Basket Two")]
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
        [Display(Name = "Opacity", GroupName = "Basket Two", Order = 120)]
        public float BasTwoOpacity
        {
            get { return BasketsDict[2].Opacity; }
            set { BasketsDict[2].Opacity = value; }
        }

        [Range(0, 5)]
        [Display(Name = "Line Width (0 = Candle)", GroupName = "Basket Two", Order = 130, Description = "Setting this to something other than 0 will draw a line of that width instead of a Candle. The color will be dictated by the Up Candle color.")]
        public int BasTwoLineWidth
        {
            get { return BasketsDict[2].LineWidth; }
            set { BasketsDict[2].LineWidth = value; }
        }
        #endregion

        #region Basket Three
        /// <summary>
        /// Backed by BasketsDict[3], defaulting to the name Communciations, a single ticker, blue
        /// up candles, black down candles and white label text.
        /// </summary>
        [Display(Name = "Show Basket Three", Order = 0, GroupName = "Basket Three")]
        public bool BasThreeShow
        {
            get { return BasketsDict[3].Show; }
            set { BasketsDict[3].Show = value; }
        }

        [Display(Name = "Name", Order = 10, GroupName = "Basket Three")]
        public string BasThreeName
        {
            get { return BasketsDict[3].Name; }
            set { BasketsDict[3].Name = value; }
        }

        [Display(Name = "Symbols (Comma Separated)", Order = 20, GroupName = "Basket Three")]
        public string BasThreeTickerList
        {
            get { return BasketsDict[3].TickerList; }
            set { BasketsDict[3].TickerList = value; }
        }

        [XmlIgnore]
        [Display(Name = "Up Candle", GroupName = "Basket Three", Order = 50)]
        public System.Windows.Media.Brush BasThreeUpCandleBrush
        {
            get { return BasketsDict[3].UpCandleBrush; }
            set
            {
                BasketsDict[3].UpCandleBrush = value;
                if (BasketsDict[3].UpCandleBrush != null && BasketsDict[3].UpCandleBrush.IsFrozen)
                {
                    BasketsDict[3].UpCandleBrush = BasketsDict[3].UpCandleBrush.Clone();
                    BasketsDict[3].UpCandleBrush.Freeze();
                }
            }
        }

        [Browsable(false)]
        public string BasThreeUpCandleBrushSerialize
        {
            get { return Serialize.BrushToString(BasketsDict[3].UpCandleBrush); }
            set { BasketsDict[3].UpCandleBrush = Serialize.StringToBrush(value); }
        }

        [XmlIgnore]
        [Display(Name = "Down Candle", GroupName = "Basket Three", Order = 60)]
        public System.Windows.Media.Brush BasThreeDownCandleBrush
        {
            get { return BasketsDict[3].DownCandleBrush; }
            set
            {
                BasketsDict[3].DownCandleBrush = value;
                if (BasketsDict[3].DownCandleBrush != null && BasketsDict[3].DownCandleBrush.IsFrozen)
                {
                    BasketsDict[3].DownCandleBrush = BasketsDict[3].DownCandleBrush.Clone();
                    BasketsDict[3].DownCandleBrush.Freeze();
                }
            }
        }

        [Browsable(false)]
        public string BasThreeDownCandleBrushSerialize
        {
            get { return Serialize.BrushToString(BasketsDict[3].DownCandleBrush); }
            set { BasketsDict[3].DownCandleBrush = Serialize.StringToBrush(value); }
        }

        [XmlIgnore]
        [Display(Name = "Border", GroupName = "Basket Three", Order = 70)]
        public System.Windows.Media.Brush BasThreeBorderBrush
        {
            get { return BasketsDict[3].BorderBrush; }
            set
            {
                BasketsDict[3].BorderBrush = value;
                if (BasketsDict[3].BorderBrush != null && BasketsDict[3].BorderBrush.IsFrozen)
                {
                    BasketsDict[3].BorderBrush = BasketsDict[3].BorderBrush.Clone();
                    BasketsDict[3].BorderBrush.Freeze();
                }
            }
        }

        [Browsable(false)]
        public string BasThreeBorderBrushSerialize
        {
            get { return Serialize.BrushToString(BasketsDict[3].BorderBrush); }
            set { BasketsDict[3].BorderBrush = Serialize.StringToBrush(value); }
        }

        [Range(0, 4)]
        [Display(Name = "Border Width", GroupName = "Basket Three", Order = 80)]
        public int BasThreeBorderWidth
        {
            get { return BasketsDict[3].BorderWidth; }
            set { BasketsDict[3].BorderWidth = value; }
        }

        [Display(Name = "Draw Label", Order = 90, GroupName = "Basket Three")]
        public bool BasThreeDrawLabel
        {
            get { return BasketsDict[3].DrawLabel; }
            set { BasketsDict[3].DrawLabel = value; }
        }

        [XmlIgnore]
        [Display(Name = "Label Text Color", GroupName = "Basket Three", Order = 100)]
        public System.Windows.Media.Brush BasThreeLabelTextBrush
        {
            get { return BasketsDict[3].LabelTextBrush; }
            set
            {
                BasketsDict[3].LabelTextBrush = value;
                if (BasketsDict[3].LabelTextBrush != null && BasketsDict[3].LabelTextBrush.IsFrozen)
                {
                    BasketsDict[3].LabelTextBrush = BasketsDict[3].LabelTextBrush.Clone();
                    BasketsDict[3].LabelTextBrush.Freeze();
                }
            }
        }

        [Display(Name = "Draw InfoBox", Order = 110, GroupName = "Basket Three")]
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
        [Display(Name = "Opacity", GroupName = "Basket Three", Order = 120)]
        public float BasThreeOpacity
        {
            get { return BasketsDict[3].Opacity; }
            set { BasketsDict[3].Opacity = value; }
        }

        [Range(0, 5)]
        [Display(Name = "Line Width (0 = Candle)", GroupName = "Basket Three", Order = 130, Description = "Setting this to something other than 0 will draw a line of that width instead of a Candle. The color will be dictated by the Up Candle color.")]
        public int BasThreeLineWidth
        {
            get { return BasketsDict[3].LineWidth; }
            set { BasketsDict[3].LineWidth = value; }
        }
        #endregion

        #region Basket Four
        /// <summary>
        /// Backed by BasketsDict[4], defaulting to the name Financials, a single ticker, light
        /// green up candles, dark olive green down candles and black label text.
        /// </summary>
        [Display(Name = "Show Basket Four", Order = 0, GroupName = "Basket Four")]
        public bool BasFourShow
        {
            get { return BasketsDict[4].Show; }
            set { BasketsDict[4].Show = value; }
        }

        [Display(Name = "Name", Order = 10, GroupName = "Basket Four")]
        public string BasFourName
        {
            get { return BasketsDict[4].Name; }
            set { BasketsDict[4].Name = value; }
        }

        [Display(Name = "Symbols (Comma Separated)", Order = 20, GroupName = "Basket Four")]
        public string BasFourTickerList
        {
            get { return BasketsDict[4].TickerList; }
            set { BasketsDict[4].TickerList = value; }
        }

        [XmlIgnore]
        [Display(Name = "Up Candle", GroupName = "Basket Four", Order = 50)]
        public System.Windows.Media.Brush BasFourUpCandleBrush
        {
            get { return BasketsDict[4].UpCandleBrush; }
            set
            {
                BasketsDict[4].UpCandleBrush = value;
                if (BasketsDict[4].UpCandleBrush != null && BasketsDict[4].UpCandleBrush.IsFrozen)
                {
                    BasketsDict[4].UpCandleBrush = BasketsDict[4].UpCandleBrush.Clone();
                    BasketsDict[4].UpCandleBrush.Freeze();
                }
            }
        }

        [Browsable(false)]
        public string BasFourUpCandleBrushSerialize
        {
            get { return Serialize.BrushToString(BasketsDict[4].UpCandleBrush); }
            set { BasketsDict[4].UpCandleBrush = Serialize.StringToBrush(value); }
        }

        [XmlIgnore]
        [Display(Name = "Down Candle", GroupName = "Basket Four", Order = 60)]
        public System.Windows.Media.Brush BasFourDownCandleBrush
        {
            get { return BasketsDict[4].DownCandleBrush; }
            set
            {
                BasketsDict[4].DownCandleBrush = value;
                if (BasketsDict[4].DownCandleBrush != null && BasketsDict[4].DownCandleBrush.IsFrozen)
                {
                    BasketsDict[4].DownCandleBrush = BasketsDict[4].DownCandleBrush.Clone();
                    BasketsDict[4].DownCandleBrush.Freeze();
                }
            }
        }

        [Browsable(false)]
        public string BasFourDownCandleBrushSerialize
        {
            get { return Serialize.BrushToString(BasketsDict[4].DownCandleBrush); }
            set { BasketsDict[4].DownCandleBrush = Serialize.StringToBrush(value); }
        }

        [XmlIgnore]
        [Display(Name = "Border", GroupName = "Basket Four", Order = 70)]
        public System.Windows.Media.Brush BasFourBorderBrush
        {
            get { return BasketsDict[4].BorderBrush; }
            set
            {
                BasketsDict[4].BorderBrush = value;
                if (BasketsDict[4].BorderBrush != null && BasketsDict[4].BorderBrush.IsFrozen)
                {
                    BasketsDict[4].BorderBrush = BasketsDict[4].BorderBrush.Clone();
                    BasketsDict[4].BorderBrush.Freeze();
                }
            }
        }

        [Browsable(false)]
        public string BasFourBorderBrushSerialize
        {
            get { return Serialize.BrushToString(BasketsDict[4].BorderBrush); }
            set { BasketsDict[4].BorderBrush = Serialize.StringToBrush(value); }
        }

        [Range(0, 4)]
        [Display(Name = "Border Width", GroupName = "Basket Four", Order = 80)]
        public int BasFourBorderWidth
        {
            get { return BasketsDict[4].BorderWidth; }
            set { BasketsDict[4].BorderWidth = value; }
        }

        [Display(Name = "Draw Label", Order = 90, GroupName = "Basket Four")]
        public bool BasFourDrawLabel
        {
            get { return BasketsDict[4].DrawLabel; }
            set { BasketsDict[4].DrawLabel = value; }
        }

        [XmlIgnore]
        [Display(Name = "Label Text Color", GroupName = "Basket Four", Order = 100)]
        public System.Windows.Media.Brush BasFourLabelTextBrush
        {
            get { return BasketsDict[4].LabelTextBrush; }
            set
            {
                BasketsDict[4].LabelTextBrush = value;
                if (BasketsDict[4].LabelTextBrush != null && BasketsDict[4].LabelTextBrush.IsFrozen)
                {
                    BasketsDict[4].LabelTextBrush = BasketsDict[4].LabelTextBrush.Clone();
                    BasketsDict[4].LabelTextBrush.Freeze();
                }
            }
        }

        [Display(Name = "Draw InfoBox", Order = 110, GroupName = "Basket Four")]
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
        [Display(Name = "Opacity", GroupName = "Basket Four", Order = 120)]
        public float BasFourOpacity
        {
            get { return BasketsDict[4].Opacity; }
            set { BasketsDict[4].Opacity = value; }
        }

        [Range(0, 5)]
        [Display(Name = "Line Width (0 = Candle)", GroupName = "Basket Four", Order = 130, Description = "Setting this to something other than 0 will draw a line of that width instead of a Candle. The color will be dictated by the Up Candle color.")]
        public int BasFourLineWidth
        {
            get { return BasketsDict[4].LineWidth; }
            set { BasketsDict[4].LineWidth = value; }
        }
        #endregion

        #region Basket Five
        /// <summary>
        /// Backed by BasketsDict[5], defaulting to the name Energy, a single ticker, misty rose up
        /// candles, firebrick down candles and black label text.
        /// </summary>
        [Display(Name = "Show Basket Five", Order = 0, GroupName = "Basket Five")]
        public bool BasFiveShow
        {
            get { return BasketsDict[5].Show; }
            set { BasketsDict[5].Show = value; }
        }

        [Display(Name = "Name", Order = 10, GroupName = "Basket Five")]
        public string BasFiveName
        {
            get { return BasketsDict[5].Name; }
            set { BasketsDict[5].Name = value; }
        }

        [Display(Name = "Symbols (Comma Separated)", Order = 20, GroupName = "Basket Five")]
        public string BasFiveTickerList
        {
            get { return BasketsDict[5].TickerList; }
            set { BasketsDict[5].TickerList = value; }
        }

        [XmlIgnore]
        [Display(Name = "Up Candle", GroupName = "Basket Five", Order = 50)]
        public System.Windows.Media.Brush BasFiveUpCandleBrush
        {
            get { return BasketsDict[5].UpCandleBrush; }
            set
            {
                BasketsDict[5].UpCandleBrush = value;
                if (BasketsDict[5].UpCandleBrush != null && BasketsDict[5].UpCandleBrush.IsFrozen)
                {
                    BasketsDict[5].UpCandleBrush = BasketsDict[5].UpCandleBrush.Clone();
                    BasketsDict[5].UpCandleBrush.Freeze();
                }
            }
        }

        [Browsable(false)]
        public string BasFiveUpCandleBrushSerialize
        {
            get { return Serialize.BrushToString(BasketsDict[5].UpCandleBrush); }
            set { BasketsDict[5].UpCandleBrush = Serialize.StringToBrush(value); }
        }

        [XmlIgnore]
        [Display(Name = "Down Candle", GroupName = "Basket Five", Order = 60)]
        public System.Windows.Media.Brush BasFiveDownCandleBrush
        {
            get { return BasketsDict[5].DownCandleBrush; }
            set
            {
                BasketsDict[5].DownCandleBrush = value;
                if (BasketsDict[5].DownCandleBrush != null && BasketsDict[5].DownCandleBrush.IsFrozen)
                {
                    BasketsDict[5].DownCandleBrush = BasketsDict[5].DownCandleBrush.Clone();
                    BasketsDict[5].DownCandleBrush.Freeze();
                }
            }
        }

        [Browsable(false)]
        public string BasFiveDownCandleBrushSerialize
        {
            get { return Serialize.BrushToString(BasketsDict[5].DownCandleBrush); }
            set { BasketsDict[5].DownCandleBrush = Serialize.StringToBrush(value); }
        }

        [XmlIgnore]
        [Display(Name = "Border", GroupName = "Basket Five", Order = 70)]
        public System.Windows.Media.Brush BasFiveBorderBrush
        {
            get { return BasketsDict[5].BorderBrush; }
            set
            {
                BasketsDict[5].BorderBrush = value;
                if (BasketsDict[5].BorderBrush != null && BasketsDict[5].BorderBrush.IsFrozen)
                {
                    BasketsDict[5].BorderBrush = BasketsDict[5].BorderBrush.Clone();
                    BasketsDict[5].BorderBrush.Freeze();
                }
            }
        }

        [Browsable(false)]
        public string BasFiveBorderBrushSerialize
        {
            get { return Serialize.BrushToString(BasketsDict[5].BorderBrush); }
            set { BasketsDict[5].BorderBrush = Serialize.StringToBrush(value); }
        }

        [Range(0, 4)]
        [Display(Name = "Border Width", GroupName = "Basket Five", Order = 80)]
        public int BasFiveBorderWidth
        {
            get { return BasketsDict[5].BorderWidth; }
            set { BasketsDict[5].BorderWidth = value; }
        }

        [Display(Name = "Draw Label", Order = 90, GroupName = "Basket Five")]
        public bool BasFiveDrawLabel
        {
            get { return BasketsDict[5].DrawLabel; }
            set { BasketsDict[5].DrawLabel = value; }
        }

        [XmlIgnore]
        [Display(Name = "Label Text Color", GroupName = "Basket Five", Order = 100)]
        public System.Windows.Media.Brush BasFiveLabelTextBrush
        {
            get { return BasketsDict[5].LabelTextBrush; }
            set
            {
                BasketsDict[5].LabelTextBrush = value;
                if (BasketsDict[5].LabelTextBrush != null && BasketsDict[5].LabelTextBrush.IsFrozen)
                {
                    BasketsDict[5].LabelTextBrush = BasketsDict[5].LabelTextBrush.Clone();
                    BasketsDict[5].LabelTextBrush.Freeze();
                }
            }
        }

        [Display(Name = "Draw InfoBox", Order = 110, GroupName = "Basket Five")]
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
        [Display(Name = "Opacity", GroupName = "Basket Five", Order = 120)]
        public float BasFiveOpacity
        {
            get { return BasketsDict[5].Opacity; }
            set { BasketsDict[5].Opacity = value; }
        }

        [Range(0, 5)]
        [Display(Name = "Line Width (0 = Candle)", GroupName = "Basket Five", Order = 130, Description = "Setting this to something other than 0 will draw a line of that width instead of a Candle. The color will be dictated by the Up Candle color.")]
        public int BasFiveLineWidth
        {
            get { return BasketsDict[5].LineWidth; }
            set { BasketsDict[5].LineWidth = value; }
        }
        #endregion

        #region Basket Six
        /// <summary>
        /// Backed by BasketsDict[6], defaulting to the name Industrials, a single ticker, orange up
        /// candles, orange-red down candles and white label text.
        /// </summary>
        [Display(Name = "Show Basket Six", Order = 0, GroupName = "Basket Six")]
        public bool BasSixShow
        {
            get { return BasketsDict[6].Show; }
            set { BasketsDict[6].Show = value; }
        }

        [Display(Name = "Name", Order = 10, GroupName = "Basket Six")]
        public string BasSixName
        {
            get { return BasketsDict[6].Name; }
            set { BasketsDict[6].Name = value; }
        }

        [Display(Name = "Symbols (Comma Separated)", Order = 20, GroupName = "Basket Six")]
        public string BasSixTickerList
        {
            get { return BasketsDict[6].TickerList; }
            set { BasketsDict[6].TickerList = value; }
        }

        [XmlIgnore]
        [Display(Name = "Up Candle", GroupName = "Basket Six", Order = 50)]
        public System.Windows.Media.Brush BasSixUpCandleBrush
        {
            get { return BasketsDict[6].UpCandleBrush; }
            set
            {
                BasketsDict[6].UpCandleBrush = value;
                if (BasketsDict[6].UpCandleBrush != null && BasketsDict[6].UpCandleBrush.IsFrozen)
                {
                    BasketsDict[6].UpCandleBrush = BasketsDict[6].UpCandleBrush.Clone();
                    BasketsDict[6].UpCandleBrush.Freeze();
                }
            }
        }

        [Browsable(false)]
        public string BasSixUpCandleBrushSerialize
        {
            get { return Serialize.BrushToString(BasketsDict[6].UpCandleBrush); }
            set { BasketsDict[6].UpCandleBrush = Serialize.StringToBrush(value); }
        }

        [XmlIgnore]
        [Display(Name = "Down Candle", GroupName = "Basket Six", Order = 60)]
        public System.Windows.Media.Brush BasSixDownCandleBrush
        {
            get { return BasketsDict[6].DownCandleBrush; }
            set
            {
                BasketsDict[6].DownCandleBrush = value;
                if (BasketsDict[6].DownCandleBrush != null && BasketsDict[6].DownCandleBrush.IsFrozen)
                {
                    BasketsDict[6].DownCandleBrush = BasketsDict[6].DownCandleBrush.Clone();
                    BasketsDict[6].DownCandleBrush.Freeze();
                }
            }
        }

        [Browsable(false)]
        public string BasSixDownCandleBrushSerialize
        {
            get { return Serialize.BrushToString(BasketsDict[6].DownCandleBrush); }
            set { BasketsDict[6].DownCandleBrush = Serialize.StringToBrush(value); }
        }

        [XmlIgnore]
        [Display(Name = "Border", GroupName = "Basket Six", Order = 70)]
        public System.Windows.Media.Brush BasSixBorderBrush
        {
            get { return BasketsDict[6].BorderBrush; }
            set
            {
                BasketsDict[6].BorderBrush = value;
                if (BasketsDict[6].BorderBrush != null && BasketsDict[6].BorderBrush.IsFrozen)
                {
                    BasketsDict[6].BorderBrush = BasketsDict[6].BorderBrush.Clone();
                    BasketsDict[6].BorderBrush.Freeze();
                }
            }
        }

        [Browsable(false)]
        public string BasSixBorderBrushSerialize
        {
            get { return Serialize.BrushToString(BasketsDict[6].BorderBrush); }
            set { BasketsDict[6].BorderBrush = Serialize.StringToBrush(value); }
        }

        [Range(0, 4)]
        [Display(Name = "Border Width", GroupName = "Basket Six", Order = 80)]
        public int BasSixBorderWidth
        {
            get { return BasketsDict[6].BorderWidth; }
            set { BasketsDict[6].BorderWidth = value; }
        }

        [Display(Name = "Draw Label", Order = 90, GroupName = "Basket Six")]
        public bool BasSixDrawLabel
        {
            get { return BasketsDict[6].DrawLabel; }
            set { BasketsDict[6].DrawLabel = value; }
        }

        [XmlIgnore]
        [Display(Name = "Label Text Color", GroupName = "Basket Six", Order = 100)]
        public System.Windows.Media.Brush BasSixLabelTextBrush
        {
            get { return BasketsDict[6].LabelTextBrush; }
            set
            {
                BasketsDict[6].LabelTextBrush = value;
                if (BasketsDict[6].LabelTextBrush != null && BasketsDict[6].LabelTextBrush.IsFrozen)
                {
                    BasketsDict[6].LabelTextBrush = BasketsDict[6].LabelTextBrush.Clone();
                    BasketsDict[6].LabelTextBrush.Freeze();
                }
            }
        }

        [Display(Name = "Draw InfoBox", Order = 110, GroupName = "Basket Six")]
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
        [Display(Name = "Opacity", GroupName = "Basket Six", Order = 120)]
        public float BasSixOpacity
        {
            get { return BasketsDict[6].Opacity; }
            set { BasketsDict[6].Opacity = value; }
        }

        [Range(0, 5)]
        [Display(Name = "Line Width (0 = Candle)", GroupName = "Basket Six", Order = 130, Description = "Setting this to something other than 0 will draw a line of that width instead of a Candle. The color will be dictated by the Up Candle color.")]
        public int BasSixLineWidth
        {
            get { return BasketsDict[6].LineWidth; }
            set { BasketsDict[6].LineWidth = value; }
        }
        #endregion

        #region Basket Seven
        /// <summary>
        /// Backed by BasketsDict[7], defaulting to the name Basic Materials, a single ticker, sandy
        /// brown up candles, chocolate down candles and white label text.
        /// </summary>
        [Display(Name = "Show Basket Seven", Order = 0, GroupName = "Basket Seven")]
        public bool BasSevenShow
        {
            get { return BasketsDict[7].Show; }
            set { BasketsDict[7].Show = value; }
        }

        [Display(Name = "Name", Order = 10, GroupName = "Basket Seven")]
        public string BasSevenName
        {
            get { return BasketsDict[7].Name; }
            set { BasketsDict[7].Name = value; }
        }

        [Display(Name = "Symbols (Comma Separated)", Order = 20, GroupName = "Basket Seven")]
        public string BasSevenTickerList
        {
            get { return BasketsDict[7].TickerList; }
            set { BasketsDict[7].TickerList = value; }
        }

        [XmlIgnore]
        [Display(Name = "Up Candle", GroupName = "Basket Seven", Order = 50)]
        public System.Windows.Media.Brush BasSevenUpCandleBrush
        {
            get { return BasketsDict[7].UpCandleBrush; }
            set
            {
                BasketsDict[7].UpCandleBrush = value;
                if (BasketsDict[7].UpCandleBrush != null && BasketsDict[7].UpCandleBrush.IsFrozen)
                {
                    BasketsDict[7].UpCandleBrush = BasketsDict[7].UpCandleBrush.Clone();
                    BasketsDict[7].UpCandleBrush.Freeze();
                }
            }
        }

        [Browsable(false)]
        public string BasSevenUpCandleBrushSerialize
        {
            get { return Serialize.BrushToString(BasketsDict[7].UpCandleBrush); }
            set { BasketsDict[7].UpCandleBrush = Serialize.StringToBrush(value); }
        }

        [XmlIgnore]
        [Display(Name = "Down Candle", GroupName = "Basket Seven", Order = 60)]
        public System.Windows.Media.Brush BasSevenDownCandleBrush
        {
            get { return BasketsDict[7].DownCandleBrush; }
            set
            {
                BasketsDict[7].DownCandleBrush = value;
                if (BasketsDict[7].DownCandleBrush != null && BasketsDict[7].DownCandleBrush.IsFrozen)
                {
                    BasketsDict[7].DownCandleBrush = BasketsDict[7].DownCandleBrush.Clone();
                    BasketsDict[7].DownCandleBrush.Freeze();
                }
            }
        }

        [Browsable(false)]
        public string BasSevenDownCandleBrushSerialize
        {
            get { return Serialize.BrushToString(BasketsDict[7].DownCandleBrush); }
            set { BasketsDict[7].DownCandleBrush = Serialize.StringToBrush(value); }
        }

        [XmlIgnore]
        [Display(Name = "Border", GroupName = "Basket Seven", Order = 70)]
        public System.Windows.Media.Brush BasSevenBorderBrush
        {
            get { return BasketsDict[7].BorderBrush; }
            set
            {
                BasketsDict[7].BorderBrush = value;
                if (BasketsDict[7].BorderBrush != null && BasketsDict[7].BorderBrush.IsFrozen)
                {
                    BasketsDict[7].BorderBrush = BasketsDict[7].BorderBrush.Clone();
                    BasketsDict[7].BorderBrush.Freeze();
                }
            }
        }

        [Browsable(false)]
        public string BasSevenBorderBrushSerialize
        {
            get { return Serialize.BrushToString(BasketsDict[7].BorderBrush); }
            set { BasketsDict[7].BorderBrush = Serialize.StringToBrush(value); }
        }

        [Range(0, 4)]
        [Display(Name = "Border Width", GroupName = "Basket Seven", Order = 80)]
        public int BasSevenBorderWidth
        {
            get { return BasketsDict[7].BorderWidth; }
            set { BasketsDict[7].BorderWidth = value; }
        }

        [Display(Name = "Draw Label", Order = 90, GroupName = "Basket Seven")]
        public bool BasSevenDrawLabel
        {
            get { return BasketsDict[7].DrawLabel; }
            set { BasketsDict[7].DrawLabel = value; }
        }

        [XmlIgnore]
        [Display(Name = "Label Text Color", GroupName = "Basket Seven", Order = 100)]
        public System.Windows.Media.Brush BasSevenLabelTextBrush
        {
            get { return BasketsDict[7].LabelTextBrush; }
            set
            {
                BasketsDict[7].LabelTextBrush = value;
                if (BasketsDict[7].LabelTextBrush != null && BasketsDict[7].LabelTextBrush.IsFrozen)
                {
                    BasketsDict[7].LabelTextBrush = BasketsDict[7].LabelTextBrush.Clone();
                    BasketsDict[7].LabelTextBrush.Freeze();
                }
            }
        }

        [Display(Name = "Draw InfoBox", Order = 110, GroupName = "Basket Seven")]
        public bool BasSevenDrawInfoBox
        {
            get { return BasketsDict[7].DrawInfoBox; }
            set { BasketsDict[7].DrawInfoBox = value; }
        }

        [Browsable(false)]
        public string BasSevenLabelTextBrushSerialize
        {
            get { return Serialize.BrushToString(BasketsDict[7].LabelTextBrush); }
            set { BasketsDict[7].LabelTextBrush = Serialize.StringToBrush(value); }
        }

        [Range(0, 100)]
        [Display(Name = "Opacity", GroupName = "Basket Seven", Order = 120)]
        public float BasSevenOpacity
        {
            get { return BasketsDict[7].Opacity; }
            set { BasketsDict[7].Opacity = value; }
        }

        [Range(0, 5)]
        [Display(Name = "Line Width (0 = Candle)", GroupName = "Basket Seven", Order = 130, Description = "Setting this to something other than 0 will draw a line of that width instead of a Candle. The color will be dictated by the Up Candle color.")]
        public int BasSevenLineWidth
        {
            get { return BasketsDict[7].LineWidth; }
            set { BasketsDict[7].LineWidth = value; }
        }
        #endregion

        #region Basket Eight
        /// <summary>
        /// Backed by BasketsDict[8], defaulting to the name Healthcare, a single ticker, violet up
        /// candles, purple down candles and white label text.
        /// </summary>
        [Display(Name = "Show Basket Eight", Order = 0, GroupName = "Basket Eight")]
        public bool BasEightShow
        {
            get { return BasketsDict[8].Show; }
            set { BasketsDict[8].Show = value; }
        }

        [Display(Name = "Name", Order = 10, GroupName = "Basket Eight")]
        public string BasEightName
        {
            get { return BasketsDict[8].Name; }
            set { BasketsDict[8].Name = value; }
        }

        [Display(Name = "Symbols (Comma Separated)", Order = 20, GroupName = "Basket Eight")]
        public string BasEightTickerList
        {
            get { return BasketsDict[8].TickerList; }
            set { BasketsDict[8].TickerList = value; }
        }

        [XmlIgnore]
        [Display(Name = "Up Candle", GroupName = "Basket Eight", Order = 50)]
        public System.Windows.Media.Brush BasEightUpCandleBrush
        {
            get { return BasketsDict[8].UpCandleBrush; }
            set
            {
                BasketsDict[8].UpCandleBrush = value;
                if (BasketsDict[8].UpCandleBrush != null && BasketsDict[8].UpCandleBrush.IsFrozen)
                {
                    BasketsDict[8].UpCandleBrush = BasketsDict[8].UpCandleBrush.Clone();
                    BasketsDict[8].UpCandleBrush.Freeze();
                }
            }
        }

        [Browsable(false)]
        public string BasEightUpCandleBrushSerialize
        {
            get { return Serialize.BrushToString(BasketsDict[8].UpCandleBrush); }
            set { BasketsDict[8].UpCandleBrush = Serialize.StringToBrush(value); }
        }

        [XmlIgnore]
        [Display(Name = "Down Candle", GroupName = "Basket Eight", Order = 60)]
        public System.Windows.Media.Brush BasEightDownCandleBrush
        {
            get { return BasketsDict[8].DownCandleBrush; }
            set
            {
                BasketsDict[8].DownCandleBrush = value;
                if (BasketsDict[8].DownCandleBrush != null && BasketsDict[8].DownCandleBrush.IsFrozen)
                {
                    BasketsDict[8].DownCandleBrush = BasketsDict[8].DownCandleBrush.Clone();
                    BasketsDict[8].DownCandleBrush.Freeze();
                }
            }
        }

        [Browsable(false)]
        public string BasEightDownCandleBrushSerialize
        {
            get { return Serialize.BrushToString(BasketsDict[8].DownCandleBrush); }
            set { BasketsDict[8].DownCandleBrush = Serialize.StringToBrush(value); }
        }

        [XmlIgnore]
        [Display(Name = "Border", GroupName = "Basket Eight", Order = 70)]
        public System.Windows.Media.Brush BasEightBorderBrush
        {
            get { return BasketsDict[8].BorderBrush; }
            set
            {
                BasketsDict[8].BorderBrush = value;
                if (BasketsDict[8].BorderBrush != null && BasketsDict[8].BorderBrush.IsFrozen)
                {
                    BasketsDict[8].BorderBrush = BasketsDict[8].BorderBrush.Clone();
                    BasketsDict[8].BorderBrush.Freeze();
                }
            }
        }

        [Browsable(false)]
        public string BasEightBorderBrushSerialize
        {
            get { return Serialize.BrushToString(BasketsDict[8].BorderBrush); }
            set { BasketsDict[8].BorderBrush = Serialize.StringToBrush(value); }
        }

        [Range(0, 4)]
        [Display(Name = "Border Width", GroupName = "Basket Eight", Order = 80)]
        public int BasEightBorderWidth
        {
            get { return BasketsDict[8].BorderWidth; }
            set { BasketsDict[8].BorderWidth = value; }
        }

        [Display(Name = "Draw Label", Order = 90, GroupName = "Basket Eight")]
        public bool BasEightDrawLabel
        {
            get { return BasketsDict[8].DrawLabel; }
            set { BasketsDict[8].DrawLabel = value; }
        }

        [XmlIgnore]
        [Display(Name = "Label Text Color", GroupName = "Basket Eight", Order = 100)]
        public System.Windows.Media.Brush BasEightLabelTextBrush
        {
            get { return BasketsDict[8].LabelTextBrush; }
            set
            {
                BasketsDict[8].LabelTextBrush = value;
                if (BasketsDict[8].LabelTextBrush != null && BasketsDict[8].LabelTextBrush.IsFrozen)
                {
                    BasketsDict[8].LabelTextBrush = BasketsDict[8].LabelTextBrush.Clone();
                    BasketsDict[8].LabelTextBrush.Freeze();
                }
            }
        }

        [Display(Name = "Draw InfoBox", Order = 110, GroupName = "Basket Eight")]
        public bool BasEightDrawInfoBox
        {
            get { return BasketsDict[8].DrawInfoBox; }
            set { BasketsDict[8].DrawInfoBox = value; }
        }

        [Browsable(false)]
        public string BasEightLabelTextBrushSerialize
        {
            get { return Serialize.BrushToString(BasketsDict[8].LabelTextBrush); }
            set { BasketsDict[8].LabelTextBrush = Serialize.StringToBrush(value); }
        }

        [Range(0, 100)]
        [Display(Name = "Opacity", GroupName = "Basket Eight", Order = 120)]
        public float BasEightOpacity
        {
            get { return BasketsDict[8].Opacity; }
            set { BasketsDict[8].Opacity = value; }
        }

        [Range(0, 5)]
        [Display(Name = "Line Width (0 = Candle)", GroupName = "Basket Eight", Order = 130, Description = "Setting this to something other than 0 will draw a line of that width instead of a Candle. The color will be dictated by the Up Candle color.")]
        public int BasEightLineWidth
        {
            get { return BasketsDict[8].LineWidth; }
            set { BasketsDict[8].LineWidth = value; }
        }
        #endregion

        #region Basket Nine
        /// <summary>
        /// Backed by BasketsDict[9], defaulting to the name Consumer Staples, a single ticker, pink
        /// up candles, deep pink down candles and black label text.
        /// </summary>
        [Display(Name = "Show Basket Nine", Order = 0, GroupName = "Basket Nine")]
        public bool BasNineShow
        {
            get { return BasketsDict[9].Show; }
            set { BasketsDict[9].Show = value; }
        }

        [Display(Name = "Name", Order = 10, GroupName = "Basket Nine")]
        public string BasNineName
        {
            get { return BasketsDict[9].Name; }
            set { BasketsDict[9].Name = value; }
        }

        [Display(Name = "Symbols (Comma Separated)", Order = 20, GroupName = "Basket Nine")]
        public string BasNineTickerList
        {
            get { return BasketsDict[9].TickerList; }
            set { BasketsDict[9].TickerList = value; }
        }

        [XmlIgnore]
        [Display(Name = "Up Candle", GroupName = "Basket Nine", Order = 50)]
        public System.Windows.Media.Brush BasNineUpCandleBrush
        {
            get { return BasketsDict[9].UpCandleBrush; }
            set
            {
                BasketsDict[9].UpCandleBrush = value;
                if (BasketsDict[9].UpCandleBrush != null && BasketsDict[9].UpCandleBrush.IsFrozen)
                {
                    BasketsDict[9].UpCandleBrush = BasketsDict[9].UpCandleBrush.Clone();
                    BasketsDict[9].UpCandleBrush.Freeze();
                }
            }
        }

        [Browsable(false)]
        public string BasNineUpCandleBrushSerialize
        {
            get { return Serialize.BrushToString(BasketsDict[9].UpCandleBrush); }
            set { BasketsDict[9].UpCandleBrush = Serialize.StringToBrush(value); }
        }

        [XmlIgnore]
        [Display(Name = "Down Candle", GroupName = "Basket Nine", Order = 60)]
        public System.Windows.Media.Brush BasNineDownCandleBrush
        {
            get { return BasketsDict[9].DownCandleBrush; }
            set
            {
                BasketsDict[9].DownCandleBrush = value;
                if (BasketsDict[9].DownCandleBrush != null && BasketsDict[9].DownCandleBrush.IsFrozen)
                {
                    BasketsDict[9].DownCandleBrush = BasketsDict[9].DownCandleBrush.Clone();
                    BasketsDict[9].DownCandleBrush.Freeze();
                }
            }
        }

        [Browsable(false)]
        public string BasNineDownCandleBrushSerialize
        {
            get { return Serialize.BrushToString(BasketsDict[9].DownCandleBrush); }
            set { BasketsDict[9].DownCandleBrush = Serialize.StringToBrush(value); }
        }

        [XmlIgnore]
        [Display(Name = "Border", GroupName = "Basket Nine", Order = 70)]
        public System.Windows.Media.Brush BasNineBorderBrush
        {
            get { return BasketsDict[9].BorderBrush; }
            set
            {
                BasketsDict[9].BorderBrush = value;
                if (BasketsDict[9].BorderBrush != null && BasketsDict[9].BorderBrush.IsFrozen)
                {
                    BasketsDict[9].BorderBrush = BasketsDict[9].BorderBrush.Clone();
                    BasketsDict[9].BorderBrush.Freeze();
                }
            }
        }

        [Browsable(false)]
        public string BasNineBorderBrushSerialize
        {
            get { return Serialize.BrushToString(BasketsDict[9].BorderBrush); }
            set { BasketsDict[9].BorderBrush = Serialize.StringToBrush(value); }
        }

        [Range(0, 4)]
        [Display(Name = "Border Width", GroupName = "Basket Nine", Order = 80)]
        public int BasNineBorderWidth
        {
            get { return BasketsDict[9].BorderWidth; }
            set { BasketsDict[9].BorderWidth = value; }
        }

        [Display(Name = "Draw Label", Order = 90, GroupName = "Basket Nine")]
        public bool BasNineDrawLabel
        {
            get { return BasketsDict[9].DrawLabel; }
            set { BasketsDict[9].DrawLabel = value; }
        }

        [XmlIgnore]
        [Display(Name = "Label Text Color", GroupName = "Basket Nine", Order = 100)]
        public System.Windows.Media.Brush BasNineLabelTextBrush
        {
            get { return BasketsDict[9].LabelTextBrush; }
            set
            {
                BasketsDict[9].LabelTextBrush = value;
                if (BasketsDict[9].LabelTextBrush != null && BasketsDict[9].LabelTextBrush.IsFrozen)
                {
                    BasketsDict[9].LabelTextBrush = BasketsDict[9].LabelTextBrush.Clone();
                    BasketsDict[9].LabelTextBrush.Freeze();
                }
            }
        }

        [Display(Name = "Draw InfoBox", Order = 110, GroupName = "Basket Nine")]
        public bool BasNineDrawInfoBox
        {
            get { return BasketsDict[9].DrawInfoBox; }
            set { BasketsDict[9].DrawInfoBox = value; }
        }

        [Browsable(false)]
        public string BasNineLabelTextBrushSerialize
        {
            get { return Serialize.BrushToString(BasketsDict[9].LabelTextBrush); }
            set { BasketsDict[9].LabelTextBrush = Serialize.StringToBrush(value); }
        }

        [Range(0, 100)]
        [Display(Name = "Opacity", GroupName = "Basket Nine", Order = 120)]
        public float BasNineOpacity
        {
            get { return BasketsDict[9].Opacity; }
            set { BasketsDict[9].Opacity = value; }
        }

        [Range(0, 5)]
        [Display(Name = "Line Width (0 = Candle)", GroupName = "Basket Nine", Order = 130, Description = "Setting this to something other than 0 will draw a line of that width instead of a Candle. The color will be dictated by the Up Candle color.")]
        public int BasNineLineWidth
        {
            get { return BasketsDict[9].LineWidth; }
            set { BasketsDict[9].LineWidth = value; }
        }
        #endregion

        #region Basket Ten
        /// <summary>
        /// Backed by BasketsDict[10], defaulting to the name Utilities, a single ticker, light gray
        /// up candles, gray down candles and black label text.
        /// </summary>
        [Display(Name = "Show Basket Ten", Order = 0, GroupName = "Basket Ten")]
        public bool BasTenShow
        {
            get { return BasketsDict[10].Show; }
            set { BasketsDict[10].Show = value; }
        }

        [Display(Name = "Name", Order = 10, GroupName = "Basket Ten")]
        public string BasTenName
        {
            get { return BasketsDict[10].Name; }
            set { BasketsDict[10].Name = value; }
        }

        [Display(Name = "Symbols (Comma Separated)", Order = 20, GroupName = "Basket Ten")]
        public string BasTenTickerList
        {
            get { return BasketsDict[10].TickerList; }
            set { BasketsDict[10].TickerList = value; }
        }

        [XmlIgnore]
        [Display(Name = "Up Candle", GroupName = "Basket Ten", Order = 50)]
        public System.Windows.Media.Brush BasTenUpCandleBrush
        {
            get { return BasketsDict[10].UpCandleBrush; }
            set
            {
                BasketsDict[10].UpCandleBrush = value;
                if (BasketsDict[10].UpCandleBrush != null && BasketsDict[10].UpCandleBrush.IsFrozen)
                {
                    BasketsDict[10].UpCandleBrush = BasketsDict[10].UpCandleBrush.Clone();
                    BasketsDict[10].UpCandleBrush.Freeze();
                }
            }
        }

        [Browsable(false)]
        public string BasTenUpCandleBrushSerialize
        {
            get { return Serialize.BrushToString(BasketsDict[10].UpCandleBrush); }
            set { BasketsDict[10].UpCandleBrush = Serialize.StringToBrush(value); }
        }

        [XmlIgnore]
        [Display(Name = "Down Candle", GroupName = "Basket Ten", Order = 60)]
        public System.Windows.Media.Brush BasTenDownCandleBrush
        {
            get { return BasketsDict[10].DownCandleBrush; }
            set
            {
                BasketsDict[10].DownCandleBrush = value;
                if (BasketsDict[10].DownCandleBrush != null && BasketsDict[10].DownCandleBrush.IsFrozen)
                {
                    BasketsDict[10].DownCandleBrush = BasketsDict[10].DownCandleBrush.Clone();
                    BasketsDict[10].DownCandleBrush.Freeze();
                }
            }
        }

        [Browsable(false)]
        public string BasTenDownCandleBrushSerialize
        {
            get { return Serialize.BrushToString(BasketsDict[10].DownCandleBrush); }
            set { BasketsDict[10].DownCandleBrush = Serialize.StringToBrush(value); }
        }

        [XmlIgnore]
        [Display(Name = "Border", GroupName = "Basket Ten", Order = 70)]
        public System.Windows.Media.Brush BasTenBorderBrush
        {
            get { return BasketsDict[10].BorderBrush; }
            set
            {
                BasketsDict[10].BorderBrush = value;
                if (BasketsDict[10].BorderBrush != null && BasketsDict[10].BorderBrush.IsFrozen)
                {
                    BasketsDict[10].BorderBrush = BasketsDict[10].BorderBrush.Clone();
                    BasketsDict[10].BorderBrush.Freeze();
                }
            }
        }

        [Browsable(false)]
        public string BasTenBorderBrushSerialize
        {
            get { return Serialize.BrushToString(BasketsDict[10].BorderBrush); }
            set { BasketsDict[10].BorderBrush = Serialize.StringToBrush(value); }
        }

        [Range(0, 4)]
        [Display(Name = "Border Width", GroupName = "Basket Ten", Order = 80)]
        public int BasTenBorderWidth
        {
            get { return BasketsDict[10].BorderWidth; }
            set { BasketsDict[10].BorderWidth = value; }
        }

        [Display(Name = "Draw Label", Order = 90, GroupName = "Basket Ten")]
        public bool BasTenDrawLabel
        {
            get { return BasketsDict[10].DrawLabel; }
            set { BasketsDict[10].DrawLabel = value; }
        }

        [XmlIgnore]
        [Display(Name = "Label Text Color", GroupName = "Basket Ten", Order = 100)]
        public System.Windows.Media.Brush BasTenLabelTextBrush
        {
            get { return BasketsDict[10].LabelTextBrush; }
            set
            {
                BasketsDict[10].LabelTextBrush = value;
                if (BasketsDict[10].LabelTextBrush != null && BasketsDict[10].LabelTextBrush.IsFrozen)
                {
                    BasketsDict[10].LabelTextBrush = BasketsDict[10].LabelTextBrush.Clone();
                    BasketsDict[10].LabelTextBrush.Freeze();
                }
            }
        }

        [Display(Name = "Draw InfoBox", Order = 110, GroupName = "Basket Ten")]
        public bool BasTenDrawInfoBox
        {
            get { return BasketsDict[10].DrawInfoBox; }
            set { BasketsDict[10].DrawInfoBox = value; }
        }

        [Browsable(false)]
        public string BasTenLabelTextBrushSerialize
        {
            get { return Serialize.BrushToString(BasketsDict[10].LabelTextBrush); }
            set { BasketsDict[10].LabelTextBrush = Serialize.StringToBrush(value); }
        }

        [Range(0, 100)]
        [Display(Name = "Opacity", GroupName = "Basket Ten", Order = 120)]
        public float BasTenOpacity
        {
            get { return BasketsDict[10].Opacity; }
            set { BasketsDict[10].Opacity = value; }
        }

        [Range(0, 5)]
        [Display(Name = "Line Width (0 = Candle)", GroupName = "Basket Ten", Order = 130, Description = "Setting this to something other than 0 will draw a line of that width instead of a Candle. The color will be dictated by the Up Candle color.")]
        public int BasTenLineWidth
        {
            get { return BasketsDict[10].LineWidth; }
            set { BasketsDict[10].LineWidth = value; }
        }
        #endregion

        #region Basket Eleven
        /// <summary>
        /// Backed by BasketsDict[11], defaulting to the name Real Estate, a single ticker, light
        /// steel blue up candles, royal blue down candles and black label text.
        /// </summary>
        [Display(Name = "Show Basket Eleven", Order = 0, GroupName = "Basket Eleven")]
        public bool BasElevenShow
        {
            get { return BasketsDict[11].Show; }
            set { BasketsDict[11].Show = value; }
        }

        [Display(Name = "Name", Order = 10, GroupName = "Basket Eleven")]
        public string BasElevenName
        {
            get { return BasketsDict[11].Name; }
            set { BasketsDict[11].Name = value; }
        }

        [Display(Name = "Symbols (Comma Separated)", Order = 20, GroupName = "Basket Eleven")]
        public string BasElevenTickerList
        {
            get { return BasketsDict[11].TickerList; }
            set { BasketsDict[11].TickerList = value; }
        }

        [XmlIgnore]
        [Display(Name = "Up Candle", GroupName = "Basket Eleven", Order = 50)]
        public System.Windows.Media.Brush BasElevenUpCandleBrush
        {
            get { return BasketsDict[11].UpCandleBrush; }
            set
            {
                BasketsDict[11].UpCandleBrush = value;
                if (BasketsDict[11].UpCandleBrush != null && BasketsDict[11].UpCandleBrush.IsFrozen)
                {
                    BasketsDict[11].UpCandleBrush = BasketsDict[11].UpCandleBrush.Clone();
                    BasketsDict[11].UpCandleBrush.Freeze();
                }
            }
        }

        [Browsable(false)]
        public string BasElevenUpCandleBrushSerialize
        {
            get { return Serialize.BrushToString(BasketsDict[11].UpCandleBrush); }
            set { BasketsDict[11].UpCandleBrush = Serialize.StringToBrush(value); }
        }

        [XmlIgnore]
        [Display(Name = "Down Candle", GroupName = "Basket Eleven", Order = 60)]
        public System.Windows.Media.Brush BasElevenDownCandleBrush
        {
            get { return BasketsDict[11].DownCandleBrush; }
            set
            {
                BasketsDict[11].DownCandleBrush = value;
                if (BasketsDict[11].DownCandleBrush != null && BasketsDict[11].DownCandleBrush.IsFrozen)
                {
                    BasketsDict[11].DownCandleBrush = BasketsDict[11].DownCandleBrush.Clone();
                    BasketsDict[11].DownCandleBrush.Freeze();
                }
            }
        }

        [Browsable(false)]
        public string BasElevenDownCandleBrushSerialize
        {
            get { return Serialize.BrushToString(BasketsDict[11].DownCandleBrush); }
            set { BasketsDict[11].DownCandleBrush = Serialize.StringToBrush(value); }
        }

        [XmlIgnore]
        [Display(Name = "Border", GroupName = "Basket Eleven", Order = 70)]
        public System.Windows.Media.Brush BasElevenBorderBrush
        {
            get { return BasketsDict[11].BorderBrush; }
            set
            {
                BasketsDict[11].BorderBrush = value;
                if (BasketsDict[11].BorderBrush != null && BasketsDict[11].BorderBrush.IsFrozen)
                {
                    BasketsDict[11].BorderBrush = BasketsDict[11].BorderBrush.Clone();
                    BasketsDict[11].BorderBrush.Freeze();
                }
            }
        }

        [Browsable(false)]
        public string BasElevenBorderBrushSerialize
        {
            get { return Serialize.BrushToString(BasketsDict[11].BorderBrush); }
            set { BasketsDict[11].BorderBrush = Serialize.StringToBrush(value); }
        }

        [Range(0, 4)]
        [Display(Name = "Border Width", GroupName = "Basket Eleven", Order = 80)]
        public int BasElevenBorderWidth
        {
            get { return BasketsDict[11].BorderWidth; }
            set { BasketsDict[11].BorderWidth = value; }
        }

        [Display(Name = "Draw Label", Order = 90, GroupName = "Basket Eleven")]
        public bool BasElevenDrawLabel
        {
            get { return BasketsDict[11].DrawLabel; }
            set { BasketsDict[11].DrawLabel = value; }
        }

        [XmlIgnore]
        [Display(Name = "Label Text Color", GroupName = "Basket Eleven", Order = 100)]
        public System.Windows.Media.Brush BasElevenLabelTextBrush
        {
            get { return BasketsDict[11].LabelTextBrush; }
            set
            {
                BasketsDict[11].LabelTextBrush = value;
                if (BasketsDict[11].LabelTextBrush != null && BasketsDict[11].LabelTextBrush.IsFrozen)
                {
                    BasketsDict[11].LabelTextBrush = BasketsDict[11].LabelTextBrush.Clone();
                    BasketsDict[11].LabelTextBrush.Freeze();
                }
            }
        }

        [Display(Name = "Draw InfoBox", Order = 110, GroupName = "Basket Eleven")]
        public bool BasElevenDrawInfoBox
        {
            get { return BasketsDict[11].DrawInfoBox; }
            set { BasketsDict[11].DrawInfoBox = value; }
        }

        [Browsable(false)]
        public string BasElevenLabelTextBrushSerialize
        {
            get { return Serialize.BrushToString(BasketsDict[11].LabelTextBrush); }
            set { BasketsDict[11].LabelTextBrush = Serialize.StringToBrush(value); }
        }

        [Range(0, 100)]
        [Display(Name = "Opacity", GroupName = "Basket Eleven", Order = 120)]
        public float BasElevenOpacity
        {
            get { return BasketsDict[11].Opacity; }
            set { BasketsDict[11].Opacity = value; }
        }

        [Range(0, 5)]
        [Display(Name = "Line Width (0 = Candle)", GroupName = "Basket Eleven", Order = 130, Description = "Setting this to something other than 0 will draw a line of that width instead of a Candle. The color will be dictated by the Up Candle color.")]
        public int BasElevenLineWidth
        {
            get { return BasketsDict[11].LineWidth; }
            set { BasketsDict[11].LineWidth = value; }
        }
        #endregion

        #region Index Settings
        /// <summary>
        /// Blank means no index. Otherwise entries follow the basket syntax, with a leading dash
        /// for shorts, but aliases are not applied, and more than 20 entries records an error. With
        /// an index set, every basket plots its value minus the index value at the same timestamp.
        /// </summary>
        [Display(Name = "Comparison Index (CSV) or empty for none", Description = "Optional. Leave empty for no index. Or enter a symbol or CSV list of symbols.", Order = 0, GroupName = "Index Settings")]
        public string ComparisonTickers
        { get; set; }

        /// <summary>
        /// Used only as the heading of the index info box.
        /// </summary>
        [Display(Name = "Comparison Index Name", Description = "The name you enter here will be shown in the InfoBox for the Index.", Order = 10, GroupName = "Index Settings")]
        public string ComparisonIndexName
        { get; set; }

        /// <summary>
        /// Drawn only when an active index has members.
        /// </summary>
        [XmlIgnore]
        [Display(Name = "Index Zero Line", Description = "When using a Comparison Index, prices tend to oscillate around zero. This is the color for the zero line that is automatically drawn if a Comparison Index is in use.", GroupName = "Index Settings", Order = 20)]
        public System.Windows.Media.Brush ZeroLineBrush
        {
            get { return zeroLineBrush; }
            set
            {
                zeroLineBrush = value;
                if (zeroLineBrush != null && zeroLineBrush.IsFrozen)
                {
                    zeroLineBrush = zeroLineBrush.Clone();
                    zeroLineBrush.Freeze();
                }
            }
        }

        [Browsable(false)]
        public string ZeroLineBrushSerialize
        {
            get { return Serialize.BrushToString(zeroLineBrush); }
            set { zeroLineBrush = Serialize.StringToBrush(value); }
        }

        /// <summary>
        /// Draws the index box below the basket boxes; it has no effect when no index is set.
        /// </summary>
        [Display(Name = "Index InfoBox", Order = 40, GroupName = "Index Settings")]
        public bool IndexInfoBox
        { get; set; }

        /// <summary>
        /// Without an index, scales each basket's plot by its cap relative to the largest shown
        /// basket; with an index, scales each basket's lead over the index by its cap relative to
        /// the index cap. Read only in Configure.
        /// </summary>
        [Display(Name = "Impact Mode", Order = 30, GroupName = "Index Settings")]
        public bool ImpactMode
        { get; set; }
        #endregion

        #region SJ Other Settings
        /// <summary>
        /// Added to the tag's height in pixels; the tag's font size is not changed by it.
        /// </summary>
        [Range(-2, 4)]
        [Display(Name = "Label Text Adjustment", Order = 10, GroupName = "SJ Other Settings")]
        public int LabelTextAdjustment
        { get; set; }

        /// <summary>
        /// Added to the tag's base width of 50 pixels.
        /// </summary>
        [Range(-15, 15)]
        [Display(Name = "Label Width Adjustment", Order = 20, GroupName = "SJ Other Settings")]
        public int LabelWidthAdjustment
        { get; set; }

        /// <summary>
        /// Also sets row spacing: each info-box row takes the font size plus 2 pixels.
        /// </summary>
        [Range(8, 60)]
        [Display(Name = "InfoBox Font Size", Order = 30, GroupName = "SJ Other Settings")]
        public int InfoBoxFontSize
        { get; set; }

        /// <summary>
        /// Added to the 120-pixel info-box width and to the impact-mode line's width of ten times
        /// the font size.
        /// </summary>
        [Range(-20, 1000)]
        [Display(Name = "InfoBox Width Adjustment", Order = 40, GroupName = "SJ Other Settings")]
        public int InfoBoxWidthAdjustment
        { get; set; }

        /// <summary>
        /// Passed to each Symbol as IgnoreTicksThresh, the percentage that Symbol.InsideThreshold
        /// compares a move against.
        /// </summary>
        [Range(0, 10)]
        [Display(Name = "Filter Ticks N Percent Away", Order = 50, GroupName = "SJ Other Settings")]
        public double IgnoreTicksThresh
        { get; set; }
        #endregion

        #endregion

        #region Drawing functions

        /*
        * Example Output
        * Technology      0.55 
        * REL.SPX         8.123 
        * 
        * x = X Coordinate
        * y = Y Coordinate
        */

        private void drawCandle(double o, double h, double l, double c,
System.Windows.Media.Brush upCandleBrush, System.Windows.Media.Brush downCandleBrush, System.Windows.Media.Brush borderBrush, int borderWidth, float opacity,
int barWidth, int x, ChartControl chartControl, ChartScale chartScale)
        {
            // The four values are basket values in the panel's scale and x is the bar's centre
            // pixel; the points and rectangle are reused for the body and both wicks.
            SharpDX.Vector2 point1 = new SharpDX.Vector2();
            SharpDX.Vector2 point2 = new SharpDX.Vector2();
            SharpDX.RectangleF rect = new SharpDX.RectangleF();

            // One border brush serves the flat body, the outline and both wicks and is disposed at
            // the end; each fill brush is created and disposed inside its own branch.
            SharpDX.Direct2D1.Brush borderDxBrush = borderBrush.ToDxBrush(RenderTarget);
            borderDxBrush.Opacity = opacity;

            // If O = C then draw a line where the x is widist, y is the current y
            if (o == c)
            {
                point1.X = x - (barWidth * 0.5f);
                point1.Y = chartScale.GetYByValue(c);
                point2.X = x + (barWidth * 0.5f);
                point2.Y = chartScale.GetYByValue(c);
                RenderTarget.DrawLine(point1, point2, borderDxBrush, borderWidth);
            }
            // Else find the correct Y values for o and c, find the difference in those, and creat a rectangle of those dimentions, centered on the bar
            else
            {
                rect.X = x - (barWidth * 0.5f);
                // A higher value maps to a smaller y on screen, so the top edge comes from the
                // larger of open and close, and the height is the absolute pixel distance between
                // them.
                rect.Y = chartScale.GetYByValue(Math.Max((float)c, (float)o));
                rect.Width = barWidth;
                rect.Height = Math.Abs(chartScale.GetYByValue((float)o) - chartScale.GetYByValue((float)c));

                // Fill the Candle Inside
                if (c > o)
                {
                    // Rising bars use the up brush; equal open and close never reach this branch,
                    // so the else branch is strictly a falling bar.
                    SharpDX.Direct2D1.Brush upCandleDxBrush = upCandleBrush.ToDxBrush(RenderTarget);
                    upCandleDxBrush.Opacity = opacity;
                    RenderTarget.FillRectangle(rect, upCandleDxBrush);
                    upCandleDxBrush.Dispose();
                }
                else
                {
                    SharpDX.Direct2D1.Brush downCandleDxBrush = downCandleBrush.ToDxBrush(RenderTarget);
                    downCandleDxBrush.Opacity = opacity;
                    RenderTarget.FillRectangle(rect, downCandleDxBrush);
                    downCandleDxBrush.Dispose();
                }

                // Draw the border of the rectangle we've made, on top of the fill
                RenderTarget.DrawRectangle(rect, borderDxBrush, borderWidth);
            }

            // High Wick
            if (h > Math.Max(o, c))
            {
                // A wick is drawn only when the high lies beyond the body top; the low wick below
                // follows the same rule against the body bottom.
                point1.X = x;
                point1.Y = chartScale.GetYByValue(h);
                point2.X = x;
                point2.Y = chartScale.GetYByValue(Math.Max(o, c));
                RenderTarget.DrawLine(point1, point2, borderDxBrush, borderWidth);
            }


            // Low Wick
            if (l < Math.Min(o, c))
            {
                point1.X = x;
                point1.Y = chartScale.GetYByValue(l);
                point2.X = x;
                point2.Y = chartScale.GetYByValue(Math.Min(o, c));
                RenderTarget.DrawLine(point1, point2, borderDxBrush, borderWidth);
            }

            borderDxBrush.Dispose();
        }

        /// <summary>
        /// Callers pass the current bar's x as x and the previous bar's x as prevX, so startPrice
        /// is plotted at the previous bar and endPrice at the current one.
        /// </summary>
        private void drawLine(double startPrice, double endPrice, System.Windows.Media.Brush brush, int lineWidth, int x, int prevX, ChartControl chartControl, ChartScale chartScale)
        {
            SharpDX.Vector2 point1 = new SharpDX.Vector2();
            SharpDX.Vector2 point2 = new SharpDX.Vector2();

            SharpDX.Direct2D1.Brush dxBrush = brush.ToDxBrush(RenderTarget);

            point1.X = prevX;
            point1.Y = chartScale.GetYByValue(startPrice);
            point2.X = x;
            point2.Y = chartScale.GetYByValue(endPrice);

            RenderTarget.DrawLine(point1, point2, dxBrush, lineWidth);

            dxBrush.Dispose();
        }

        /// <summary>
        /// Draws a right-edge price tag: a five-point shape whose pointer faces left toward the
        /// value, filled with backBrush, outlined and labelled. At label font size 12 with no
        /// adjustments the tag is 18 pixels tall and 50 wide, with the pointer 6 pixels further
        /// left.
        /// </summary>
        private void drawLabel(double price, string labelText, int fontSizeAdjust, int labelWidthAdjust, System.Windows.Media.Brush textBrush, System.Windows.Media.Brush backBrush, System.Windows.Media.Brush borderBrush, ChartControl chartControl, ChartScale chartScale)
        {
            ChartControlProperties ccp = chartControl.Properties;
            // Aliased mode gives crisp one-pixel edges for the shape; per-primitive anti-aliasing
            // is switched back on before the text is drawn.
            RenderTarget.AntialiasMode = AntialiasMode.Aliased;

            // Sets the chart's right bar margin to 70 pixels on every call, keeping room for the
            // tag to the right of the last bar.
            ccp.BarMarginRight = 70;
            float labelHeight = (float)ccp.LabelFont.Size + fontSizeAdjust + 6;
            float labelWidth = 50 + labelWidthAdjust;

            // First tuple is right top, second tuple is right bottom, third is left bottom, fourth is the center middle pointer, fifth is left top
            SharpDX.Vector2 pt1 = new SharpDX.Vector2(chartControl.CanvasRight, chartScale.GetYByValue(price) - labelHeight / 2);
            SharpDX.Vector2 pt2 = new SharpDX.Vector2(pt1.X, pt1.Y + labelHeight);
            SharpDX.Vector2 pt3 = new SharpDX.Vector2(chartControl.CanvasRight - labelWidth, pt1.Y + labelHeight);
            SharpDX.Vector2 pt4 = new SharpDX.Vector2(pt3.X - 6, pt1.Y + labelHeight / 2);
            SharpDX.Vector2 pt5 = new SharpDX.Vector2(pt3.X, pt1.Y);

            SharpDX.Direct2D1.Brush textDxBrush = textBrush.ToDxBrush(RenderTarget);
            SharpDX.Direct2D1.Brush borderDxBrush = borderBrush.ToDxBrush(RenderTarget);
            SharpDX.Direct2D1.Brush backDxBrush = backBrush.ToDxBrush(RenderTarget);

            // For filling the label in with this color
            var pathGeometry1 = new SharpDX.Direct2D1.PathGeometry(Globals.D2DFactory);
            // The sink is closed before the geometry is filled, since Direct2D fills only a
            // completed geometry.
            GeometrySink geometryBorderSink = pathGeometry1.Open();
            geometryBorderSink.BeginFigure(pt1, FigureBegin.Filled);
            geometryBorderSink.AddLine(new SharpDX.Vector2(pt2.X, pt2.Y));
            geometryBorderSink.AddLine(new SharpDX.Vector2(pt3.X, pt2.Y));
            geometryBorderSink.AddLine(new SharpDX.Vector2(pt4.X, pt4.Y));
            geometryBorderSink.AddLine(new SharpDX.Vector2(pt5.X, pt5.Y));
            geometryBorderSink.EndFigure(FigureEnd.Closed);
            geometryBorderSink.Close();
            geometryBorderSink.Dispose();
            RenderTarget.FillGeometry(pathGeometry1, backDxBrush);
            pathGeometry1.Dispose();
            backDxBrush.Dispose();

            // Color border, 1 pixel
            RenderTarget.DrawLine(pt1, pt2, borderDxBrush, 1f);
            RenderTarget.DrawLine(pt2, pt3, borderDxBrush, 1f);
            RenderTarget.DrawLine(pt3, pt4, borderDxBrush, 1f);
            RenderTarget.DrawLine(pt4, pt5, borderDxBrush, 1f);
            RenderTarget.DrawLine(pt5, pt1, borderDxBrush, 1f);
            borderDxBrush.Dispose();

            // Draw the text
            RenderTarget.AntialiasMode = AntialiasMode.PerPrimitive;
            // A new DirectWrite factory and text format are created for every tag on every render
            // and disposed at the end of the call.
            SharpDX.DirectWrite.Factory fontFactory = new SharpDX.DirectWrite.Factory();
            TextFormat labelTextFormat = new TextFormat(fontFactory, "arial", (float)ccp.LabelFont.Size);

            // Font offset by 2
            RenderTarget.DrawText(labelText, labelTextFormat, new SharpDX.RectangleF(pt3.X, pt5.Y + 2, pt1.X - pt5.X, pt2.Y - pt1.Y), textDxBrush);

            textDxBrush.Dispose();
            labelTextFormat.Dispose();
            fontFactory.Dispose();
        }

        /// <summary>
        /// Draws a filled, bordered box 5 pixels in from the panel's left and yAdjustment pixels
        /// down, then the heading, one row per weight and the optional REL.SPX, REL.NDX and REL.IDX
        /// rows. rect serves first as the box and then as a moving text cursor. The height passed
        /// in must count exactly these rows, which OnRender derives from WeightsDict.Count and
        /// AdditionalInfoBoxRows.
        /// </summary>
        private void drawInfoBox(string headingText, Dictionary<string, double> weights, System.Windows.Media.Brush backBrush, System.Windows.Media.Brush borderBrush,
            System.Windows.Media.Brush textBrush, int borderWidth, float opacity, int yAdjustment, int widthAdjustment, int infoBoxFontSize, float height, double relSpxWeight, double relNdxWeight, double relIndexWeight, ChartControl chartControl, ChartScale chartScale)
        {

            SharpDX.RectangleF rect = new SharpDX.RectangleF();

            rect.X = ChartPanel.X + 5;
            rect.Y = ChartPanel.Y + yAdjustment;
            rect.Width = widthAdjustment + 120;
            rect.Height = height;


            // Fill the box
            SharpDX.Direct2D1.Brush backDxBrush = backBrush.ToDxBrush(RenderTarget);
            backDxBrush.Opacity = opacity;
            RenderTarget.FillRectangle(rect, backDxBrush);
            backDxBrush.Dispose();

            // Draw the border of the rectangle we've made, on top of the fill
            SharpDX.Direct2D1.Brush borderDxBrush = borderBrush.ToDxBrush(RenderTarget);
            RenderTarget.DrawRectangle(rect, borderDxBrush, borderWidth);
            borderDxBrush.Dispose();

            // Draw the text
            SharpDX.Direct2D1.Brush textDxBrush = textBrush.ToDxBrush(RenderTarget);

            SharpDX.DirectWrite.Factory infoBoxFontFactory = new SharpDX.DirectWrite.Factory();
            // All three formats share one factory: the centred one is for values, the trailing one
            // right-aligns the heading and the bold leading one is for names.
            TextFormat infoBoxTextFormat = new TextFormat(infoBoxFontFactory, "courier new", infoBoxFontSize);
            TextFormat infoBoxTextFormat2 = new TextFormat(infoBoxFontFactory, "courier new", infoBoxFontSize);
            TextFormat infoBoxTextFormatBold = new TextFormat(infoBoxFontFactory, "courier new", SharpDX.DirectWrite.FontWeight.Bold, SharpDX.DirectWrite.FontStyle.Normal, infoBoxFontSize);

            infoBoxTextFormat.TextAlignment = SharpDX.DirectWrite.TextAlignment.Center;
            infoBoxTextFormat2.TextAlignment = SharpDX.DirectWrite.TextAlignment.Trailing;
            infoBoxTextFormatBold.TextAlignment = SharpDX.DirectWrite.TextAlignment.Leading;

            //Header Row
            RenderTarget.DrawText(headingText, infoBoxTextFormat2, new SharpDX.RectangleF(rect.X, rect.Y += 4, rect.Width, infoBoxFontSize), textDxBrush);


            // The rect.Y += 4 inside the heading call moves the cursor down before that row is
            // drawn; every row below advances it by the font size plus 2, in step with the height
            // OnRender computed.
            rect.X += 5;

            double p;
            foreach (var item in weights)
            {
                // A weight is a signed fraction, so it is shown as a percentage with two decimals:
                // 0.12345 shows as 12.35% and a short weight of -0.25 as -25.00%.
                p = item.Value * 100;
                //Symbol Column
                RenderTarget.DrawText(item.Key + " ", infoBoxTextFormatBold, new SharpDX.RectangleF(rect.X, rect.Y += (infoBoxFontSize + 2), rect.Width / 2, infoBoxFontSize), textDxBrush);
                //Weight Column
                rect.X = rect.X + ((rect.Width / 2) - 10);
                // The value column starts 10 pixels left of the box's midpoint, 50 pixels right of
                // the name column at width 120, and X is moved back afterwards for the next row.
                RenderTarget.DrawText(Math.Round(p, 2).ToString("0.00") + "%", infoBoxTextFormat, new SharpDX.RectangleF(rect.X, rect.Y, rect.Width / 2, infoBoxFontSize), textDxBrush);
                rect.X = rect.X - ((rect.Width / 2) - 10);
            }

            // RelSizeSpx is already a percentage and stays 0 unless Configure computed it, so 0
            // means no row.
            if (relSpxWeight != 0)
            {
                RenderTarget.DrawText("REL.SPX", infoBoxTextFormatBold, new SharpDX.RectangleF(rect.X, rect.Y += (infoBoxFontSize + 2), rect.Width / 2, infoBoxFontSize), textDxBrush);
                rect.X = rect.X + ((rect.Width / 2) - 10);
                RenderTarget.DrawText(Math.Round(relSpxWeight, 2).ToString("0.00") + "%", infoBoxTextFormat, new SharpDX.RectangleF(rect.X, rect.Y, rect.Width / 2, infoBoxFontSize), textDxBrush);
                rect.X = rect.X - ((rect.Width / 2) - 10);
            }

            if (relNdxWeight != 0)
            {
                RenderTarget.DrawText("REL.NDX", infoBoxTextFormatBold, new SharpDX.RectangleF(rect.X, rect.Y += (infoBoxFontSize + 2), rect.Width / 2, infoBoxFontSize), textDxBrush);
                rect.X = rect.X + ((rect.Width / 2) - 10);
                RenderTarget.DrawText(Math.Round(relNdxWeight, 2).ToString("0.00") + "%", infoBoxTextFormat, new SharpDX.RectangleF(rect.X, rect.Y, rect.Width / 2, infoBoxFontSize), textDxBrush);
                rect.X = rect.X - ((rect.Width / 2) - 10);
            }

            // relIndexWeight is a fraction and is multiplied by 100, so 0.25 shows as 25.00%; the
            // value 1 means no row. This is the last row, so X is not moved back.
            if (relIndexWeight != 1)
            {
                RenderTarget.DrawText("REL.IDX", infoBoxTextFormatBold, new SharpDX.RectangleF(rect.X, rect.Y += (infoBoxFontSize + 2), rect.Width / 2, infoBoxFontSize), textDxBrush);
                rect.X = rect.X + ((rect.Width / 2) - 10);
                RenderTarget.DrawText(Math.Round(relIndexWeight * 100, 2).ToString("0.00") + "%", infoBoxTextFormat, new SharpDX.RectangleF(rect.X, rect.Y, rect.Width / 2, infoBoxFontSize), textDxBrush);
            }

            textDxBrush.Dispose();
            infoBoxTextFormat.Dispose();
            infoBoxTextFormat2.Dispose();
            infoBoxTextFormatBold.Dispose();
            infoBoxFontFactory.Dispose();
        }

        /// <summary>
        /// Writes Impact Mode: On or Off in bold at the panel's left, 4 pixels below yAdjustment,
        /// in a text rectangle one font size tall.
        /// </summary>
        private void drawImpactModeText(bool impactMode, System.Windows.Media.Brush textBrush, float height, int infoBoxFontSize, int yAdjustment, int widthAdjustment, ChartControl chartControl, ChartScale chartScale)
        {

            SharpDX.RectangleF rect = new SharpDX.RectangleF();

            rect.X = ChartPanel.X + 5;
            rect.Y = ChartPanel.Y + yAdjustment;
            rect.Width = widthAdjustment + (infoBoxFontSize * 10);
            rect.Height = height;

            // Draw the text
            SharpDX.Direct2D1.Brush textDxBrush = textBrush.ToDxBrush(RenderTarget);

            SharpDX.DirectWrite.Factory infoBoxFontFactory = new SharpDX.DirectWrite.Factory();
            TextFormat infoBoxTextFormat = new TextFormat(infoBoxFontFactory, "courier new", infoBoxFontSize);
            TextFormat infoBoxTextFormatBold = new TextFormat(infoBoxFontFactory, "courier new", SharpDX.DirectWrite.FontWeight.Bold, SharpDX.DirectWrite.FontStyle.Normal, infoBoxFontSize);

            infoBoxTextFormat.TextAlignment = SharpDX.DirectWrite.TextAlignment.Center;
            infoBoxTextFormatBold.TextAlignment = SharpDX.DirectWrite.TextAlignment.Leading;

            string modeDisplay = impactMode ? "On" : "Off";

            //Header Row
            RenderTarget.DrawText("Impact Mode: " + modeDisplay, infoBoxTextFormatBold, new SharpDX.RectangleF(rect.X, rect.Y += 4, rect.Width, infoBoxFontSize), textDxBrush);
            textDxBrush.Dispose();
            infoBoxTextFormat.Dispose();
            infoBoxTextFormatBold.Dispose();
            infoBoxFontFactory.Dispose();
        }

        /// <summary>
        /// Draws a horizontal histogram at bar x: one rectangle per price, its width the bar
        /// spacing scaled by that price's volume over pocVol, so the price whose volume equals
        /// pocVol spans the full spacing and is filled with profilePocBrush. Example: pocVol 200
        /// and volume 50 give factor 0.25, a quarter-width bar with fill opacity 0.2.
        /// </summary>
        private void drawProfilePrices(Dictionary<double, double> prices, double high, double low, double pocVal, double pocVol, System.Windows.Media.Brush profileBrush, System.Windows.Media.Brush borderBrush,
            System.Windows.Media.Brush profilePocBrush, int borderWidth, float opacity, int x, ChartControl chartControl, ChartScale chartScale)
        {
            var borderDxBrush = borderBrush.ToDxBrush(RenderTarget);
            var profileDxBrush = profileBrush.ToDxBrush(RenderTarget);

            float barPaintWidth = chartControl.GetBarPaintWidth(chartControl.BarsArray[0]);
            // The widest bar equals the spacing between bars, taken from the chart properties.
            float barDistance = ChartControl.Properties.BarDistance;

            SharpDX.RectangleF rect = new SharpDX.RectangleF();
            rect.X = x - barPaintWidth * 0.5f;

            var totalVol = (float)(pocVol);

            if (totalVol == 0)
            {
                // Avoid dividing by 0
                Print("PocVol is 0");
                return;
            }

            var priceHistogram = new Dictionary<double, double>(prices);

            // Row height is the pixel span between high and low divided evenly among the prices.
            float priceDif = ((chartScale.GetYByValue(high) - chartScale.GetYByValue(low)) / priceHistogram.Count);

            //for each index, we determine the x position i.e. the length, y position and scales the line according to the scaling factor we use for the volume longest line
            //in the app window
            foreach (var price in priceHistogram)
            {
                rect.Y = chartScale.GetYByValue(price.Key);
                float vol = (float)price.Value;
                var scalingFactor = vol / totalVol;
                rect.Width = (barDistance * scalingFactor);

                //The length of the poc needs to exactly match the distance between its y distance from the top and bottom ends, without allowing any free space
                rect.Height = priceDif;

                if (totalVol == vol)
                {
                    // If it's the POC
                    SharpDX.Direct2D1.Brush lineDxBrushPoc = profilePocBrush.ToDxBrush(RenderTarget);
                    RenderTarget.FillRectangle(rect, lineDxBrushPoc);
                    lineDxBrushPoc.Dispose();
                }
                else
                {
                    profileDxBrush.Opacity = Math.Max(0.01f, 0.8f * scalingFactor);
                    RenderTarget.FillRectangle(rect, profileDxBrush);
                }

                // Border opacity has a floor of 0.1 and fill opacity a floor of 0.01, so
                // low-volume rows stay faintly visible.
                borderDxBrush.Opacity = Math.Max(0.1f, 0.8f * scalingFactor);
                RenderTarget.DrawRectangle(rect, borderDxBrush, borderWidth);
            }
            profileDxBrush.Dispose();
            borderDxBrush.Dispose();
        }
        #endregion

        /// <summary>
        /// Creates or overwrites the file at path and writes the content encoded as UTF-8.
        /// </summary>
        private void Put(string path, string content)
        {
            using (FileStream fileStream = File.Create(path))
            {
                byte[] contentBytes = new System.Text.UTF8Encoding(true).GetBytes(content);
                fileStream.Write(contentBytes, 0, contentBytes.Length);
            }
        }

        #region Timer
        /// <summary>
        /// Created on the chart dispatcher in DataLoaded and disabled in Terminated.
        /// </summary>
        DispatcherTimer Timer;

        /// <summary>
        /// Each timer tick repeats the licence check started in Configure.
        /// </summary>
        private void TimerEventProcessor(Object myObject, EventArgs myEventArgs)
        {
            sjUtilities.LicenseCheckAsync(Name);
        }

        #endregion

        #region Complementary Classes

        /// <summary>
        /// Per-basket state for one ticker: market cap and direction from Configure, weight and
        /// plotting multiplier, first and latest prices, and optional split data. The same ticker
        /// in two baskets, or in a basket and the index, has a separate instance in each.
        /// </summary>
        private class Symbol
        {
            public Symbol(string ticker, double marketCap, double direction, double ignoreTicksThresh)
            {
                Ticker = ticker;
                MarketCap = marketCap;
                StartValue = 0;
                isFirstTick = true;
                Direction = direction;
                // Multiplier starts at 100 and is replaced by the weighting pass in Configure.
                Multiplier = 100;
                IgnoreTicksThresh = ignoreTicksThresh;
            }

            private bool isFirstTick { get; set; }
            public string Ticker { get; set; }
            public double Last { get; set; }
            public double Weight { get; set; }
            public double Multiplier { get; set; }
            public double Direction { get; set; }
            public double MarketCap { get; set; }
            public double StartValue { get; set; }
            public double IgnoreTicksThresh { get; set; }
            public double SplitMultiplier { get; set; }
            public DateTime SplitDate { get; set; }
            public bool HasSplit { get; set; }

            /// <summary>
            /// The first non-zero price, already split-adjusted by the caller, becomes StartValue,
            /// the baseline for every later percentage change. Nothing in this class resets it, so
            /// changes are measured from the first price this Symbol receives; a price of 0 leaves
            /// the baseline unset until a non-zero one arrives.
            /// </summary>
            public void SetLast(double price)
            {
                if (StartValue == 0)
                {
                    StartValue = price;
                    isFirstTick = false;
                }

                Last = price;
            }

            /// <summary>
            /// Returns false when the move from prev to last, as a percentage of Last, exceeds
            /// IgnoreTicksThresh. Example: prev 100, last 102 and Last 102 give about 1.96%, which
            /// is above a threshold of 1.
            /// </summary>
            private bool InsideThreshold(double prev, double last)
            {
                double dif = Math.Abs(last - prev);
                double pcntDif = (dif / Last) * 100;

                if (pcntDif > IgnoreTicksThresh)
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Open, high, low and close of one basket for one primary bar, built from the stream of
        /// basket values.
        /// </summary>
        private class SjBars
        {
            public SjBars()
            {
                IsFirstTick = true;
                NumberOfUpdates = 0;
            }

            public double Open { get; set; }
            public double High { get; set; }
            public double Low { get; set; }
            public double Close { get; set; }
            /// <summary>
            /// Counts every value applied to the bar, the first one included.
            /// </summary>
            public double NumberOfUpdates { get; set; }
            public bool IsFirstTick { get; set; }

            /// <summary>
            /// The first value sets all four fields; later values push High and Low outward and
            /// overwrite Close. Example: 0.5, 0.8, 0.2 and 0.4 give open 0.5, high 0.8, low 0.2 and
            /// close 0.4.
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
                    NumberOfUpdates += 1;
                    return;
                }

                High = price > High ? price : High;
                Low = price < Low ? price : Low;
                Close = price;
                NumberOfUpdates += 1;
            }
        }

        /// <summary>
        /// Date and multiplier from one line of sj-splits.txt.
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
        /// One user-defined basket: display settings bound to the property grid, the Symbols and
        /// weights built in Configure, per-timestamp price snapshots in SymbolsLastsDict and the
        /// per-bar results in SjBarsDict.
        /// </summary>
        private class Basket
        {
            public Dictionary<int, SjBars> SjBarsDict = new Dictionary<int, SjBars>();
            public Dictionary<string, Symbol> Symbols = new Dictionary<string, Symbol>();
            public Dictionary<string, double> WeightsDict = new Dictionary<string, double>();
            /// <summary>
            /// Timestamp to ticker to latest split-adjusted price; a basket value is produced only
            /// when one snapshot holds every symbol.
            /// </summary>
            public Dictionary<DateTime, Dictionary<string, double>> SymbolsLastsDict = new Dictionary<DateTime, Dictionary<string, double>>();

            /// <summary>
            /// BorderBrush, BorderWidth, DrawLabel and DrawInfoBox always start as black, 1, true
            /// and true; the remaining settings come from the arguments.
            /// </summary>
            public Basket(string name, int key, string tickerList, bool show, System.Windows.Media.Brush upCandleBrush, System.Windows.Media.Brush downCandleBrush, System.Windows.Media.Brush labelTextBrush, float opacity, int lineWidth)
            {
                Key = key;
                Show = show;
                UpCandleBrush = upCandleBrush;
                DownCandleBrush = downCandleBrush;
                BorderBrush = System.Windows.Media.Brushes.Black;
                BorderWidth = 1;
                Opacity = opacity;
                DrawLabel = true;
                LabelTextBrush = labelTextBrush;
                TickerList = tickerList;
                DrawInfoBox = true;
                Name = name;
                RelSizeSpx = 0;
                RelSizeNdx = 0;
                // RelSizeIndex 1 leaves the lead over the index unscaled and suppresses the
                // REL.IDX row; only impact mode with an index changes it.
                RelSizeIndex = 1;
                AdditionalInfoBoxRows = 0;
                RealTimeInitialized = false;
                count = 1;
                LineWidth = lineWidth;

            }

            public string TickerList { get; set; }
            public string Name { get; set; }
            public int Key { get; set; }
            public int LineWidth { get; set; }
            public bool Show { get; set; }
            public bool DrawInfoBox { get; set; }
            public System.Windows.Media.Brush UpCandleBrush { get; set; }
            public System.Windows.Media.Brush DownCandleBrush { get; set; }
            public System.Windows.Media.Brush BorderBrush { get; set; }
            public float Opacity { get; set; }
            public int BorderWidth { get; set; }
            public bool DrawLabel { get; set; }
            public System.Windows.Media.Brush LabelTextBrush { get; set; }
            public double TotalCap { get; set; }
            public double RelSizeSpx { get; set; }
            public double RelSizeNdx { get; set; }
            public double RelSizeIndex { get; set; }
            public int AdditionalInfoBoxRows { get; set; }
            public int count { get; set; }
            public DateTime TimeAtRealTimeTransition { get; set; }
            public bool RealTimeInitialized { get; set; }

            /// <summary>
            /// Applies a tick of one member. The price is split-adjusted, stored as the symbol's
            /// latest price and written into the snapshot for its timestamp; once that snapshot
            /// holds every member, the weighted sum of percentage changes, minus the index value
            /// when an index is active, is fed to the SjBars of barNo.
            /// </summary>
            public void ProcessTick(string ticker, double price, DateTime time, int barNo, double tickThresh, double indexLast, bool indexActive, string state)
            {
                // Ticks stamped after the split date are multiplied back to the pre-split scale,
                // so the baseline stays comparable. Example: multiplier 4 and baseline 400 make a
                // post-split tick of 101 count as 404, a 1% gain.
                if (Symbols[ticker].HasSplit && (time > Symbols[ticker].SplitDate))
                {
                    price = price * Symbols[ticker].SplitMultiplier;
                }

                Symbols[ticker].SetLast(price);

                // The bar entry is created even if no value follows; it then keeps all zeros,
                // which OnCalculateMinMax skips.
                if (!SjBarsDict.ContainsKey(barNo))
                {
                    SjBarsDict.Add(barNo, new SjBars());
                }

                // In historical data each distinct timestamp gets its own snapshot, so a snapshot
                // completes only when every member ticks at exactly the same time. At the first
                // real-time tick its time is frozen into TimeAtRealTimeTransition, and from then
                // on every tick writes into that one snapshot, which therefore holds each member's
                // most recent price. Example: members A and B ticking at 09:30:00 and 09:30:01
                // leave two incomplete historical snapshots and no bar value.
                if (!RealTimeInitialized)
                {
                    if (!SymbolsLastsDict.ContainsKey(time))
                    {
                        SymbolsLastsDict.Add(time, new Dictionary<string, double>());
                    }

                    if (state == "Realtime")
                    {
                        TimeAtRealTimeTransition = time;
                        RealTimeInitialized = true;
                    }
                }

                time = RealTimeInitialized ? TimeAtRealTimeTransition : time;

                // The indexer adds the ticker or overwrites its earlier price in this snapshot.
                SymbolsLastsDict[time][ticker] = price;
                // Complete when the snapshot has as many tickers as the basket has symbols; the
                // prices summed come from this snapshot, not from Symbol.Last.
                if (SymbolsLastsDict[time].Count == Symbols.Count)
                {
                    // Sum of each member's fractional change times its multiplier. Example:
                    // multipliers 60 and 40 with changes of +1% and -2% give 0.6 - 0.8 = -0.2.
                    double r = 0;

                    foreach (var item in Symbols)
                    {
                        r += (SymbolsLastsDict[time][item.Key] - item.Value.StartValue) / item.Value.StartValue * item.Value.Multiplier;
                    }

                    // Comparison index is active - We need to use indexLast to get the last value for the indexCap comparison
                    if (indexActive)
                    {
                        // There are no additional symbols (like in the basket for a few ms during equity opens)
                        if (indexLast != double.MinValue)
                        {
                            // Plots the basket's lead over the index, scaled by RelSizeIndex.
                            // Example: basket 1.2 and index 0.5 with a ratio of 1 give 0.7.
                            SjBarsDict[barNo].ProcessTick((r - indexLast) * RelSizeIndex);
                        }
                    }
                    // Index is not active, no need to subtract the index baskets price
                    else
                    {
                        SjBarsDict[barNo].ProcessTick(r);
                    }
                }
            }

            /// <summary>
            /// Recomputes the basket after an index tick without storing any price. It maps time to
            /// the frozen real-time timestamp as ProcessTick does, returns when no snapshot exists,
            /// and adds a value only when the snapshot is complete and the index has one; it is
            /// called only for index ticks, so the subtraction is unconditional.
            /// </summary>
            public void ForceProcessTick(DateTime time, int barNo, double indexLast)
            {
                if (!SjBarsDict.ContainsKey(barNo))
                {
                    SjBarsDict.Add(barNo, new SjBars());
                }

                time = RealTimeInitialized ? TimeAtRealTimeTransition : time;
                if (!SymbolsLastsDict.ContainsKey(time))
                {
                    // If the key isn't here yet, we don't have all of the symbol lasts yet
                    return;
                }
                if (SymbolsLastsDict[time].Count == Symbols.Count)
                {
                    double r = 0;

                    foreach (var item in Symbols)
                    {
                        r += (SymbolsLastsDict[time][item.Key] - item.Value.StartValue) / item.Value.StartValue * item.Value.Multiplier;
                    }

                    // There are no additional symbols (like in the basket for a few ms during equity opens)
                    if (indexLast != double.MinValue)
                    {
                        SjBarsDict[barNo].ProcessTick((r - indexLast) * RelSizeIndex);
                    }
                }
            }
        }

        /// <summary>
        /// The comparison index: members and weights set in Configure, per-timestamp snapshots, and
        /// LastsDict holding its value for each timestamp at which all members had a price. It does
        /// not freeze a real-time timestamp, so every snapshot is keyed by the tick's own time;
        /// with a single member, as in the default, every tick completes its snapshot.
        /// </summary>
        private class Index
        {
            public Dictionary<string, Symbol> Symbols = new Dictionary<string, Symbol>();
            public Dictionary<int, SjBars> SjBarsDict = new Dictionary<int, SjBars>();
            public Dictionary<string, double> WeightsDict = new Dictionary<string, double>();
            public Dictionary<DateTime, Dictionary<string, double>> SymbolsLastsDict = new Dictionary<DateTime, Dictionary<string, double>>();
            public Dictionary<DateTime, double> LastsDict = new Dictionary<DateTime, double>();

            /// <summary>
            /// Active false builds the placeholder used when no comparison tickers are set;
            /// TotalCap starts at 0 and is summed in Configure.
            /// </summary>
            public Index(string tickerList, string name, bool active, bool indexInfoBox)
            {
                TickerList = tickerList;
                DrawInfoBox = indexInfoBox;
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

            // This is exported to the baskets to be subtracted from their value
            public double GetLast(DateTime time)
            {
                double last = double.MinValue;
                if (LastsDict.ContainsKey(time))
                {
                    last = LastsDict[time];
                }
                return last;
            }

            public void ProcessTick(string ticker, double price, DateTime time, int barNo, double tickThresh)
            {
                if (Symbols[ticker].HasSplit && (time > Symbols[ticker].SplitDate))
                {
                    price = price * Symbols[ticker].SplitMultiplier;
                }

                Symbols[ticker].SetLast(price);

                // Adds or overwrites this ticker's price in the snapshot for its timestamp,
                // creating the snapshot first when needed.
                if (SymbolsLastsDict.ContainsKey(time))
                {
                    if (SymbolsLastsDict[time].ContainsKey(ticker))
                    {
                        SymbolsLastsDict[time][ticker] = price;
                    }
                    else
                    {
                        SymbolsLastsDict[time].Add(ticker, price);
                    }
                }
                else
                {
                    Dictionary<string, double> newDict = new Dictionary<string, double>();
                    newDict.Add(ticker, price);
                    SymbolsLastsDict.Add(time, newDict);
                }

                // With every member present, the index value is computed as a basket's is:
                // multipliers 75 and 25 with changes of +2% and 0% give 1.5.
                if (SymbolsLastsDict[time].Count == Symbols.Count)
                {
                    double r = 0;
                    foreach (var item in Symbols)
                    {
                        r += (SymbolsLastsDict[time][item.Key] - item.Value.StartValue) / item.Value.StartValue * item.Value.Multiplier;
                    }

                    // A later complete tick at the same timestamp overwrites the stored value, so
                    // GetLast returns the newest value for that time.
                    LastsDict[time] = r;
                  
                }
            }
        }

        #endregion
    }
}
