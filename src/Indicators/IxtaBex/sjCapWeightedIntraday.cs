/*
 * Draws up to five user-defined symbol baskets as candles in a separate panel, and each basket is
 * computed by its own sjCapIndexIntradayLibrary instance. In Configure, each shown basket's list
 * is rewritten by an optional mapping file, split into at most two spread legs and expanded for
 * '$' index shortcuts. Each bare symbol then gets one added data series and an entry in
 * ProcessDict, the symbol-to-basket lookup. OnMarketData passes each in-session trade of an added
 * series only to the baskets that ProcessDict lists for it, while OnBarUpdate runs the license and
 * input checks and stores the latest close of the baskets that hold the updated instrument.
 * activeBar is the shared gate: it stays -1 while errors exist, which stops tick routing, and
 * OnCalculateMinMax and OnRender read the indexes' open, high, low and close series only once it
 * reaches 5, drawing candles, right-edge labels and stacked info boxes.
 */
#region Using declarations
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Data;
using System.IO;
using System.Dynamic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Xml.Serialization;
using NinjaTrader.Cbi;
using NinjaTrader.Gui;
using NinjaTrader.Core.FloatingPoint;
using NinjaTrader.Gui.Chart;
using NinjaTrader.Gui.Chart.Panels;
using NinjaTrader.Gui.Chart.Panels.Tabs;
using NinjaTrader.Gui.NinjaScript;
using NinjaTrader.Gui.Tools;
using NinjaTrader.Data;
using NinjaTrader.NinjaScript;
using NinjaTrader.NinjaScript.DrawingTools;
using NinjaTrader.NinjaScript.Indicators.IxtaBex.CoreIndicators;
using NinjaTrader.NinjaScript.AddOns;
using System.Runtime.InteropServices;


#endregion

namespace NinjaTrader.NinjaScript.Indicators.IxtaBex
{
    /// <summary>
    /// The CategoryOrder numbers, not the order of these attributes, decide how the property groups
    /// are listed, so the Basket Three group still comes after Basket Two.
    /// </summary>
    [CategoryOrder("Basket One", 1)]
    [CategoryOrder("Basket Three", 3)]
    [CategoryOrder("Basket Two", 2)]
    [CategoryOrder("Basket Four", 4)]
    [CategoryOrder("Basket Five", 5)]
    public class sjCapWeightedIntraday : Indicator
    {
        
        /// <summary>
        /// Messages gathered here are drawn in the middle of the chart by OnBarUpdate. While any
        /// exist, activeBar never advances, so ticks are not routed and nothing is rendered.
        /// Entries come from the Configure and DataLoaded checks, from ProcessCoreIndexes and from
        /// each basket's index.
        /// </summary>
        private List<string> AppErrors = new List<string>(); //Added proof against Invalid Symbol
        /// <summary>
        /// Keys of baskets with Show set, rebuilt in each Configure pass in the order BasketsDict
        /// enumerates them. The error collection, the min/max pass and the candle drawing all
        /// iterate over it.
        /// </summary>
        private List<int> VisibleBaskets = new List<int>();
        /// <summary>
        /// Keys of shown baskets that draw a last-value label at the right edge of the panel.
        /// </summary>
        private List<int> LabelBaskets = new List<int>();
        /// <summary>
        /// Keys of shown baskets that draw an info box, kept in ascending order so the boxes stack
        /// from top to bottom in key order.
        /// </summary>
        private List<int> InfoBoxBaskets = new List<int>();
        /// <summary>
        /// Holds the five baskets under keys 1 to 5. The property accessors index these keys
        /// directly, so the entries are created in SetDefaults before any property is read or set.
        /// </summary>
        ConcurrentDictionary<int, Basket> BasketsDict = new ConcurrentDictionary<int, Basket>();
        /// <summary>
        /// Maps a bare symbol (without a leading '-') to the keys of every basket that contains it,
        /// with no key repeated for a symbol. OnMarketData and OnBarUpdate use it so that a tick or
        /// update only reaches the baskets holding that symbol.
        /// </summary>
        ConcurrentDictionary<string, List<int>> ProcessDict = new ConcurrentDictionary<string, List<int>>(); //Facilitates very fast indicator recalculation in MarketData()
        /// <summary>
        /// Created in DataLoaded from the primary bars. OnMarketData uses it to drop any tick whose
        /// time falls outside the session.
        /// </summary>
        private SessionIterator sessionIterator;
        /// <summary>
        /// Index of the last primary bar that passed the license and input checks. A value of -1
        /// means no bar has passed, which blocks OnMarketData. OnCalculateMinMax and OnRender wait
        /// until the value is at least 5.
        /// </summary>
        private int activeBar = -1;
        private bool isFirstTick = true;
        /// <summary>
        /// Chart axis brush captured in DataLoaded and used for the Impact Mode text. It stays null
        /// when there is no chart control.
        /// </summary>
        private System.Windows.Media.Brush axisColor;
        

        /// <summary>
        /// Sets the indicator up in three stages. SetDefaults creates the five default baskets.
        /// Configure parses the symbol lists and adds one data series per distinct symbol.
        /// DataLoaded checks Tick Replay and decides for each basket whether relative-size rows or
        /// Impact Mode apply.
        /// </summary>
        protected override void OnStateChange()
        {
            if (State == State.SetDefaults)
            {
                Description									= @"Enter the description for your new custom Indicator here.";
                Name										= "sjCapWeightedIntraday";
                // OnEachTick makes OnBarUpdate run on every tick, so each basket's last close, and
                // with it the label, follows the latest value.
                Calculate									= Calculate.OnEachTick;
                IsOverlay									= false;
                DisplayInDataBox							= true;
                DrawOnPricePanel							= false;
                DrawHorizontalGridLines						= true;
                DrawVerticalGridLines						= true;
                PaintPriceMarkers							= true;
                ScaleJustification							= NinjaTrader.Gui.Chart.ScaleJustification.Right;
                // Kept false so that ticks are still processed while the chart is not visible.
                IsSuspendedWhileInactive					= false;
                LabelTextAdjustment = 0;
                LabelWidthAdjustment = 0;
                InfoBoxWidthAdjustment = 75;
                InfoBoxFontSize = 15;
                IgnoreTicksThresh = 2;
                ImpactMode = false;
                // Each default basket takes a name, its key, a symbol list, two amounts of 1000,
                // shown, up and down candle brushes, a label text brush and opacity 100. TryAdd
                // leaves an existing key unchanged.
                BasketsDict.TryAdd(1, new Basket("Technology Leaders", 1, "MSFT,AAPL", 1000, 1000, true, Brushes.Green, Brushes.Red, Brushes.White, 100));
                BasketsDict.TryAdd(2, new Basket("Advertising ", 2, "GOOG,GOOGL,FB,TWTR", 1000, 1000, true, Brushes.Yellow, Brushes.Gray, Brushes.Black, 100));
                BasketsDict.TryAdd(3, new Basket("Safety Plays", 3, "XLU,XLP", 1000, 1000, true, Brushes.Blue, Brushes.Black, Brushes.White, 100));
                BasketsDict.TryAdd(4, new Basket("Banks/Energy", 4, "XLE,XLF", 1000, 1000, true, Brushes.DarkGray, Brushes.Black, Brushes.White, 100));
                BasketsDict.TryAdd(5, new Basket("Online Retailers", 5, "AMZN,WMT,EBAY", 1000, 1000, true, Brushes.Orange, Brushes.Brown, Brushes.White, 100));
            }
            else if (State == State.Configure)
            {
                // The Output window is cleared so that the expanded lists printed below belong to
                // this pass only.
                ClearOutputWindow();
                AppErrors.Clear();
                VisibleBaskets.Clear(); //Clear because when properties change, this state change occurs
                LabelBaskets.Clear(); //Clear because when properties change, this state change occurs
                InfoBoxBaskets.Clear(); //Clear because when properties change, this state change occurs
                // Error texts drawn by an earlier pass are removed. OnBarUpdate draws them again
                // only if the checks fail again.
                RemoveDrawObject("app-errors");
                RemoveDrawObject("license-errors");
                // Symbols already given a data series in this pass, across all baskets. A symbol
                // shared by several baskets, or present both long and short, is added only once.
                List<string> tryAddsOccurred = new List<string>();
                // Maps a symbol as typed to the symbol used in its place, read from the optional
                // text file in the user data folder.
                Dictionary<string, string> symbolMappersDict = new Dictionary<string, string>();
                bool mapperFileReadComplete = false;            
                DateTime startDateTime = DateTime.UtcNow;
                // Reading is retried for up to 400 ms while the file throws an IOException. The
                // loop ends at once if the file is missing, or after one full read. If every
                // attempt fails, the lists are used without mappings, because ReadAllLines throws
                // before any line is added.
                while (DateTime.UtcNow - startDateTime < TimeSpan.FromMilliseconds(400))
                {
                    if (!File.Exists(NinjaTrader.Core.Globals.UserDataDir + "sj-symbols.txt") || mapperFileReadComplete)
                        break;
                    try
                    {
                        // Lines are read as UTF-8, and each key and value are used exactly as
                        // written, with no trimming. A space next to '=' therefore becomes part of
                        // the symbol.
                        foreach (string line in File.ReadAllLines(NinjaTrader.Core.Globals.UserDataDir + "sj-symbols.txt", System.Text.Encoding.UTF8))
                        {
                            // Each line is taken as "from=to". A line without '=', such as a
                            // blank one, is skipped, and a repeated key keeps its first mapping.
                            string[] keyValue = line.Split('=');
                            if (keyValue.Length > 1 && !symbolMappersDict.ContainsKey(keyValue[0]))
                                symbolMappersDict.Add(keyValue[0], keyValue[1]);
                        }
                        // Set only after the whole file has been read, which stops the retry loop.
                        mapperFileReadComplete = true;
                    }
                    catch (IOException e)
                    {
                        Log("IxtaBex Error: " + e, LogLevel.Warning);
                        // Waits before the next attempt so that the retries are spread over the
                        // 400 ms window.
                        Thread.Sleep(100);
                    }
                }
                foreach (KeyValuePair<int, Basket> basket in BasketsDict)
                {
                    // Hidden baskets get no data series, no lookup entries and no index, and they
                    // are never drawn.
                    if (basket.Value.Show)
                    {
                        // Worked example with a mapping ABC=XYZ: the list ABC,ABCD,-ABC,X.ABC
                        // becomes XYZ,ABCD,-XYZ,X.ABC. A '-' may stand before a replaced symbol,
                        // but a letter, digit, underscore or '.' next to it blocks the match.
                        string tickerList = basket.Value.TickerList;
                        //Replace stock symbol with mapping symbol if there is corresponding mapping symbol
                        foreach (KeyValuePair<string, string> mapping in symbolMappersDict)
                        {
                            // A key is replaced only where it stands as a whole symbol, not inside
                            // a longer one, in dictionary order, so an earlier mapping's output
                            // can be rewritten by a later key.
                            tickerList = Regex.Replace(tickerList, @"(?<![\w.])" + Regex.Escape(mapping.Key) + @"(?![\w.])", match => mapping.Value);
                        }

                        List<string> preProcessedTickers = new List<string>(PreProcessTickers(tickerList).Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries)); //Find how many spreads are in the list. Users provide spreads in this format AAPL|PSQ. Tickers separated by a | means a spread.

                        // Only one leg, or two legs forming a spread, is accepted: A,B|C gives two
                        // legs, while A|B|C gives three and adds an error. That error blocks the
                        // chart in OnBarUpdate, but the basket is still processed and LegCount
                        // keeps the larger count.
                        if (preProcessedTickers.Count > 1 && preProcessedTickers.Count != 2) //If there are no | (separators) then preProcessTickers.Count will return one and this logic below will not fire
                        {
                            AppErrors.Add("IxtaBex Error: Your symbol list can only contain one spread. There is more than one separator | in your symbol list. Please fix.");
                        }
                        // Every shown basket is added here, even one whose list produced an error.
                        VisibleBaskets.Add(basket.Key);
                        if (basket.Value.DrawInfoBox)
                        {
                            InfoBoxBaskets.Add(basket.Key);

                            InfoBoxBaskets = InfoBoxBaskets.OrderBy(i => i).ToList(); //Ascending order based on the Basket's key
                        }
                        if (basket.Value.DrawLabel)
                            LabelBaskets.Add(basket.Key);
                        // LegCount decides below whether a '|' is written after the first leg.
                        basket.Value.LegCount = preProcessedTickers.Count; //Let's do a leg count per for later use
                        // The 1-based number of the leg being processed in the loop below.
                        int counter = 1;
                        foreach (string element in preProcessedTickers)
                        {
                          
                                // A leg is split on commas. PreProcessTickers has already turned
                                // commas inside parentheses into '^', so such a group stays a
                                // single entry.
                                string[] elements = element.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                List<string> IndividualBasketSymbols = new List<string>(elements.Select(ticker => ticker.Trim().ToUpper()).ToArray()); //Ticker symbols: trim and upper them
                                List<string> ExpandedTickerList = ProcessCoreIndexes(IndividualBasketSymbols); //Convert core indexes into its array of tickers plus checked for errors
                                foreach (string s in ExpandedTickerList)
                                {
                                    // The expanded list is built as text: each symbol, keeping any
                                    // '-', gets a trailing comma that is trimmed once the leg is
                                    // done. For legs A,B and C the text goes A,B, then A,B, then
                                    // A,B| and finally A,B|C.
                                    BasketsDict[basket.Key].ExpandedTickerList += s + ",";
                                    char prefix = s[0];
                                    // Only leading '-' signs are stripped. The result is the bare
                                    // symbol used for the market cap lookup, the data series and
                                    // ProcessDict, while the signed form stays in the expanded
                                    // list.
                                    string symbol = s.TrimStart(new char[] { '-' });

                                    if (symbol != "SPY" && symbol != "QQQ") // The Rel.SPX and Rel.NDX InfoBox line requires GuestIndy.AbsMarketCap / sjFund.GetData(ind, "marketCap"), these two Indexes only require the market cap. Also a check here to prevent double counting due to the fact that these two ETFs are included by default in every basket
                                        BasketsDict[basket.Key].MarketCapAbsForRelSizeOnly += sjUtilities.sjFund.GetData(symbol, "marketCap"); //ALWAYS the absolute value of market cap sits here no matter what direction the symbol is in the basket                    
                                        
                                    if (!tryAddsOccurred.Contains(symbol)) //DataSeries start symbols cannot start with -
                                    {
                                        // AddDataSeries is only valid in Configure. Each added
                                        // series takes the next BarsInProgress index, in the order
                                        // in which symbols are first met across baskets.
                                        AddDataSeries(symbol);
                                        tryAddsOccurred.Add(symbol);
                                    }
                                    // Example: a symbol that appears in baskets 1 and 3 holds [1,
                                    // 3]. A second occurrence in basket 1, even with the other
                                    // sign, does not add 1 again.
                                    if (ProcessDict.ContainsKey(symbol))
                                    {
                                        if (!ProcessDict[symbol].Contains(basket.Key))
                                        {
                                            ProcessDict[symbol].Add(basket.Key);
                                        }
                                    }
                                    else
                                    {
                                        List<int> key = new List<int>();
                                        key.Add(basket.Key);
                                        ProcessDict.TryAdd(symbol, key);
                                    }
                                }
                                BasketsDict[basket.Key].ExpandedTickerList = BasketsDict[basket.Key].ExpandedTickerList.TrimEnd(new char[] { ',' });
                                if (basket.Value.LegCount == 2 && counter == 1) //Add the pipe separator at the end of the first spread so that it won't be added twice later in the indicator at OnRender
                                    BasketsDict[basket.Key].ExpandedTickerList += "|";
                                counter++;
                            
                             
                        }

                        // Prints the final expanded list of each shown basket to the Output
                        // window.
                        Print(basket.Value.ExpandedTickerList);

                        //In Configure state the "expanded" ticker list should have been set
                        BasketsDict[basket.Key].GuestIndy = sjCapIndexIntradayLibrary(basket.Value.ExpandedTickerList, basket.Value.StartingValue, basket.Value.Value, IgnoreTicksThresh, ImpactMode);
                    }
                }

                // The list only serves this Configure pass.
                tryAddsOccurred.Clear();
            }
            else if (State == State.DataLoaded)
            {
                // The session iterator is bound to the primary bars, which are loaded by now.
                // OnMarketData uses it to drop ticks outside the trading session.
                sessionIterator = new SessionIterator(Bars);
                if (ChartControl != null)
                    axisColor = ChartControl.Properties.AxisPen.Brush;
                // Only the primary series is checked. Without Tick Replay an error is added, and
                // because errors stop activeBar from advancing, the chart shows the message and no
                // candles.
                if (IsTickReplays[0] == false)
                {
                    AppErrors.Add("IxtaBex Error: Please Enable Tick Replay: Go to Tools > Options > Market Data and check the box labeled \"Show Tick Replay\". Then double click the main instrument in your chart and check the box labeled Tick Replay.");
                    Log("IxtaBex Error: Please enable Tick Replay", LogLevel.Error);
                }

                //Final check: The leverage charts only work with long positions. If there are shorts, warn the user  
                foreach (KeyValuePair<int, Basket> bas in BasketsDict)
                {
                    // Only shown baskets were given an index in Configure, so hidden ones are
                    // skipped here.
                    if (bas.Value.Show)
                    {
                        // Relative sizes are computed only for a single-leg basket with no shorts
                        // and no major index. Each size is the basket's absolute market cap as a
                        // percentage of one reference symbol's market cap: 50 against 1000 gives
                        // 5, shown as 5.00%. The two extra rows make room for these lines in the
                        // info box height.
                        if (!BasketsDict[bas.Key].GuestIndy.HasShorts && BasketsDict[bas.Key].GuestIndy.LegCount < 2 && !BasketsDict[bas.Key].GuestIndy.ContainsMajorIndex)
                        {
                            BasketsDict[bas.Key].RelSizeSpx = (BasketsDict[bas.Key].GuestIndy.AbsMarketCap / sjUtilities.sjFund.GetData("SPY", "marketCap")) * 100;
                            BasketsDict[bas.Key].RelSizeNdx = (BasketsDict[bas.Key].GuestIndy.AbsMarketCap / sjUtilities.sjFund.GetData("QQQ", "marketCap")) * 100;
                            BasketsDict[bas.Key].AdditionalInfoBoxRows = 2;
                        } else if (ImpactMode)
                        {
                            // Impact Mode is turned off for the whole indicator as soon as one
                            // shown basket fails the test. Because the flag is then false, this
                            // branch runs at most once and logs only once.
                            ImpactMode = false;
                            // The baskets' indexes were created with Impact Mode on, so they are
                            // turned off too.
                            foreach (Basket b in BasketsDict.Values)
                                if (b.Show)
                                    b.GuestIndy.ImpactMode = false;
                            Log("IxtaBex Error: ImpactMode does not work when there are shorts or a major index in a basket. ImpactMode has been turned off.", LogLevel.Error);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Feeds trades from the added symbol series into the baskets' indexes. A trade reaches
        /// only the baskets that ProcessDict lists for its instrument.
        /// </summary>
        protected override void OnMarketData(MarketDataEventArgs e)
        {
            if (!sessionIterator.IsInSession(e.Time, true, true))
                return;
            // Until a primary bar has passed the checks in OnBarUpdate, no tick reaches any
            // basket.
            if (activeBar < 0)
                return;
            // Every basket symbol has its own added series, so ticks of the primary series are
            // skipped.
            if (BarsInProgress == 0)
                return;
            // Bid and ask updates are ignored, so only trades move the baskets.
            if (e.MarketDataType == MarketDataType.Last)
            {
#region LOAD BALANCING  
                //ProcessDict[e.Instrument.FullName] finds all the indexes which contain the tick's symbol.
                //This way we don't need to process ticks on indexes irrelevant to the incoming tick.
                //Example:pairs trade F GE and index "DowJoNasTec"-symbol will have DowJoNasTec added into ProcessDict["GE"] and note that "GE" is also a component of "DowJoNasTec".
                //logically then, "DowJoNasTec" will have to be processed in MarketData(). However without the lookup dictionary, DowJoNasTec will have been processed unnecessarily on an F tick.
#endregion
                if (ProcessDict.TryGetValue(e.Instrument.FullName, out List<int> basketKeys))
                    foreach (int index in basketKeys)
                        if (BasketsDict.TryGetValue(index, out Basket basket))
                            basket.GuestIndy.ProcessTick(e.Price, e.Instrument.FullName, e.Time);
            }
            }

        /// <summary>
        /// Runs the gate and then copies the latest closes. On the first call for a new primary
        /// bar, it shows license errors or collected input errors and returns without advancing
        /// activeBar, so the checks run again on the next bar. Only a pass without errors sets
        /// activeBar. After that, every call lets each basket holding the updated instrument
        /// process the bar and stores its close.
        /// </summary>
        protected override void OnBarUpdate()
        {
            // Nothing is done until the primary series has a bar.
            if (CurrentBars[0] < 0)
                return;
            // The checks run once for each new primary bar, not on every tick.
            if (CurrentBars[0] > activeBar)
            {
                // License errors come first: they are drawn, and the input errors are not checked.
                if (sjUtilities.LicenseErrors.Count > 0)
                {
                    Draw.TextFixed(this, "license-errors", String.Join("\n", sjUtilities.LicenseErrors), TextPosition.Center, ChartControl.Properties.ChartText, ChartControl.Properties.LabelFont, Brushes.Blue, Brushes.Transparent, 0);
                    return;
                }
                // Errors reported by each visible basket's index are merged in without duplicates,
                // so repeated bars do not make the list grow.
                foreach (int basket in VisibleBaskets)
                {
                    //Input errors reported by the basket's index
                    if (BasketsDict[basket].GuestIndy.AppErrors.Count > 0)
                        foreach (string err in BasketsDict[basket].GuestIndy.AppErrors)
                            if (!AppErrors.Contains(err))
                                AppErrors.Add(err);
                }
                if (AppErrors.Count > 0)
                {
                    // The text is drawn in the chart text colour on a transparent background in
                    // the centre of the panel. Reusing the same tag replaces any earlier error
                    // text.
                    Draw.TextFixed(this, "app-errors", string.Join("\n", AppErrors), TextPosition.Center, ChartControl.Properties.ChartText, ChartControl.Properties.LabelFont, ChartControl.Properties.ChartText, Brushes.Transparent, 0);//Input error check
                    return;
                }
                // Reached only when every check has passed.
                activeBar = CurrentBars[0];
            }
            //Last value seen at OnBarUpdate run-time
            if (ProcessDict.TryGetValue(Instrument.FullName, out List<int> basketKeys))
                foreach (int index in basketKeys)
                    if (BasketsDict.TryGetValue(index, out Basket basket))
                    {   
                        basket.GuestIndy.CallOnBarUpdate();
                        // A basket without a value for this bar is skipped; the other baskets go on.
                        if (!basket.GuestIndy.SjOpens.IsValidDataPoint(0)) //Necessary when using the new loadbalancing process.
                            continue;
                        // SetLast ignores a close of zero, so Last keeps the previous value.
                        // OnRender draws that value as the label.
                        basket.SetLast(basket.GuestIndy.SjCloses[0]);
                    }
        }

        // Called on each render pass to calculate and save the Min/Max values that will be used in the OnRender() method below.
        public override void OnCalculateMinMax()
        {
            // The loop below only raises MaxValue or lowers MinValue from what the base call left,
            // so that every visible basket fits in one shared scale.
            base.OnCalculateMinMax();


            // Until activeBar reaches 5 the scale is left to the base call, in step with OnRender,
            // which draws nothing before then.
            if (activeBar < 5)
                return;
            foreach (int key in VisibleBaskets) //for each basket
            {
                double high = 0;
                double low = 0;
                // Only the bars currently on screen are scanned, by their absolute bar indexes.
                for (int idx = ChartBars.FromIndex; idx <= ChartBars.ToIndex; idx++)
                {
                    if (BasketsDict[key].GuestIndy.SjOpens.IsValidDataPointAt(idx))
                    {
                        high = BasketsDict[key].GuestIndy.SjHighs.GetValueAt(idx);
                        low = BasketsDict[key].GuestIndy.SjLows.GetValueAt(idx);
                        // A zero high or low is skipped so that it does not pull the scale to
                        // zero. Example: highs of 105 and 108 and lows of 100 and 0 give MaxValue
                        // 108 and MinValue 100, given a base range inside 100 to 108.
                        if (high != 0 && high > MaxValue)
                            MaxValue = high;
                        if (low != 0 && low < MinValue)
                            MinValue = low;
                    }
                }
            }
        }

        /// <summary>
        /// Draws in three layers. First come the candles for each visible basket and on-screen bar,
        /// then a last-value label for each labelled basket at the right edge. Last, at the top
        /// left, comes the Impact Mode line followed by the info boxes stacked downward.
        /// </summary>
        protected override void OnRender(ChartControl chartControl, ChartScale chartScale)
        {
            if (activeBar < 5)
                return;

            base.OnRender(chartControl, chartScale);
            int barWidth = chartControl.GetBarPaintWidth(chartControl.BarsArray[0]) - 1; //Note that cantdle width is == bar width - 1
            foreach (int key in VisibleBaskets)
                for (int idx = ChartBars.FromIndex; idx <= ChartBars.ToIndex; idx++)
                {
                    int x = chartControl.GetXByBarIndex(ChartBars, idx);
                    // A bar for which the basket's index has no open value is left blank.
                    if (BasketsDict[key].GuestIndy.SjOpens.IsValidDataPointAt(idx))
                    {
                        // Opacity is set from 0 to 100 in the settings and passed on as 0 to 1, so
                        // 50 becomes 0.5.
                        drawCandle(BasketsDict[key].GuestIndy.SjOpens.GetValueAt(idx),
                        BasketsDict[key].GuestIndy.SjHighs.GetValueAt(idx),
                        BasketsDict[key].GuestIndy.SjLows.GetValueAt(idx),
                        BasketsDict[key].GuestIndy.SjCloses.GetValueAt(idx),
                        BasketsDict[key].UpCandleBrush,
                        BasketsDict[key].DownCandleBrush,
                        BasketsDict[key].BorderBrush,
                        BasketsDict[key].BorderWidth,
                        (BasketsDict[key].Opacity / 100.0f),
                        barWidth, x, chartControl, chartScale);

                    }
                }

            //Last value seen at OnRender run-time
            foreach (int key in LabelBaskets)
            {
                // The most recent non-zero close stored by OnBarUpdate, or 0 before any has been
                // stored. The text keeps two decimals, so 123.456 shows as 123.46.
                double lastPrice = BasketsDict[key].Last;
                drawLabel(lastPrice, string.Format("{0:0.00}", lastPrice), LabelTextAdjustment, LabelWidthAdjustment, BasketsDict[key].LabelTextBrush, BasketsDict[key].UpCandleBrush, Brushes.Black, chartControl, chartScale);
            }

            // Running top offset, in pixels from the panel top, for the text blocks on the left.
            int counter = 20;
            // The heading line's share of each box height: the font size plus 8, so 23 at size 15.
            int headingOffset = InfoBoxFontSize + 8;


            // The Impact Mode line sits at offset 20 and takes the font size plus 12 pixels, so at
            // size 15 the first box starts at 47.
            drawImpactModeText(ImpactMode, axisColor, InfoBoxFontSize + 2, InfoBoxFontSize, counter, InfoBoxWidthAdjustment, chartControl, chartScale);
            counter += InfoBoxFontSize + 12;

            foreach (int key in InfoBoxBaskets)
            {
                // Box height is one row of font size plus 2 for each weight and each extra row,
                // plus 5, plus the heading. At size 15 with 3 weights and 2 extra rows this is 5 ×
                // 17 + 5 + 23 = 113, so the next box starts 116 pixels lower.
                int boxHeight = ((BasketsDict[key].GuestIndy.WeightsDict.Count + BasketsDict[key].AdditionalInfoBoxRows) * (InfoBoxFontSize + 2)) + 5 + headingOffset;
                drawInfoBox(BasketsDict[key].Name, BasketsDict[key].GuestIndy.WeightsDict, BasketsDict[key].UpCandleBrush, Brushes.Black, BasketsDict[key].LabelTextBrush, 1, 1, counter, InfoBoxWidthAdjustment, InfoBoxFontSize, boxHeight, BasketsDict[key].RelSizeSpx, BasketsDict[key].RelSizeNdx, chartControl, chartScale);
                counter += boxHeight + 3; //plus border
            }

        }

        /// <summary>
        /// Draws one candle centred on x. A body is filled with the up brush when the close is
        /// above the open and with the down brush otherwise, then outlined. An equal open and close
        /// is drawn as a single horizontal line. Wicks run from the body to the high and low only
        /// where these reach beyond the body. Every Direct2D brush made here is disposed within the
        /// call.
        /// </summary>
        private void drawCandle(double o, double h, double l, double c, Brush upCandleBrush, Brush downCandleBrush, Brush borderBrush, int borderWidth, float opacity, int barWidth, int x, ChartControl chartControl, ChartScale chartScale)
        {
            SharpDX.Vector2 startPoint = new SharpDX.Vector2();
            SharpDX.Vector2 endPoint = new SharpDX.Vector2();
            SharpDX.RectangleF candleRect = new SharpDX.RectangleF();
            SharpDX.Direct2D1.Brush borderDx = borderBrush.ToDxBrush(RenderTarget);
            borderDx.Opacity = opacity;

            // Exact equality decides the flat case, so a close that differs from the open by any
            // amount gets a body.
            if (o == c)
            {
                startPoint.X = x - barWidth * 0.5f;
                startPoint.Y = chartScale.GetYByValue(c);

                endPoint.X = x + barWidth * 0.5f;
                endPoint.Y = chartScale.GetYByValue(c);

                RenderTarget.DrawLine(startPoint, endPoint, borderDx, borderWidth);
            }
            else // candle
            {
                candleRect.X = x - barWidth * 0.5f;
                // The higher of open and close maps to the smaller y, so it is the top of the
                // rectangle. The height is the pixel distance between the two prices.
                candleRect.Y = chartScale.GetYByValue(Math.Max((float)c, (float)o));
                candleRect.Width = barWidth;
                candleRect.Height = Math.Abs(chartScale.GetYByValue((float)o) - chartScale.GetYByValue((float)c));
                if (c > o)
                {
                    SharpDX.Direct2D1.Brush upDx = upCandleBrush.ToDxBrush(RenderTarget);
                    upDx.Opacity = opacity;

                    RenderTarget.FillRectangle(candleRect, upDx);

                    upDx.Dispose();
                }
                else
                {
                    SharpDX.Direct2D1.Brush downDx = downCandleBrush.ToDxBrush(RenderTarget);
                    downDx.Opacity = opacity;

                    RenderTarget.FillRectangle(candleRect, downDx);

                    downDx.Dispose();
                }

                RenderTarget.DrawRectangle(candleRect, borderDx, borderWidth);
            }

            // The upper wick is drawn only when the high is above the body, from the high down to
            // the body top.
            if (h > Math.Max(o, c))
            {
                startPoint.X = x;
                startPoint.Y = chartScale.GetYByValue(h);
                endPoint.X = x;
                endPoint.Y = chartScale.GetYByValue(Math.Max(o, c));
                RenderTarget.DrawLine(startPoint, endPoint, borderDx, borderWidth);
            }

            // The lower wick is drawn only when the low is below the body, from the low up to the
            // body bottom.
            if (l < Math.Min(o, c))
            {
                startPoint.X = x;
                startPoint.Y = chartScale.GetYByValue(l);
                endPoint.X = x;
                endPoint.Y = chartScale.GetYByValue(Math.Min(o, c));
                RenderTarget.DrawLine(startPoint, endPoint, borderDx, borderWidth);
            }

            borderDx.Dispose();
        }
        /// <summary>
        /// Draws a price label at the right edge of the canvas as a pentagon pointing left and
        /// centred on the price's y, then writes the text inside it. Every call also sets the
        /// chart's right bar margin to 70, which keeps room for the label.
        /// </summary>
        private void drawLabel(double price, string labelText, int fontSizeAdjust, int labelWidthAdjust, Brush textBrush, Brush backBrush, Brush borderBrush, ChartControl chartControl, ChartScale chartScale)
        {
            ChartControlProperties props = chartControl.Properties;
            RenderTarget.AntialiasMode = SharpDX.Direct2D1.AntialiasMode.PerPrimitive;
            props.BarMarginRight = 70;
            // Example with a label font of size 12 and no adjustments: the height is 18 and the
            // width 50. For a price drawn at y 200, p1 is (R, 191), p2 is (R, 209), p3 is (R − 50,
            // 209), p4 is (R − 56, 200) and p5 is (R − 50, 191), where R is the canvas right.
            float height = props.LabelFont.Size + fontSizeAdjust + 6;
            float width = 50 + labelWidthAdjust;

            SharpDX.Vector2 p1 = new SharpDX.Vector2((int)chartControl.CanvasRight, chartScale.GetYByValue(price) - (height / 2));
            SharpDX.Vector2 p2 = new SharpDX.Vector2(p1.X, p1.Y + height);
            SharpDX.Vector2 p3 = new SharpDX.Vector2(chartControl.CanvasRight - width, p1.Y + height);
            SharpDX.Vector2 p4 = new SharpDX.Vector2(p3.X - 6, p1.Y + (height / 2));
            SharpDX.Vector2 p5 = new SharpDX.Vector2(p3.X, p1.Y);
            SharpDX.Direct2D1.Brush textDx = textBrush.ToDxBrush(RenderTarget);
            SharpDX.Direct2D1.Brush borderDx = borderBrush.ToDxBrush(RenderTarget);
            SharpDX.Direct2D1.Brush backDx = backBrush.ToDxBrush(RenderTarget);

            //Pentagon Geometry
            SharpDX.Direct2D1.PathGeometry pentagon = new SharpDX.Direct2D1.PathGeometry(NinjaTrader.Core.Globals.D2DFactory);
            // The figure runs p1, p2, p3, p4, p5 and closes back to p1. It is filled first, and
            // the outline is then drawn as five separate lines.
            SharpDX.Direct2D1.GeometrySink sink = pentagon.Open();
            sink.BeginFigure(p1, SharpDX.Direct2D1.FigureBegin.Filled);
            sink.AddLine(new SharpDX.Vector2(p2.X, p2.Y));
            sink.AddLine(new SharpDX.Vector2(p3.X, p2.Y));   //p3
            sink.AddLine(new SharpDX.Vector2(p4.X, p4.Y));   //p4
            sink.AddLine(new SharpDX.Vector2(p5.X, p5.Y));
            sink.EndFigure(SharpDX.Direct2D1.FigureEnd.Closed);
            sink.Close();
            sink.Dispose();
            RenderTarget.FillGeometry(pentagon, backDx);
            pentagon.Dispose();
            backDx.Dispose();

            // Create the label outline.
            RenderTarget.DrawLine(p1, p2, borderDx);
            RenderTarget.DrawLine(p2, p3, borderDx);
            RenderTarget.DrawLine(p3, p4, borderDx);
            RenderTarget.DrawLine(p4, p5, borderDx);
            RenderTarget.DrawLine(p5, p1, borderDx);
            borderDx.Dispose();
            // Aliased mode is restored once the shape is drawn.
            RenderTarget.AntialiasMode = SharpDX.Direct2D1.AntialiasMode.Aliased;

            using (SharpDX.DirectWrite.Factory fontFactory = new SharpDX.DirectWrite.Factory())
            {
                // Create a format object for the label
                SharpDX.DirectWrite.TextFormat textFormat = new SharpDX.DirectWrite.TextFormat(fontFactory, "arial", props.LabelFont.Size);
                // The text box spans from p3 to the right edge, 2 pixels below the top. The font
                // size is the chart label font's own, so fontSizeAdjust only changes the label
                // height.
                RenderTarget.DrawText(labelText, textFormat, new SharpDX.RectangleF(p3.X, p5.Y + 2, p1.X - p5.X, p2.Y - p1.Y), textDx);

                textDx.Dispose();
                textFormat.Dispose();
            }
        }
       
        /// <summary>
        /// Draws one info box at the panel's left, yAdjustment pixels below its top. The box holds
        /// a filled and outlined rectangle, the heading, a row for each weight, and REL.SPX and
        /// REL.NDX rows when those values are not zero. Rows step down by the font size plus 2,
        /// with the weight's name in the left half and its percentage in a column shifted right by
        /// half the width less 10.
        /// </summary>
        private void drawInfoBox(string headingText, ConcurrentDictionary<string, double> weights, Brush backBrush, Brush borderBrush, Brush textBrush, int borderWidth, float opacity, int yAdjustment, int widthAdjustment, int infoBoxFontSize, float height, double relSpxWeight, double relNdxWeight, ChartControl chartControl, ChartScale chartScale)
        {
            SharpDX.RectangleF infoRect = new SharpDX.RectangleF();
            infoRect.X = ChartPanel.X + 5;
            infoRect.Y = ChartPanel.Y + yAdjustment;
            // The box width is the width adjustment plus 120, so the default of 75 gives 195
            // pixels.
            infoRect.Width = widthAdjustment + 120;
            infoRect.Height = height;

            SharpDX.Direct2D1.Brush backDx = backBrush.ToDxBrush(RenderTarget);
            backDx.Opacity = opacity;
            RenderTarget.FillRectangle(infoRect, backDx);
            backDx.Dispose();

            SharpDX.Direct2D1.Brush borderDx = borderBrush.ToDxBrush(RenderTarget);
            RenderTarget.DrawRectangle(infoRect, borderDx, borderWidth);
            borderDx.Dispose();

            SharpDX.Direct2D1.Brush textDx = textBrush.ToDxBrush(RenderTarget);
            using (SharpDX.DirectWrite.Factory fontFactory = new SharpDX.DirectWrite.Factory())
            {
                // Create a format object for the text
                SharpDX.DirectWrite.TextFormat tFormat = new SharpDX.DirectWrite.TextFormat(fontFactory, "courier new", infoBoxFontSize);
                SharpDX.DirectWrite.TextFormat tFormat2 = new SharpDX.DirectWrite.TextFormat(fontFactory, "courier new", infoBoxFontSize);
                SharpDX.DirectWrite.TextFormat tFormat3 = new SharpDX.DirectWrite.TextFormat(fontFactory, "courier new", SharpDX.DirectWrite.FontWeight.Bold, SharpDX.DirectWrite.FontStyle.Normal, infoBoxFontSize);
                // Horizontally align the text in the middle of the layout rectangle 
                tFormat.TextAlignment = SharpDX.DirectWrite.TextAlignment.Center;
                tFormat2.TextAlignment = SharpDX.DirectWrite.TextAlignment.Trailing;
                tFormat3.TextAlignment = SharpDX.DirectWrite.TextAlignment.Leading;
                // The += 4 inside the argument moves the box's y for all later rows as well. The
                // heading is aligned to the trailing edge.
                RenderTarget.DrawText(headingText, tFormat2, new SharpDX.RectangleF(infoRect.X, infoRect.Y += 4, infoRect.Width, infoBoxFontSize), textDx);
                infoRect.X += 5;
                double percentage;
                foreach (KeyValuePair<string, double> pair in weights)
                {
                    // A weight of 0.1234 is shown as 12.34%.
                    percentage = pair.Value * 100;
                    RenderTarget.DrawText(pair.Key + " ", tFormat3, new SharpDX.RectangleF(infoRect.X, infoRect.Y += infoBoxFontSize + 2, infoRect.Width / 2, infoBoxFontSize), textDx);
                    // X is shifted right for the percentage column and then shifted back, so each
                    // row starts at the same left edge.
                    infoRect.X += (infoRect.Width / 2) - 10;
                    RenderTarget.DrawText(Math.Round(percentage, 2).ToString("0.00") + "%", tFormat, new SharpDX.RectangleF(infoRect.X, infoRect.Y, infoRect.Width / 2, infoBoxFontSize), textDx);
                    infoRect.X -= (infoRect.Width / 2) - 10;
                }
                // Zero means DataLoaded did not compute the relative size, so no row is drawn.
                // These rows are counted in the box height through AdditionalInfoBoxRows.
                if (relSpxWeight != 0)
                {
                    RenderTarget.DrawText("REL.SPX", tFormat3, new SharpDX.RectangleF(infoRect.X, infoRect.Y += infoBoxFontSize + 2, infoRect.Width / 2, infoBoxFontSize), textDx);
                    infoRect.X += (infoRect.Width / 2) - 10;
                    RenderTarget.DrawText(Math.Round(relSpxWeight, 2).ToString("0.00") + "%", tFormat, new SharpDX.RectangleF(infoRect.X, infoRect.Y, infoRect.Width / 2, infoBoxFontSize), textDx);
                    infoRect.X -= (infoRect.Width / 2) - 10;
                }
                if (relNdxWeight != 0)
                {
                    RenderTarget.DrawText("REL.NDX", tFormat3, new SharpDX.RectangleF(infoRect.X, infoRect.Y += infoBoxFontSize + 2, infoRect.Width / 2, infoBoxFontSize), textDx);
                    infoRect.X += (infoRect.Width / 2) - 10;
                    RenderTarget.DrawText(Math.Round(relNdxWeight, 2).ToString("0.00") + "%", tFormat, new SharpDX.RectangleF(infoRect.X, infoRect.Y, infoRect.Width / 2, infoBoxFontSize), textDx);
                }

                textDx.Dispose();
                tFormat.Dispose();
                tFormat2.Dispose();
                tFormat3.Dispose();
            }
        }
        /// <summary>
        /// Writes "Impact Mode: On" or "Impact Mode: Off" in bold, leading-aligned text at the
        /// panel's left, yAdjustment plus 4 pixels below its top, in the given brush.
        /// </summary>
        private void drawImpactModeText(bool impactMode, Brush textBrush, float height, int infoBoxFontSize, int yAdjustment, int widthAdjustment, ChartControl chartControl, ChartScale chartScale)
        {
            SharpDX.RectangleF infoRect = new SharpDX.RectangleF();
            infoRect.X = ChartPanel.X + 5;
            infoRect.Y = ChartPanel.Y + yAdjustment;
            infoRect.Width = widthAdjustment + (infoBoxFontSize * 10);
            infoRect.Height = height;
            SharpDX.Direct2D1.Brush textDx = textBrush.ToDxBrush(RenderTarget);
            using (SharpDX.DirectWrite.Factory fontFactory = new SharpDX.DirectWrite.Factory())
            {
                // Create a format object for the text
                SharpDX.DirectWrite.TextFormat tFormat = new SharpDX.DirectWrite.TextFormat(fontFactory, "courier new", infoBoxFontSize);
                SharpDX.DirectWrite.TextFormat tFormat2 = new SharpDX.DirectWrite.TextFormat(fontFactory, "courier new", SharpDX.DirectWrite.FontWeight.Bold, SharpDX.DirectWrite.FontStyle.Normal, infoBoxFontSize);
                // Horizontally align the text in the middle of the layout rectangle 
                tFormat.TextAlignment = SharpDX.DirectWrite.TextAlignment.Center;
                tFormat2.TextAlignment = SharpDX.DirectWrite.TextAlignment.Leading;
                string mode = impactMode ? "On" : "Off"; 
                RenderTarget.DrawText("Impact Mode: "+mode, tFormat2, new SharpDX.RectangleF(infoRect.X, infoRect.Y += 4, infoRect.Width, infoBoxFontSize), textDx);
                textDx.Dispose();
                tFormat.Dispose();
                tFormat2.Dispose();
            }
        }

        /// <summary>
        /// Draws a horizontal volume-profile strip at x. Each price level gets a bar whose length
        /// is its volume as a share of pocVol times the bar distance, and whose fill and border
        /// opacity follow the same share. The level whose volume equals pocVol is filled with the
        /// POC brush at full strength. When pocVol is zero, the method returns before drawing
        /// anything.
        /// </summary>
        private void drawProfilePrices(Dictionary<double, double> prices, double high, double low, double pocVal, double pocVol, Brush profileBrush, Brush borderBrush, Brush profilePocBrush, int borderWidth, float opacity, int x, ChartControl chartControl, ChartScale chartScale)
        {
            SharpDX.Direct2D1.Brush borderDx = borderBrush.ToDxBrush(RenderTarget);
            SharpDX.Direct2D1.Brush profileDx = profileBrush.ToDxBrush(RenderTarget);
            // Set to full bar with so that bars overlap for proper color blending when opacity is applied
            float barWidth = chartControl.GetBarPaintWidth(chartControl.BarsArray[0]);
            float maxProfileBarWidth = ChartControl.Properties.BarDistance;
            SharpDX.RectangleF bar = new SharpDX.RectangleF();
            bar.X = x - (barWidth * 0.5f);
            float maxVol = (float)pocVol;
            if (maxVol == 0)
            {
                Print("PocVol is 0");
                return; //No POC can be determined, so avoid a divide by 0
            }
            // The loop runs over a copy of the given dictionary.
            Dictionary<double, double> toDisplay = new Dictionary<double, double>(prices);

            float h = (chartScale.GetYByValue(high) - chartScale.GetYByValue(low)) / toDisplay.Count; //h is the height of each rectangle in the volume profile
            float currentPrice, relativePrice;
            foreach (KeyValuePair<double, double> pair in toDisplay)
            {
                bar.Y = chartScale.GetYByValue(pair.Key); // the top y of the rectangle
                currentPrice = (float)pair.Value;
                relativePrice = currentPrice / maxVol; //If maxVol = 100 and its current time's volume is 50 then relativeVol = 50/100=0.5
                bar.Width = maxProfileBarWidth * relativePrice; //The length of the rectangle is the volume, and the opacity blends to indicate heavy vs light volume at any given price
                bar.Height = h;
                if (maxVol == currentPrice)
                {
                    SharpDX.Direct2D1.Brush pocBrushDx = profilePocBrush.ToDxBrush(RenderTarget);
                    RenderTarget.FillRectangle(bar, pocBrushDx);
                    pocBrushDx.Dispose();
                }
                else
                {
                    // Example: with pocVol 200, a level of 50 has a share of 0.25, giving a bar a
                    // quarter of the bar distance long with fill and border opacity 0.2. The
                    // floors of 0.01 and 0.1 keep very small levels faintly visible.
                    profileDx.Opacity = Math.Max(0.01f, (0.8f * relativePrice));
                    RenderTarget.FillRectangle(bar, profileDx);
                }
                borderDx.Opacity = Math.Max(0.1f, (0.8f * relativePrice));
                RenderTarget.DrawRectangle(bar, borderDx, borderWidth);
            }
            profileDx.Dispose();
            borderDx.Dispose();
        }
        /// <summary>
        /// Checks that each core index is valid and expands it into the list of its individual symbols.
        /// The index constituents are separated by commas; a leading - on the index inverts the direction of its constituents.
        /// </summary>
        /// <param name="tickers">List of symbols that the user wants to add to this guest's basket (may contain core instrument shortcuts)</param>
        /// <returns></returns>
        private List<string> ProcessCoreIndexes(List<string> tickers)
        {
            // Entries without '$' pass through unchanged, sign included. A '$' entry is looked up
            // without its leading '-' and replaced by its constituents. A leading '-' flips each
            // constituent's sign, so '-$X' with constituents A,-B gives -A and B, while '$X' gives
            // A and -B.
            List<string> processedTickers = new List<string>();
            //Expand core indexes and add error messages if necessary
            bool negative;
            foreach (string ticker in tickers)
            {
                negative = false;
                if (!ticker.Contains("$"))
                    processedTickers.Add(ticker); //Add the ticker possibly prefix with a negative since it's obviously custom if it doesn't contain a "$"
                else
                {
                    if (ticker[0] == '-')
                        negative = true;
                    string symbol = ticker.TrimStart(new char[] { '-' });
                    if (sjUtilities.sjFund.IndexesDict.ContainsKey(symbol))
                    {
                        // The index text is split on commas without trimming, and the first
                        // character of each constituent decides its sign.
                        string[] IndexConst = sjUtilities.sjFund.IndexesDict[symbol].Split(new char[] { ',' });
                        foreach (string ic in IndexConst)
                            if (ic[0] == '-' && negative != false)
                                processedTickers.Add(ic.TrimStart(new char[] { '-' }));
                            else if (ic[0] != '-' && negative != false)
                                processedTickers.Add("-" + ic);
                            else if (ic[0] == '-' && negative == false)
                                processedTickers.Add(ic);
                            else if (ic[0] != '-' && negative == false)
                                processedTickers.Add(ic);
                    }
                    else
                    {
                        // An unknown index ends the method: the error is recorded and logged, and
                        // the input list is returned as given. The '$' entry therefore reaches
                        // AddDataSeries unchanged, and any constituents already expanded are
                        // dropped.
                        AppErrors.Add("IxtaBex Error: " + symbol + " is not a valid index.");
                        Log("IxtaBex Error: " + symbol + " is not a valid index.", LogLevel.Error);
                        return tickers; //This should avoid a totally blank chart. AddDataSeries will fail and the error message will show on chart
                    }
                }
            }
            return processedTickers;
        }
        /// <summary>
        /// Takes the tickerList, removes spaces and detects if the commas are inside parentheses. Replaces all commas inside parentheses with "^", 
        /// other commas remain.
        /// </summary>
        /// <param name="tickerList"></param>
        /// <returns></returns>
        private string PreProcessTickers(string tickerList)
        {
            // Every space is removed, and a ',' becomes '^' while inside parentheses. Example: 'A,
            // (B, C) | D' becomes 'A,(B^C)|D'. Depth is not counted, because any ')' ends the
            // parenthesis state, so '(A,(B,C),D)' becomes '(A^(B^C),D)'.
            string result = "";
            bool insideParens = false;
            for (int i = 0; i < tickerList.Length; i++)
            {
                if (tickerList[i] != ' ')
                {
                    if (tickerList[i] == '(')
                    {
                        insideParens = true;
                    }
                    if (tickerList[i] == ')')
                    {
                        insideParens = false;
                    }
                    if (tickerList[i] == ',' && insideParens == true)
                    {
                        result = result + '^';
                    }
                    else
                    {
                        result = result + tickerList[i];
                    }
                }
            }
            return result;
        }

        //---Prepare Indicator's Properties---
        #region Properties
        [Display(Name="Show Basket One", Order = 0, GroupName="Basket One")]
        public bool BasOneShow { get { return BasketsDict[1].Show; } set{ BasketsDict[1].Show = value; } }
        /// <summary>
        /// Each basket property reads and writes the matching field of BasketsDict under a fixed
        /// key from 1 to 5. Configure rebuilds the shown baskets' lists and indexes from these
        /// values.
        /// </summary>
        [Display(Name = "Name", Order = 10, GroupName = "Basket One")]
        public string BasOneName { get { return BasketsDict[1].Name; } set { BasketsDict[1].Name = value; } }
        /// <summary>
        /// Configure parses this list as ',' between symbols, '|' between two spread legs, a
        /// leading '-' for the opposite direction and '$' entries for index shortcuts.
        /// </summary>
        [Display(Name="Symbols (Comma Separated)", Order = 20, GroupName="Basket One")]
        public string BasOneTickerList { get { return BasketsDict[1].TickerList; } set { BasketsDict[1].TickerList = value; } }
        /// <summary>
        /// Range limits the value entered in the property grid to 100 through 100000.
        /// </summary>
        [Display(Name="Total Invested", Order = 30, GroupName="Basket One")]
        [Range(100, 100000)]
        public double BasOneValue { get { return BasketsDict[1].Value; } set { BasketsDict[1].Value = value; } }
        [Display(Name="Starting Value", Order = 40, GroupName = "Basket One")]
        [Range(100, 100000)]
        public double BasOneStartingValue { get { return BasketsDict[1].StartingValue; } set { BasketsDict[1].StartingValue = value; } }
        /// <summary>
        /// Brushes are not XML-serialized directly. Each has a hidden string twin that converts it
        /// with Serialize, so the setting is saved and restored.
        /// </summary>
        [XmlIgnore]
        [Display(Name = "Up Candle", Order = 50, GroupName = "Basket One")]
        public Brush BasOneUpCandleBrush { get { return BasketsDict[1].UpCandleBrush; } set { BasketsDict[1].UpCandleBrush = value; if (BasketsDict[1].UpCandleBrush != null && BasketsDict[1].UpCandleBrush.IsFrozen) { BasketsDict[1].UpCandleBrush = BasketsDict[1].UpCandleBrush.Clone(); BasketsDict[1].UpCandleBrush.Freeze(); } } }
        [Browsable(false)]
        public string BasOneUpCandleBrushSerialize { get { return Serialize.BrushToString(BasketsDict[1].UpCandleBrush); } set { BasketsDict[1].UpCandleBrush = Serialize.StringToBrush(value); } }
        /// <summary>
        /// When the assigned brush is frozen, a clone is stored and frozen in its place. An
        /// unfrozen brush is stored as it is.
        /// </summary>
        [XmlIgnore]
        [Display(Name = "Down Candle", Order = 60, GroupName = "Basket One")]
        public Brush BasOneDownCandleBrush { get { return BasketsDict[1].DownCandleBrush; } set { BasketsDict[1].DownCandleBrush = value; if (BasketsDict[1].DownCandleBrush != null && BasketsDict[1].DownCandleBrush.IsFrozen) { BasketsDict[1].DownCandleBrush = BasketsDict[1].DownCandleBrush.Clone(); BasketsDict[1].DownCandleBrush.Freeze(); } } }
        [Browsable(false)]
        public string BasOneDownCandleBrushSerialize { get { return Serialize.BrushToString(BasketsDict[1].DownCandleBrush); } set { BasketsDict[1].DownCandleBrush = Serialize.StringToBrush(value); } }
        
        [XmlIgnore]
        [Display(Name = "Border", Order = 70, GroupName = "Basket One")]
        public Brush BasOneBorderBrush { get { return BasketsDict[1].BorderBrush; } set { BasketsDict[1].BorderBrush = value; if (BasketsDict[1].BorderBrush != null && BasketsDict[1].BorderBrush.IsFrozen) { BasketsDict[1].BorderBrush = BasketsDict[1].BorderBrush.Clone(); BasketsDict[1].BorderBrush.Freeze(); } } }
        [Browsable(false)]
        public string BasOneBorderBrushSerialize { get { return Serialize.BrushToString(BasketsDict[1].BorderBrush); } set { BasketsDict[1].BorderBrush = Serialize.StringToBrush(value); } }
        /// <summary>
        /// The width from 0 to 4 is used as the stroke width of the candle outline and wicks.
        /// </summary>
        [Display(Name="Border Width", Order = 80, GroupName="Basket One")]
        [Range(0, 4)]
        public int BasOneBorderWidth { get { return BasketsDict[1].BorderWidth; } set { BasketsDict[1].BorderWidth = value; } }
        /// <summary>
        /// Draw Label and Draw InfoBox only take effect for a shown basket, because Configure fills
        /// those lists inside the Show check.
        /// </summary>
        [Display(Name="Draw Label", Order = 90, GroupName="Basket One")]
        public bool BasOneDrawLabel { get { return BasketsDict[1].DrawLabel; } set { BasketsDict[1].DrawLabel = value; } }
        [XmlIgnore]
        [Display(Name = "Label Text Color", Order = 100, GroupName = "Basket One")]
        public Brush BasOneLabelTextBrush { get { return BasketsDict[1].LabelTextBrush; } set { BasketsDict[1].LabelTextBrush = value; if (BasketsDict[1].LabelTextBrush != null && BasketsDict[1].LabelTextBrush.IsFrozen) { BasketsDict[1].LabelTextBrush = BasketsDict[1].LabelTextBrush.Clone(); BasketsDict[1].LabelTextBrush.Freeze(); } } }
        [Display(Name = "Draw InfoBox", Order = 110, GroupName = "Basket One")]
        public bool BasOneDrawInfoBox { get { return BasketsDict[1].DrawInfoBox; } set { BasketsDict[1].DrawInfoBox = value; } }
        [Browsable(false)]
        public string BasOneLabelTextBrushSerialize { get { return Serialize.BrushToString(BasketsDict[1].LabelTextBrush); } set { BasketsDict[1].LabelTextBrush = Serialize.StringToBrush(value); } }
        /// <summary>
        /// Opacity from 0 to 100 applies to the candle fills and outlines, and OnRender divides it
        /// by 100.
        /// </summary>
        [Display(Name="Opacity", Order = 120, GroupName="Basket One")]
        [Range(0, 100)]
        public float BasOneOpacity { get { return BasketsDict[1].Opacity; } set { BasketsDict[1].Opacity = value; } }
        /// <summary>
        /// The properties of Basket Two to Basket Five repeat the same pattern under keys 2 to 5.
        /// </summary>
        [Display(Name = "Show Basket Two", Order = 0, GroupName = "Basket Two")]
        public bool BasTwoShow { get { return BasketsDict[2].Show; } set { BasketsDict[2].Show = value; } }
        [Display(Name = "Name", Order = 10, GroupName = "Basket Two")]
        public string BasTwoName { get { return BasketsDict[2].Name; } set { BasketsDict[2].Name = value; } }
        [Display(Name = "Symbols (Comma Separated)", Order = 20, GroupName = "Basket Two")]
        public string BasTwoTickerList { get { return BasketsDict[2].TickerList; } set { BasketsDict[2].TickerList = value; } }
        [Display(Name = "Total Invested", Order = 30, GroupName = "Basket Two")]
        [Range(100, 100000)]
        public double BasTwoValue { get { return BasketsDict[2].Value; } set { BasketsDict[2].Value = value; } }
        [Display(Name="Starting Value", Order = 40, GroupName = "Basket Two")]
        [Range(100, 100000)]
        public double BasTwoStartingValue { get { return BasketsDict[2].StartingValue; } set { BasketsDict[2].StartingValue = value; } }
        [XmlIgnore]
        [Display(Name="Up Candle", Order=50, GroupName="Basket Two")]
        public Brush BasTwoUpCandleBrush { get { return BasketsDict[2].UpCandleBrush; } set { BasketsDict[2].UpCandleBrush = value; if (BasketsDict[2].UpCandleBrush != null && BasketsDict[2].UpCandleBrush.IsFrozen) { BasketsDict[2].UpCandleBrush = BasketsDict[2].UpCandleBrush.Clone(); BasketsDict[2].UpCandleBrush.Freeze(); } } }
        [Browsable(false)]
        public string BasTwoUpCandleBrushSerialize { get { return Serialize.BrushToString(BasketsDict[2].UpCandleBrush); } set { BasketsDict[2].UpCandleBrush = Serialize.StringToBrush(value); } }
        [XmlIgnore]
        [Display(Name="Down Candle", Order=60, GroupName="Basket Two")]
        public Brush BasTwoDownCandleBrush { get { return BasketsDict[2].DownCandleBrush; } set { BasketsDict[2].DownCandleBrush = value; if (BasketsDict[2].DownCandleBrush != null && BasketsDict[2].DownCandleBrush.IsFrozen) { BasketsDict[2].DownCandleBrush = BasketsDict[2].DownCandleBrush.Clone(); BasketsDict[2].DownCandleBrush.Freeze(); } } }
        [Browsable(false)]
        public string BasTwoDownCandleBrushSerialize { get { return Serialize.BrushToString(BasketsDict[2].DownCandleBrush); } set { BasketsDict[2].DownCandleBrush = Serialize.StringToBrush(value); } }
        [XmlIgnore]
        [Display(Name="Border", Order=70, GroupName="Basket Two")]
        public Brush BasTwoBorderBrush { get { return BasketsDict[2].BorderBrush; } set { BasketsDict[2].BorderBrush = value; if (BasketsDict[2].BorderBrush != null && BasketsDict[2].BorderBrush.IsFrozen) { BasketsDict[2].BorderBrush = BasketsDict[2].BorderBrush.Clone(); BasketsDict[2].BorderBrush.Freeze(); } } }
        [Browsable(false)]
        public string BasTwoBorderBrushSerialize { get { return Serialize.BrushToString(BasketsDict[2].BorderBrush); } set { BasketsDict[2].BorderBrush = Serialize.StringToBrush(value); } }
        [Display(Name="Border Width", Order=80, GroupName="Basket Two")]
        [Range(0, 4)]
        public int BasTwoBorderWidth { get { return BasketsDict[2].BorderWidth; } set { BasketsDict[2].BorderWidth = value; } }
        [Display(Name = "Draw Label", Order = 90, GroupName = "Basket Two")]
        public bool BasTwoDrawLabel { get { return BasketsDict[2].DrawLabel; } set { BasketsDict[2].DrawLabel = value; } }
        [XmlIgnore]
        [Display(Name = "Label Text Color", Order = 100, GroupName = "Basket Two")]
        public Brush BasTwoLabelTextBrush { get { return BasketsDict[2].LabelTextBrush; } set { BasketsDict[2].LabelTextBrush = value; if (BasketsDict[2].LabelTextBrush != null && BasketsDict[2].LabelTextBrush.IsFrozen) { BasketsDict[2].LabelTextBrush = BasketsDict[2].LabelTextBrush.Clone(); BasketsDict[2].LabelTextBrush.Freeze(); } } }
        [Display(Name = "Draw InfoBox", Order = 110, GroupName = "Basket Two")]
        public bool BasTwoDrawInfoBox { get { return BasketsDict[2].DrawInfoBox; } set { BasketsDict[2].DrawInfoBox = value; } }
        [Browsable(false)]
        public string BasTwoLabelTextBrushSerialize { get { return Serialize.BrushToString(BasketsDict[2].LabelTextBrush); } set { BasketsDict[2].LabelTextBrush = Serialize.StringToBrush(value); } }
        [Display(Name="Opacity", Order = 120, GroupName = "Basket Two")]
        [Range(0, 100)]
        public float BasTwoOpacity { get { return BasketsDict[2].Opacity; } set { BasketsDict[2].Opacity = value; } }
        [Display(Name = "Show Basket Three", Order = 0, GroupName = "Basket Three")]
        public bool BasThreeShow { get { return BasketsDict[3].Show; } set { BasketsDict[3].Show = value; } }
        [Display(Name = "Name", Order = 10, GroupName = "Basket Three")]
        public string BasThreeName { get { return BasketsDict[3].Name; } set { BasketsDict[3].Name = value; } }
        [Display(Name = "Symbols (Comma Separated)", Order = 20, GroupName = "Basket Three")]
        public string BasThreeTickerList { get { return BasketsDict[3].TickerList; } set { BasketsDict[3].TickerList = value; } }
        [Display(Name = "Total Invested", Order = 30, GroupName = "Basket Three")]
        [Range(100, 100000)]
        public double BasThreeValue { get { return BasketsDict[3].Value; } set { BasketsDict[3].Value = value; } }
        [Display(Name="Starting Value", Order = 40, GroupName = "Basket Three")]
        [Range(100, 100000)]
        public double BasThreeStartingValue { get { return BasketsDict[3].StartingValue; } set { BasketsDict[3].StartingValue = value; } }
        [XmlIgnore]
        [Display(Name="Up Candle", Order=50, GroupName="Basket Three")]
        public Brush BasThreeUpCandleBrush { get { return BasketsDict[3].UpCandleBrush; } set { BasketsDict[3].UpCandleBrush = value; if (BasketsDict[3].UpCandleBrush != null && BasketsDict[3].UpCandleBrush.IsFrozen) { BasketsDict[3].UpCandleBrush = BasketsDict[3].UpCandleBrush.Clone(); BasketsDict[3].UpCandleBrush.Freeze(); } } }
        [Browsable(false)]
        public string BasThreeUpCandleBrushSerialize { get { return Serialize.BrushToString(BasketsDict[3].UpCandleBrush); } set { BasketsDict[3].UpCandleBrush = Serialize.StringToBrush(value); } }
        [XmlIgnore]
        [Display(Name = "Down Candle", Order = 60, GroupName = "Basket Three")]
        public Brush BasThreeDownCandleBrush { get { return BasketsDict[3].DownCandleBrush; } set { BasketsDict[3].DownCandleBrush = value; if (BasketsDict[3].DownCandleBrush != null && BasketsDict[3].DownCandleBrush.IsFrozen) { BasketsDict[3].DownCandleBrush = BasketsDict[3].DownCandleBrush.Clone(); BasketsDict[3].DownCandleBrush.Freeze(); } } }
        [Browsable(false)]
        public string BasThreeDownCandleBrushSerialize { get { return Serialize.BrushToString(BasketsDict[3].DownCandleBrush); } set { BasketsDict[3].DownCandleBrush = Serialize.StringToBrush(value); } }
        [XmlIgnore]
        [Display(Name="Border", Order=70, GroupName="Basket Three")]
        public Brush BasThreeBorderBrush { get { return BasketsDict[3].BorderBrush; } set { BasketsDict[3].BorderBrush = value; if (BasketsDict[3].BorderBrush != null && BasketsDict[3].BorderBrush.IsFrozen) { BasketsDict[3].BorderBrush = BasketsDict[3].BorderBrush.Clone(); BasketsDict[3].BorderBrush.Freeze(); } } }
        [Browsable(false)]
        public string BasThreeBorderBrushSerialize { get { return Serialize.BrushToString(BasketsDict[3].BorderBrush); } set { BasketsDict[3].BorderBrush = Serialize.StringToBrush(value); } }
        [Display(Name="Border Width", Order=80, GroupName="Basket Three")]
        [Range(0, 4)]
        public int BasThreeBorderWidth { get { return BasketsDict[3].BorderWidth; } set { BasketsDict[3].BorderWidth = value; } }
        [Display(Name = "Draw Label", Order = 90, GroupName = "Basket Three")]
        public bool BasThreeDrawLabel { get { return BasketsDict[3].DrawLabel; } set { BasketsDict[3].DrawLabel = value; } }
        [XmlIgnore]
        [Display(Name = "Label Text Color", Order = 100, GroupName = "Basket Three")]
        public Brush BasThreeLabelTextBrush { get { return BasketsDict[3].LabelTextBrush; } set { BasketsDict[3].LabelTextBrush = value; if (BasketsDict[3].LabelTextBrush != null && BasketsDict[3].LabelTextBrush.IsFrozen) { BasketsDict[3].LabelTextBrush = BasketsDict[3].LabelTextBrush.Clone(); BasketsDict[3].LabelTextBrush.Freeze(); } } }
        [Display(Name = "Draw InfoBox", Order = 110, GroupName = "Basket Three")]
        public bool BasThreeDrawInfoBox { get { return BasketsDict[3].DrawInfoBox; } set { BasketsDict[3].DrawInfoBox = value; } }
        [Browsable(false)]
        public string BasThreeLabelTextBrushSerialize { get { return Serialize.BrushToString(BasketsDict[3].LabelTextBrush); } set { BasketsDict[3].LabelTextBrush = Serialize.StringToBrush(value); } }
        [Display(Name="Opacity", Order = 120, GroupName = "Basket Three")]
        [Range(0, 100)]
        public float BasThreeOpacity { get { return BasketsDict[3].Opacity; } set { BasketsDict[3].Opacity = value; } }
        [Display(Name = "Show Basket Four", Order = 0, GroupName = "Basket Four")]
        public bool BasFourShow { get { return BasketsDict[4].Show; } set { BasketsDict[4].Show = value; } }
        [Display(Name = "Name", Order = 10, GroupName = "Basket Four")]
        public string BasFourName { get { return BasketsDict[4].Name; } set { BasketsDict[4].Name = value; } }
        [Display(Name = "Symbols (Comma Separated)", Order = 20, GroupName = "Basket Four")]
        public string BasFourTickerList { get { return BasketsDict[4].TickerList; } set { BasketsDict[4].TickerList = value; } }
        [Display(Name = "Total Invested", Order = 30, GroupName = "Basket Four")]
        [Range(100, 100000)]
        public double BasFourValue { get { return BasketsDict[4].Value; } set { BasketsDict[4].Value = value; } }
        [Display(Name="Starting Value", Order = 40, GroupName = "Basket Four")]
        [Range(100, 100000)]
        public double BasFourStartingValue { get { return BasketsDict[4].StartingValue; } set { BasketsDict[4].StartingValue = value; } }
        [XmlIgnore]
        [Display(Name="Up Candle", Order=50, GroupName="Basket Four")]
        public Brush BasFourUpCandleBrush { get { return BasketsDict[4].UpCandleBrush; } set { BasketsDict[4].UpCandleBrush = value; if (BasketsDict[4].UpCandleBrush != null && BasketsDict[4].UpCandleBrush.IsFrozen) { BasketsDict[4].UpCandleBrush = BasketsDict[4].UpCandleBrush.Clone(); BasketsDict[4].UpCandleBrush.Freeze(); } } }
        [Browsable(false)]
        public string BasFourUpCandleBrushSerialize { get { return Serialize.BrushToString(BasketsDict[4].UpCandleBrush); } set { BasketsDict[4].UpCandleBrush = Serialize.StringToBrush(value); } }
        [XmlIgnore]
        [Display(Name="Down Candle", Order=60, GroupName="Basket Four")]
        public Brush BasFourDownCandleBrush { get { return BasketsDict[4].DownCandleBrush; } set { BasketsDict[4].DownCandleBrush = value; if (BasketsDict[4].DownCandleBrush != null && BasketsDict[4].DownCandleBrush.IsFrozen) { BasketsDict[4].DownCandleBrush = BasketsDict[4].DownCandleBrush.Clone(); BasketsDict[4].DownCandleBrush.Freeze(); } } }
        [Browsable(false)]
        public string BasFourDownCandleBrushSerialize { get { return Serialize.BrushToString(BasketsDict[4].DownCandleBrush); } set { BasketsDict[4].DownCandleBrush = Serialize.StringToBrush(value); } }
        [XmlIgnore]
        [Display(Name="Border", Order=70, GroupName="Basket Four")]
        public Brush BasFourBorderBrush { get { return BasketsDict[4].BorderBrush; } set { BasketsDict[4].BorderBrush = value; if (BasketsDict[4].BorderBrush != null && BasketsDict[4].BorderBrush.IsFrozen) { BasketsDict[4].BorderBrush = BasketsDict[4].BorderBrush.Clone(); BasketsDict[4].BorderBrush.Freeze(); } } }
        [Browsable(false)]
        public string BasFourBorderBrushSerialize { get { return Serialize.BrushToString(BasketsDict[4].BorderBrush); } set { BasketsDict[4].BorderBrush = Serialize.StringToBrush(value); } }
        [Display(Name="Border Width", Order=80, GroupName="Basket Four")]
        [Range(0, 4)]
        public int BasFourBorderWidth { get { return BasketsDict[4].BorderWidth; } set { BasketsDict[4].BorderWidth = value; } }
        [Display(Name = "Draw Label", Order = 90, GroupName = "Basket Four")]
        public bool BasFourDrawLabel { get { return BasketsDict[4].DrawLabel; } set { BasketsDict[4].DrawLabel = value; } }
        [XmlIgnore]
        [Display(Name = "Label Text Color", Order = 100, GroupName = "Basket Four")]
        public Brush BasFourLabelTextBrush { get { return BasketsDict[4].LabelTextBrush; } set { BasketsDict[4].LabelTextBrush = value; if (BasketsDict[4].LabelTextBrush != null && BasketsDict[4].LabelTextBrush.IsFrozen) { BasketsDict[4].LabelTextBrush = BasketsDict[4].LabelTextBrush.Clone(); BasketsDict[4].LabelTextBrush.Freeze(); } } }
        [Display(Name = "Draw InfoBox", Order = 110, GroupName = "Basket Four")]
        public bool BasFourDrawInfoBox { get { return BasketsDict[4].DrawInfoBox; } set { BasketsDict[4].DrawInfoBox = value; } }
        [Browsable(false)]
        public string BasFourLabelTextBrushSerialize { get { return Serialize.BrushToString(BasketsDict[4].LabelTextBrush); } set { BasketsDict[4].LabelTextBrush = Serialize.StringToBrush(value); } }
        [Display(Name="Opacity", Order = 120, GroupName = "Basket Four")]
        [Range(0, 100)]
        public float BasFourOpacity { get { return BasketsDict[4].Opacity; } set { BasketsDict[4].Opacity = value; } }
        [Display(Name = "Show Basket Five", Order = 0, GroupName = "Basket Five")]
        public bool BasFiveShow { get { return BasketsDict[5].Show; } set { BasketsDict[5].Show = value; } }
        [Display(Name = "Name", Order = 10, GroupName = "Basket Five")]
        public string BasFiveName { get { return BasketsDict[5].Name; } set { BasketsDict[5].Name = value; } }
        [Display(Name = "Symbols (Comma Separated)", Order = 20, GroupName = "Basket Five")]
        public string BasFiveTickerList { get { return BasketsDict[5].TickerList; } set { BasketsDict[5].TickerList = value; } }
        [Display(Name = "Total Invested", Order = 30, GroupName = "Basket Five")]
        [Range(100, 100000)]
        public double BasFiveValue { get { return BasketsDict[5].Value; } set { BasketsDict[5].Value = value; } }
        [Display(Name="Starting Value", Order = 40, GroupName = "Basket Five")]
        [Range(100, 100000)]
        public double BasFiveStartingValue { get { return BasketsDict[5].StartingValue; } set { BasketsDict[5].StartingValue = value; } }
        [XmlIgnore]
        [Display(Name="Up Candle", Order=50, GroupName="Basket Five")]
        public Brush BasFiveUpCandleBrush { get { return BasketsDict[5].UpCandleBrush; } set { BasketsDict[5].UpCandleBrush = value; if (BasketsDict[5].UpCandleBrush != null && BasketsDict[5].UpCandleBrush.IsFrozen) { BasketsDict[5].UpCandleBrush = BasketsDict[5].UpCandleBrush.Clone(); BasketsDict[5].UpCandleBrush.Freeze(); } } }
        [Browsable(false)]
        public string BasFiveUpCandleBrushSerialize { get { return Serialize.BrushToString(BasketsDict[5].UpCandleBrush); } set { BasketsDict[5].UpCandleBrush = Serialize.StringToBrush(value); } }
        [XmlIgnore]
        [Display(Name="Down Candle", Order=60, GroupName="Basket Five")]
        public Brush BasFiveDownCandleBrush { get { return BasketsDict[5].DownCandleBrush; } set { BasketsDict[5].DownCandleBrush = value; if (BasketsDict[5].DownCandleBrush != null && BasketsDict[5].DownCandleBrush.IsFrozen) { BasketsDict[5].DownCandleBrush = BasketsDict[5].DownCandleBrush.Clone(); BasketsDict[5].DownCandleBrush.Freeze(); } } }
        [Browsable(false)]
        public string BasFiveDownCandleBrushSerialize { get { return Serialize.BrushToString(BasketsDict[5].DownCandleBrush); } set { BasketsDict[5].DownCandleBrush = Serialize.StringToBrush(value); } }
        [XmlIgnore]
        [Display(Name="Border", Order=70, GroupName="Basket Five")]
        public Brush BasFiveBorderBrush { get { return BasketsDict[5].BorderBrush; } set { BasketsDict[5].BorderBrush = value; if (BasketsDict[5].BorderBrush != null && BasketsDict[5].BorderBrush.IsFrozen) { BasketsDict[5].BorderBrush = BasketsDict[5].BorderBrush.Clone(); BasketsDict[5].BorderBrush.Freeze(); } } }
        [Browsable(false)]
        public string BasFiveBorderBrushSerialize { get { return Serialize.BrushToString(BasketsDict[5].BorderBrush); } set { BasketsDict[5].BorderBrush = Serialize.StringToBrush(value); } }
        [Display(Name="Border Width", Order=80, GroupName="Basket Five")]
        [Range(0, 4)]
        public int BasFiveBorderWidth { get { return BasketsDict[5].BorderWidth; } set { BasketsDict[5].BorderWidth = value; } }
        [Display(Name = "Draw Label", Order = 90, GroupName = "Basket Five")]
        public bool BasFiveDrawLabel { get { return BasketsDict[5].DrawLabel; } set { BasketsDict[5].DrawLabel = value; } }
        [XmlIgnore]
        [Display(Name = "Label Text Color", Order = 100, GroupName = "Basket Five")]
        public Brush BasFiveLabelTextBrush { get { return BasketsDict[5].LabelTextBrush; } set { BasketsDict[5].LabelTextBrush = value; if (BasketsDict[5].LabelTextBrush != null && BasketsDict[5].LabelTextBrush.IsFrozen) { BasketsDict[5].LabelTextBrush = BasketsDict[5].LabelTextBrush.Clone(); BasketsDict[5].LabelTextBrush.Freeze(); } } }
        [Display(Name = "Draw InfoBox", Order = 110, GroupName = "Basket Five")]
        public bool BasFiveDrawInfoBox { get { return BasketsDict[5].DrawInfoBox; } set { BasketsDict[5].DrawInfoBox = value; } }
        [Browsable(false)]
        public string BasFiveLabelTextBrushSerialize { get { return Serialize.BrushToString(BasketsDict[5].LabelTextBrush); } set { BasketsDict[5].LabelTextBrush = Serialize.StringToBrush(value); } }
        [Display(Name="Opacity", Order = 120, GroupName = "Basket Five")]
        [Range(0, 100)]
        public float BasFiveOpacity { get { return BasketsDict[5].Opacity; } set { BasketsDict[5].Opacity = value; } }
        /// <summary>
        /// Added to the label height in pixels. The text size itself does not change.
        /// </summary>
        [Range(-2, 4)]
        [Display(Name="Label Text Adjustment", Order=10, GroupName="SJ Other Settings")]
        public int LabelTextAdjustment { get; set; }
        /// <summary>
        /// Added to the base label width of 50 pixels, giving widths from 35 to 65.
        /// </summary>
        [Display(Name="Label Width Adjustment", Order=20, GroupName="SJ Other Settings")]
        [Range(-15, 15)]
        public int LabelWidthAdjustment { get; set; }
        /// <summary>
        /// Sets the size of the info box and Impact Mode text, and through it the row height of
        /// font size plus 2.
        /// </summary>
        [Range(8, 20)]
        [Display(Name="InfoBox Font Size", Order=21, GroupName="SJ Other Settings")]
        public int InfoBoxFontSize { get; set; }
        /// <summary>
        /// Added to the base info box width of 120 pixels.
        /// </summary>
        [Display(Name="InfoBox Width Adjustment", Order=22, GroupName="SJ Other Settings")]
        [Range(-20, 200)]
        public int InfoBoxWidthAdjustment { get; set; }
        /// <summary>
        /// Passed unchanged to each basket's index when the index is created in Configure.
        /// </summary>
        [Range(0, 10)]
        [Display(Name = "Filter Ticks N Percent Away", Order = 23, GroupName = "SJ Other Settings")]
        public int IgnoreTicksThresh { get; set; }
        /// <summary>
        /// Passed to each index when it is created. DataLoaded may turn it off for every basket,
        /// and the Impact Mode line shows the resulting state.
        /// </summary>
        [Display(Name = "Impact Mode", Order = 30, GroupName = "SJ Other Settings")]
        public bool ImpactMode { get; set; }
        #endregion

        #region Support Classes
        /// <summary>
        /// Per-basket settings from the property grid plus state built at run time. That state
        /// covers the expanded list, the leg count, the market cap total, the relative sizes, the
        /// extra info box rows, the index instance and the last close.
        /// </summary>
        private class Basket
        {
            public ConcurrentDictionary<string, double> WeightsDict = new ConcurrentDictionary<string, double>();
            /// <summary>
            /// BorderBrush, BorderWidth, DrawLabel and DrawInfoBox are not parameters; they start
            /// as black, 1, true and true.
            /// </summary>
            public Basket(string name, int key, string tickerList, double value, double startingValue, bool show, Brush upCandleBrush, Brush downCandleBrush, Brush labelTextBrush, float opacity)
            {
                this.Value = value;
                this.Key = key;
                this.Show = show;
                this.UpCandleBrush = upCandleBrush;
                this.DownCandleBrush = downCandleBrush;
                this.BorderBrush = Brushes.Black;
                this.BorderWidth = 1;
                this.Opacity = opacity;
                this.DrawLabel = true;
                this.LabelTextBrush = labelTextBrush;
                this.TickerList = tickerList;
                this.DrawInfoBox = true;
                this.Name = name;
                this.RelSizeSpx = 0;
                this.RelSizeNdx = 0;
                this.AdditionalInfoBoxRows = 0;
                this.StartingValue = startingValue;
                this.ExpandedTickerList = "";
            }
            public string TickerList { get; set; }
            /// <summary>
            /// Built in Configure from TickerList after mapping, index expansion and spread
            /// handling. It starts empty.
            /// </summary>
            public string ExpandedTickerList { get; set; }
            /// <summary>
            /// Set only through SetLast, which ignores zero. It stays 0 until a non-zero close
            /// arrives.
            /// </summary>
            public double Last { get; set; }
            public string Name { get; set; }
            public int Key { get; set; }
            public double Value { get; set; }
            public double StartingValue { get; set; }
            /// <summary>
            /// Sum of the market cap lookup over the expanded symbols other than the two reference
            /// symbols, accumulated in Configure.
            /// </summary>
            public double MarketCapAbsForRelSizeOnly { get; set; }
            public bool Show { get; set; }
            public bool DrawInfoBox { get; set; }
            public Brush UpCandleBrush { get; set; }
            public Brush DownCandleBrush { get; set; }
            public Brush BorderBrush { get; set; }
            /// <summary>
            /// Number of '|'-separated legs; two means a spread.
            /// </summary>
            public int LegCount { get; set; }
            public float Opacity { get; set; }
            public int BorderWidth { get; set; }
            public bool DrawLabel { get; set; }
            public Brush LabelTextBrush { get; set; }
            /// <summary>
            /// Percentages set in DataLoaded for eligible baskets. A value of 0 hides the matching
            /// info box row.
            /// </summary>
            public double RelSizeSpx { get; set; }
            public double RelSizeNdx { get; set; }
            /// <summary>
            /// Either 0 or 2. It counts the relative-size rows in the info box height.
            /// </summary>
            public int AdditionalInfoBoxRows { get; set; }
            /// <summary>
            /// The index built in Configure. It supplies the open, high, low and close series, the
            /// weights, the error list and the flags read in DataLoaded.
            /// </summary>
            public sjCapIndexIntradayLibrary GuestIndy { get; set; }
            public void SetLast(double price)
            {
                // A zero price counts as no value, so the previous Last is kept.
                if (price == 0) return;
                Last = price;
            }
        }
        #endregion
    }
}
