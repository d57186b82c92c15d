/*
 * Builds candles for four weighted baskets of instruments in a separate chart panel, driven by
 * each instrument's last-trade prices. Configure reads optional alias and split files from the
 * user data folder and parses each shown basket's tickers and weights into Symbol objects. It also
 * adds one data series per distinct ticker and maps each ticker to the baskets that hold it.
 * OnBarUpdate on the primary series opens a new SjBars candle per visible basket at each new bar.
 * OnMarketData then routes each trade from an added series to every basket holding that ticker,
 * which rescales the price and extends the candle at the primary's current bar. OnCalculateMinMax
 * and OnRender read those per-basket series to fit the price scale and draw candles, right-edge
 * price labels and stacked weight boxes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Media;
using System.Windows.Threading;
using System.Xml.Serialization;
using NinjaTrader.Cbi;
using NinjaTrader.Core;
using NinjaTrader.Data;
using NinjaTrader.Gui;
using NinjaTrader.Gui.Chart;
using NinjaTrader.NinjaScript;
using NinjaTrader.NinjaScript.AddOns;
using NinjaTrader.NinjaScript.DrawingTools;

namespace NinjaTrader.NinjaScript.Indicators.IxtaBex
{
		/// <summary>
		/// The group names match the GroupName of each basket's properties, so the property grid
		/// lists the baskets in key order.
		/// </summary>
		[CategoryOrder("Basket One", 1)]
		[CategoryOrder("Basket Two", 2)]
		[CategoryOrder("Basket Three", 3)]
		[CategoryOrder("Basket Four", 4)]
		public class sjCustomWeightedIntraday : Indicator
		{
		/// <summary>
		/// Messages gathered during setup and loading; while any exist, OnBarUpdate draws them in
		/// the panel centre and does no other work.
		/// </summary>
		private List<string> AppErrors = new List<string>();
		/// <summary>
		/// Keys of baskets with Show set; only these get a candle series, and only these are reset,
		/// scaled and drawn.
		/// </summary>
		private List<int> VisibleBaskets = new List<int>();
		/// <summary>
		/// Keys of shown baskets that draw a price label at the right edge.
		/// </summary>
		private List<int> LabelBaskets = new List<int>();
		/// <summary>
		/// Keys of shown baskets that draw a weight box; kept sorted so the boxes stack from top to
		/// bottom by key.
		/// </summary>
		private List<int> InfoBoxBaskets = new List<int>();
		
		/// <summary>
		/// Basket key (1 to 4) to basket. It is filled in SetDefaults so the public properties
		/// below have an object to read and write from the start.
		/// </summary>
		private Dictionary<int, Basket> BasketsDict = new Dictionary<int, Basket>();
		/// <summary>
		/// Stripped ticker to the keys of every shown basket holding it, so one trade can feed
		/// several baskets; each key appears at most once per ticker.
		/// </summary>
		private Dictionary<string, List<int>> ProcessDict = new Dictionary<string, List<int>>();
		/// <summary>
		/// Ticker to its split date and multiplier from the splits file; the first valid line for a
		/// ticker wins.
		/// </summary>
		private Dictionary<string, Split> SplitsDict = new Dictionary<string, Split>();
		/// <summary>
		/// Built on the primary bars in DataLoaded and used by OnMarketData to drop trades outside
		/// the session.
		/// </summary>
		private SessionIterator sessionIterator;
		
		private Brush axisColor;
		
		private bool isFirstBar = true;
		/// <summary>
		/// Index of the primary bar whose candles were last opened. It stays -1 until the first
		/// primary bar, and OnMarketData, OnCalculateMinMax and OnRender check it before doing any
		/// work.
		/// </summary>
		private int activeBar = -1;
		/// <summary>
		/// True only until the first primary bar has been handled; that bar's candles open at each
		/// basket's starting value.
		/// </summary>
		private bool isFirstTick = true;
		/// <summary>
		/// Created on the chart's dispatcher in State.Active and stopped in State.Terminated.
		/// </summary>
		private DispatcherTimer Timer;

		/// <summary>
		/// Each state does one setup step. SetDefaults creates the baskets, Configure parses files
		/// and settings and adds data series, DataLoaded creates the candle series, Active starts
		/// the timer, Terminated stops it and Historical checks tick replay.
		/// </summary>
		protected override void OnStateChange()
		{
			if (State == State.SetDefaults)
			{
				Description									= @"Enter the description for your new custom Indicator here.";
				Name										= "sjCustomWeightedIntraday";
				// Candle prices come from OnMarketData; OnBarUpdate only has to notice each new
				// primary bar.
				Calculate				= Calculate.OnEachTick;
				IsOverlay					= false;
				DisplayInDataBox			= true;
				DrawOnPricePanel			= false;
				DrawHorizontalGridLines		= true;
				DrawVerticalGridLines		= true;
				PaintPriceMarkers			= true;
				ScaleJustification			= NinjaTrader.Gui.Chart.ScaleJustification.Right;
				// Processing continues while the chart is not in view, so candles keep up with
				// every trade.
				IsSuspendedWhileInactive	= false;

				LabelTextAdjustment = 0;
				LabelWidthAdjustment = 0;
				InfoBoxWidthAdjustment = 0;
				InfoBoxFontSize = 12;
				// When true, short legs are offset at initialization so a long/short basket starts
				// at its starting value; see Basket.ProcessTick.
				ForceSpreadsToStartValue = true;
				
				//Set Defaults for 4 Baskets, note, accessors the use BasketsDic to avoid redundant properties
				
				BasketsDict.Add(1, new Basket(
					"Basket One",
					1,
					"MSFT,AAPL",
					"50,50",
					1000,
					true,
					Brushes.Green,
					Brushes.Red,
					Brushes.White,
					1
				));
				
				// Arguments are name, key, tickers, weights, starting value, shown, up, down and
				// label text brushes, then an opacity of 1. Basket four below starts hidden, so
				// only the first three are parsed and drawn by default.
				BasketsDict.Add(2, new Basket(
					"Basket Two",
					2,
					"SPY,SHY",
					"60,40",
					1000,
					true,
					Brushes.Yellow,
					Brushes.Gray,
					Brushes.Black,
					1
				));
				
				BasketsDict.Add(3, new Basket(
					"Basket Three",
					3,
					"FB,AAPL,NFLX,GOOG,GOOGL",
					"20,20,20,20,20",
					1000,
					true,
					Brushes.Blue,
					Brushes.Black,
					Brushes.White,
					1
				));
				
				BasketsDict.Add(4, new Basket(
					"Basket Four",
					4,
					"XLE,XLF",
					"40,60",
					1000,
					false,
					Brushes.DarkGray,
					Brushes.Black,
					Brushes.White,
					1
				));
			}
			
			else if (State == State.Configure) {
				// Lists and drawn messages are emptied before being rebuilt below, so nothing from
				// an earlier pass remains.
				ClearOutputWindow();
				AppErrors.Clear();
				VisibleBaskets.Clear();
				LabelBaskets.Clear();
				InfoBoxBaskets.Clear();
				RemoveDrawObject("app-errors");
				RemoveDrawObject("license-errors");
				
				// Also called on every timer tick; OnBarUpdate shows sjUtilities.LicenseErrors
				// ahead of all other output whenever that list is non-empty.
				sjUtilities.LicenseCheckAsync(this.Name);
				
				// Tickers already given a data series in this pass, so a ticker shared by two
				// baskets is added only once.
				List<string> addedSymbols = new List<string>();

				
				// Map common symbols to liquid ones
				var symbols = new Dictionary<string, string>();
				
				// The file read is retried for up to 400 ms. An IOException is logged and followed
				// by a 100 ms pause, so at most about four attempts fit. The loop ends on the
				// first pass that either reads the file or finds it absent.
				bool symbolsRead = false;
				var start = DateTime.UtcNow;
				
				while (DateTime.UtcNow - start < TimeSpan.FromMilliseconds(400))
				{
					try
					{
						if (File.Exists(Globals.UserDataDir + "sj-symbols.txt") && !symbolsRead)
						{
							/*
								CMCT=CMC
								STI=SNV
							*/
							foreach (var line in File.ReadAllLines(Globals.UserDataDir + "sj-symbols.txt"))
							{
								var pair = line.Split(new char[]{'='});
								// Each line is "FROM=TO". A line without '=', such as a blank one,
								// is skipped, and a repeated FROM keeps its first mapping.
								if(pair.Length > 1 && !symbols.ContainsKey(pair[0]))
									symbols.Add(pair[0], pair[1]);
							}
							
							symbolsRead = true;
						}
						// Reached after a successful read or when the file does not exist; in both
						// cases there is no retry.
						break;
					}
					catch(IOException ex)
					{
						NinjaTrader.NinjaScript.NinjaScript.Log("IxtaBex Error: " + ex, LogLevel.Error);
						Thread.Sleep(100);
					}
				}
				
				
				//Splits
				bool splitsRead = false;
				// Same 400 ms retry scheme as the alias file, with the timer restarted.
				start = DateTime.UtcNow;
				
					while (DateTime.UtcNow - start < TimeSpan.FromMilliseconds(400))
					{
						try
						{
							if (File.Exists(Globals.UserDataDir + "sj-splits.txt") && !splitsRead)
							{
								/*
									AAPL,08/31/2020 16:00,4
								*/
								foreach (var line in File.ReadAllLines(Globals.UserDataDir + "sj-splits.txt"))
								{
									// Each line is "TICKER,date time,multiplier"; a date that
									// fails to parse is shown on the chart and that line is
									// skipped. A line with fewer fields, such as a blank one, a
									// bad multiplier or a repeated TICKER is skipped too.
									var lineParts = line.Split(new char[]{','});
									if(lineParts.Length < 3)
										continue;
									// DateTime.TryParse follows the current culture's date format.
									var success = DateTime.TryParse(lineParts[1], out DateTime splitDate);
									
									if(!success)
									{
										AppErrors.Add($"IxtaBex Error: Symbol '{lineParts[0]}' has an invalid split date. Use this format: '08/31/2020 16:00'. Note the Military time and no AM or PM.");
									}
									else if(double.TryParse(lineParts[2], out double multiplier) && !SplitsDict.ContainsKey(lineParts[0]))
									{
										// A multiplier that fails double.TryParse leaves the
										// ticker without a split, and no message is added.
										SplitsDict.Add(lineParts[0], new Split(splitDate, multiplier));
									}
								}
								splitsRead = true;
							}
							break;
						}
						catch(IOException ex)
						{
							NinjaTrader.NinjaScript.NinjaScript.Log("IxtaBex Error: " + ex, LogLevel.Error);
							Thread.Sleep(100);
						}
					}
				
				
				// Baskets are visited in key order 1 to 4. Any validation error below returns from
				// Configure, so the remaining baskets are not set up, and the message then
				// replaces all drawing.
				foreach(KeyValuePair<int, Basket> item in BasketsDict)
				{
					if(item.Value.Show)
					{
						// A shown basket with an empty ticker list stops setup with a message.
						if(item.Value.TickerList == "")
						{
							AppErrors.Add($"IxtaBex Error: Please enter some symbols into the preferences.");
							return;
						}
						
						VisibleBaskets.Add(item.Key);
						if(item.Value.DrawInfoBox)
						{
							InfoBoxBaskets.Add(item.Key);
							// Re-sorting after each add keeps the boxes in key order.
							InfoBoxBaskets = InfoBoxBaskets.OrderBy(i => i).ToList();
						}
						
						if(item.Value.DrawLabel)
						{
							LabelBaskets.Add(item.Key);
						}
						
						var tickerList = item.Value.TickerList;
						// Aliases from sj-symbols.txt are swapped in over the whole list, before it
						// is split, only where they stand as a whole ticker.
						foreach(var alias in symbols)
						{
							// The lookarounds reject a match inside a longer ticker or next to a
							// dot, so an alias for AB leaves ABC and AB.X alone. The match
							// evaluator inserts the replacement text literally.
							tickerList = Regex.Replace(tickerList, @"(?<![\w.])" + Regex.Escape(alias.Key) + @"(?![\w.])", match => alias.Value);
						}
						
						// Doubled or trailing commas give empty entries, which are dropped;
						// tickers are trimmed and upper-cased, so " abc ," becomes "ABC".
						var commaSeparatedTickerList = tickerList.Split(new char[]{ ',' }, StringSplitOptions.RemoveEmptyEntries);
						List<string> listTickerList = new List<string>(commaSeparatedTickerList.Select(element => element.Trim().ToUpper()).ToArray());
						
						// Weights are only trimmed here; they are converted to numbers when each
						// Symbol is built.
						var commaSeparatedWeightsList = item.Value.WeightsList.Split(new char[]{ ',' }, StringSplitOptions.RemoveEmptyEntries);
						List<string> listWeightsList = new List<string>(commaSeparatedWeightsList.Select(element => element.Trim()).ToArray());
						
						// The 15-symbol limit is counted after aliasing and empty-entry removal.
						if(listTickerList.Count > 15)
						{
							AppErrors.Add($"IxtaBex Error: The maximum number of symbols is 15 per Basket. Please open your preferences and remove some symbols from {item.Value.Name}");
							return;
						}
							
						// Tickers and weights pair by position, so their counts must match
						// exactly.
						if(listTickerList.Count != listWeightsList.Count)
						{
							AppErrors.Add($"IxtaBex Error: Basket {item.Key} has {listTickerList.Count} symbols and {listWeightsList.Count} weights. Please adjust your preferences so they match.");
							return;
						}
						
						int i = 0;
						foreach(string ticker in listTickerList)
						{
							// A leading '-' marks a short leg with direction -1. The dashes are
							// trimmed before the ticker is used as a key or a series name.
							int direction = listTickerList[i][0] == '-' ? -1 : 1;
							string strippedTicker = listTickerList[i].TrimStart(new Char[]{ '-' });
							item.Value.Symbols.Add(strippedTicker, new Symbol(strippedTicker, Convert.ToDouble(listWeightsList[i]) * .01, direction, item.Value.Value));
							// Split data is copied onto the Symbol so ProcessTick can rescale its
							// prices after the split date.
							if(SplitsDict.ContainsKey(strippedTicker))
							{
								item.Value.Symbols[strippedTicker].SplitDate = SplitsDict[strippedTicker].SplitDate;
								item.Value.Symbols[strippedTicker].SplitMultiplier = SplitsDict[strippedTicker].SplitMultiplier;
								item.Value.Symbols[strippedTicker].HasSplit = true;
							}
							
							if(!addedSymbols.Contains(strippedTicker))
							{
								// Series are added in first-seen order across all baskets;
								// OnMarketData later identifies them by Instrument.FullName, not
								// by index.
								AddDataSeries(strippedTicker);
								addedSymbols.Add(strippedTicker);
							}
							
							// The ticker maps to every basket that holds it, without repeating a
							// key.
							if(ProcessDict.ContainsKey(strippedTicker))
							{
								if(!ProcessDict[strippedTicker].Contains(item.Key))
								{
									ProcessDict[strippedTicker].Add(item.Key);
								}
							}
							else
							{
								var tempList = new List<int>();
								tempList.Add(item.Key);
								ProcessDict.Add(strippedTicker, tempList);
							}
							i++;
						}
					}
				}
				addedSymbols.Clear();
			}
			
			else if (State == State.DataLoaded)
			{	
				// The iterator follows the primary series' sessions; OnMarketData filters every
				// trade through it.
				sessionIterator = new SessionIterator(Bars);
				foreach(KeyValuePair<int, Basket> item in BasketsDict)
				{
					if(item.Value.Show)
					{						
						// Hidden baskets get no series. Infinite look-back keeps the SjBars of
						// every bar, which ProcessTick, OnCalculateMinMax and OnRender read by
						// absolute bar index.
						BasketsDict[item.Key].SjSeries = new Series<SjBars>(this, MaximumBarsLookBack.Infinite);
					}
				}
			}
			else if (State == State.Active)
			{
				//alerts Timer is started after the chartcontrol has loaded;
				if(Timer != null || ChartControl == null)
				{
					// Only one timer per instance, and none when there is no chart.
					return;
				}
				// A DispatcherTimer raises Tick on the thread of the dispatcher it was created on,
				// so it is built on the chart's dispatcher.
				ChartControl.Dispatcher.InvokeAsync((() =>
				{
					Timer = new DispatcherTimer();
					// 165000 ms makes the check run every 2 minutes 45 seconds.
					Timer.Interval = TimeSpan.FromMilliseconds(165000);
					Timer.Tick += new EventHandler(TimerEventProcessor);
					Timer.IsEnabled = true;
				}));
			}
			else if(State == State.Terminated)
			{
				// Disabling stops further ticks before the reference is dropped.
				if (Timer != null)
				{
					Timer.IsEnabled = false;
					Timer = null;
				}
			}
			else if(State == State.Historical)
			{
				if(ChartControl != null)
				{
					axisColor = ChartControl.Properties.AxisPen.Brush;
				}
				
				// The primary series must use tick replay. Otherwise the message is queued and
				// OnBarUpdate shows only that text.
				if(IsTickReplays[0] == false)
				{
					AppErrors.Add("IxtaBex Error: Please Enable Tick Replay: Go to Tools > Options > Market Data and check the box labeled \"Show Tick Replay\". Then double click the main instrument in your chart and check the box labeled Tick Replay.");
					Log("IxtaBex Error: Please enable Tick Replay", NinjaTrader.Cbi.LogLevel.Error);
					return;
				}
			}
		}
		
		/// <summary>
		/// Repeats the check started in Configure at each timer interval.
		/// </summary>
		private void TimerEventProcessor(Object myObject, EventArgs myEventArgs) {
			sjUtilities.LicenseCheckAsync(this.Name);
		} 
		
		/// <summary>
		/// Feeds each trade on an added series into the current candle of every basket that holds
		/// that instrument.
		/// </summary>
		protected override void OnMarketData(MarketDataEventArgs e)
		{
			 // Trades outside the primary session are dropped.
			 if(!sessionIterator.IsInSession(e.Time, true, true)) return;
			
			// Only added series carry basket prices; events from the primary series are ignored.
			if(BarsInProgress < 1)
				return;
			
			// Nothing is recorded until OnBarUpdateHandler has opened the first candles.
			if(activeBar < 0)
				return;
			
			if(e.MarketDataType == MarketDataType.Last)
			{
				// Instrument here belongs to the series that raised the event. The price goes into
				// the primary's current bar, CurrentBars[0], so all legs build the same candle.
				foreach(int basket in ProcessDict[Instrument.FullName])
				{
					BasketsDict[basket].ProcessTick(Instrument.FullName, e.Price, CurrentBars[0], ForceSpreadsToStartValue, e.Time);
				}
			}
		}
			
		/// <summary>
		/// License messages take precedence over setup messages, and either one stops all candle
		/// work for this call.
		/// </summary>
		protected override void OnBarUpdate()
		{
			if (sjUtilities.LicenseErrors.Count > 0)
			{
				Draw.TextFixed(this, "license-errors", string.Join("\n", sjUtilities.LicenseErrors), TextPosition.Center, ChartControl.Properties.ChartText, ChartControl.Properties.LabelFont, Brushes.Blue, Brushes.Transparent, 0);
				return;
			}
			
			if (AppErrors.Count > 0)
			{
				Draw.TextFixed(this, "app-errors", string.Join("\n", AppErrors), TextPosition.Center, ChartControl.Properties.ChartText, ChartControl.Properties.LabelFont, ChartControl.Properties.ChartText, Brushes.Transparent, 0);
				return;
			}

			try
			{
				// Any exception from the handler becomes a persistent message. Since AppErrors is
				// then non-empty, later calls only redraw it until the data is reloaded.
				OnBarUpdateHandler();
			}
			catch (Exception)
			{
				AppErrors.Add("IxtaBex Error: Data out of sequence. Press F5 and we'll reload data and try again.");
				Draw.TextFixed(this, "app-errors", string.Join("\n", AppErrors), TextPosition.Center, ChartControl.Properties.ChartText, ChartControl.Properties.LabelFont, ChartControl.Properties.ChartText, Brushes.Transparent, 0);
				return;
			}
		}
				
		/// <summary>
		/// Opens a new candle for each visible basket when the primary series moves to a new bar;
		/// prices are added later by OnMarketData.
		/// </summary>
		private void OnBarUpdateHandler()
		{
			// Only the primary series decides when bars begin.
			if (BarsInProgress > 0)
				return;
			
			if(CurrentBar < 0)
				return;
			
			// The candle must exist at this index before any trade of the bar is routed to it,
			// because ProcessTick writes into SjSeries at CurrentBars[0].
			if(CurrentBar > activeBar)
			{
				//reset the basket when we start a new bar
				foreach(int basket in VisibleBaskets)
				{
					// A fresh SjBars has all prices at zero and IsFirstTick set, so the first
					// price it receives opens it.
					BasketsDict[basket].SjSeries[0] = new SjBars();
					
					//initialize a new bar
					if(isFirstTick)
					{
						BasketsDict[basket].SjSeries[0].Open = BasketsDict[basket].Value;
						BasketsDict[basket].SjSeries[0].High = BasketsDict[basket].Value;
						BasketsDict[basket].SjSeries[0].Low = BasketsDict[basket].Value;
						BasketsDict[basket].SjSeries[0].Close = BasketsDict[basket].Value;
						BasketsDict[basket].SjSeries[0].IsFirstTick = false;
					}
					else if(Bars.IsFirstBarOfSession)
					{
						// On the first bar of a session every symbol's last price is zeroed.
						// BasketLast then returns 0, which SjBars ignores, so the candle stays
						// empty until each symbol has traded again. It then opens at that first
						// full price rather than at the prior close.
						BasketsDict[basket].SetOpensToZero();
					}
					else if(BasketsDict[basket].SjSeries[1].Close != 0)
					{
						// Otherwise the new candle opens flat at the previous close, so bars join
						// with no gap. IsFirstTick is cleared so the next tick extends it instead
						// of resetting it. After a bar without a basket price the new candle
						// waits for its first price.
						BasketsDict[basket].SjSeries[0].Open = BasketsDict[basket].SjSeries[1].Close;
						BasketsDict[basket].SjSeries[0].High = BasketsDict[basket].SjSeries[1].Close;
						BasketsDict[basket].SjSeries[0].Low = BasketsDict[basket].SjSeries[1].Close;
						BasketsDict[basket].SjSeries[0].Close = BasketsDict[basket].SjSeries[1].Close;
						BasketsDict[basket].SjSeries[0].IsFirstTick = false;
					}
				}
			
				// Recording the index means later ticks of the same bar skip the reset.
				activeBar = CurrentBar;
				
				if(isFirstTick)
				{
					isFirstTick = false;
				}
			}
        }
		
		/// <summary>
		/// Widens the scale found by the base call so it covers every visible basket's candle highs
		/// and lows on the bars in view. Zero values are empty candles and are skipped. Nothing is
		/// added until the primary series has reached bar index 5.
		/// </summary>
		public override void OnCalculateMinMax()
		{
			base.OnCalculateMinMax();
			
			if (activeBar < 5 || 
				ChartControl == null ||
				Bars == null)
				return;
		
			foreach(int basket in VisibleBaskets)
			{
				double maxVal = 0, minVal = 0, val = 0;
				
				for (int idx = ChartBars.FromIndex; idx <= ChartBars.ToIndex; idx++)	// Loop through all bars on the chart
				{
					if(BasketsDict[basket].SjSeries.IsValidDataPointAt(idx))
					{				
						val = BasketsDict[basket].SjSeries.GetValueAt(idx).High;
						if (val != 0 && val > MaxValue)				// Then perform your comparison...
							MaxValue = val;
						
						val = BasketsDict[basket].SjSeries.GetValueAt(idx).Low;
						if (val != 0 && val < MinValue)				// Then perform your comparison...
							MinValue = val;
					}
				}
			}
		}
			
		/// <summary>
		/// Draws candles for every visible basket, then right-edge labels, then the stacked weight
		/// boxes, all only after the primary series has reached bar index 2.
		/// </summary>
		protected override void OnRender(ChartControl chartControl, ChartScale chartScale)
		{
			if (Bars == null 
				|| ChartControl == null
				|| (activeBar < 2)
				)
				return;

			base.OnRender(chartControl, chartScale);

			// One pixel narrower than the platform's bar width, so neighbouring candles do not
			// touch.
			int barWidth = chartControl.GetBarPaintWidth(chartControl.BarsArray[0]) - 1;
			
			foreach(int basket in VisibleBaskets)
			{
				for (int idx = ChartBars.FromIndex; idx <= ChartBars.ToIndex; idx++)	// Loop through all bars on the chart
				{
					int x = chartControl.GetXByBarIndex(ChartBars, idx);
					// Bars with no stored candle are skipped.
					if(BasketsDict[basket].SjSeries.IsValidDataPointAt(idx))
					{
						drawCandle(
							BasketsDict[basket].SjSeries.GetValueAt(idx).Open,
							BasketsDict[basket].SjSeries.GetValueAt(idx).High,
							BasketsDict[basket].SjSeries.GetValueAt(idx).Low,
							BasketsDict[basket].SjSeries.GetValueAt(idx).Close,
							BasketsDict[basket].UpCandleBrush,
							BasketsDict[basket].DownCandleBrush,
							BasketsDict[basket].BorderBrush,
							BasketsDict[basket].BorderWidth,
							BasketsDict[basket].Opacity,
							barWidth, x, chartControl, chartScale
						);
					}
				}
			}
			
			// Labels are drawn after every candle, so they sit on top.
			foreach(int labelBasket in LabelBaskets)
			{
				// A basket with no candle at the right edge gets no label; the others still do.
				if(!BasketsDict[labelBasket].SjSeries.IsValidDataPointAt(ChartBars.ToIndex))
				{
					continue;
				}
				
				// The label shows the close of the rightmost bar in view, formatted to two
				// decimals, so 1012.3 shows as 1012.30. The up-candle brush is its background
				// whatever the candle's direction.
				double close = BasketsDict[labelBasket].SjSeries.GetValueAt(ChartBars.ToIndex).Close;

				drawLabel(
					close,
					$"{close:0.00}",
					LabelTextAdjustment,
					LabelWidthAdjustment,
					BasketsDict[labelBasket].LabelTextBrush,
					BasketsDict[labelBasket].UpCandleBrush,
					Brushes.Black,
					chartControl, chartScale);
			}
			
			// Boxes start 20 px below the panel top; each adds its height plus 3 px to this
			// offset.
			int yAdjustment = 20;
			// The extra height covers the heading row. At font size 12 this is 20 px.
			int heightAdjustment = InfoBoxFontSize + 8;
			
			foreach(int infoBoxBasket in InfoBoxBaskets)
			{
				// One row per weight plus any extra rows, each font size + 2 px, plus 5 px padding
				// and the heading. At size 12 with two weights this is 2 × 14 + 5 + 20 = 53 px, so
				// the next box starts at 20 + 53 + 3 = 76.
				var infoBoxHeight = ((BasketsDict[infoBoxBasket].WeightsDict.Count + BasketsDict[infoBoxBasket].AdditionalInfoBoxRows) 
					* (InfoBoxFontSize + 2)) + 5 + heightAdjustment;
				
				drawInfoBox(BasketsDict[infoBoxBasket].Name, BasketsDict[infoBoxBasket].WeightsDict, BasketsDict[infoBoxBasket].UpCandleBrush, Brushes.Black, BasketsDict[infoBoxBasket].LabelTextBrush,
					1, 1.0f, yAdjustment, InfoBoxWidthAdjustment, InfoBoxFontSize, infoBoxHeight, BasketsDict[infoBoxBasket].RelSizeSpx, BasketsDict[infoBoxBasket].RelSizeNdx, chartControl, chartScale);
				
				yAdjustment += infoBoxHeight + 3;
			}
        }
		
		/// <summary>
		/// Draws one candle centred at x: a body filled by direction with a border, or a single
		/// line when open equals close, and wicks only where the high or low lies beyond the body.
		/// </summary>
		private void drawCandle(
			double o, double h, double l, double c, 
			Brush upCandleBrush, Brush downCandleBrush, 
			Brush borderBrush, 
			int borderWidth, float opacity,
			int barWidth, int x, 
			ChartControl chartControl, ChartScale chartScale
		)
		{
			var startPoint = new SharpDX.Vector2();
			var endPoint = new SharpDX.Vector2();
			var candle = new SharpDX.RectangleF();

			using (var borderBrushDx = borderBrush.ToDxBrush(RenderTarget))
			{
				// no change
				if (o == c)
				{
					// A flat candle is a horizontal line one bar wide at the close, drawn with the
					// border brush.
					startPoint.X = x - barWidth * 0.5f;
					startPoint.Y = chartScale.GetYByValue(c);
					endPoint.X = x + barWidth * 0.5f;
					endPoint.Y = chartScale.GetYByValue(c);
					RenderTarget.DrawLine(startPoint, endPoint, borderBrushDx, borderWidth);
				}
				else
				{
					candle.X = x - barWidth * 0.5f;
					// Screen Y grows downward, so the body's top edge is the Y of the higher of
					// open and close; with o = 1000 and c = 1010, the top is at 1010's Y.
					candle.Y = chartScale.GetYByValue(Math.Max(c, o));
					candle.Width = barWidth;
					candle.Height = Math.Abs(chartScale.GetYByValue(o) - chartScale.GetYByValue(c));

					// Close above open fills with the up brush; otherwise the down brush. Both use
					// the basket's opacity.
					if (c > o)
					{
						using (var upCandleBrushDx = upCandleBrush.ToDxBrush(RenderTarget))
						{
							upCandleBrushDx.Opacity = opacity;
							RenderTarget.FillRectangle(candle, upCandleBrushDx);
						}
					}
					else
					{
						using (var downCandleBrushDx = downCandleBrush.ToDxBrush(RenderTarget))
						{
							downCandleBrushDx.Opacity = opacity;
							RenderTarget.FillRectangle(candle, downCandleBrushDx);
						}
					}

					// The border is drawn after the fill so it stays visible.
					RenderTarget.DrawRectangle(candle, borderBrushDx, borderWidth);
				}

				// The upper wick runs from the high down to the top of the body.
				if (h > Math.Max(o, c))
				{
					startPoint.X = x;
					startPoint.Y = chartScale.GetYByValue(h);
					endPoint.X = x;
					endPoint.Y = chartScale.GetYByValue(Math.Max(o, c));
					RenderTarget.DrawLine(startPoint, endPoint, borderBrushDx, borderWidth);
				}

				// The lower wick runs from the low up to the bottom of the body.
				if (l < Math.Min(o, c))
				{
					startPoint.X = x;
					startPoint.Y = chartScale.GetYByValue(l);
					endPoint.X = x;
					endPoint.Y = chartScale.GetYByValue(Math.Min(o, c));
					RenderTarget.DrawLine(startPoint, endPoint, borderBrushDx, borderWidth);
				}
			}
			
		}
		
		
		/// <summary>
		/// Draws a price tag against the right edge of the canvas: a five-sided arrow pointing
		/// left, centred on the price, with the text inside.
		/// </summary>
		private void drawLabel(double price, string labelText, int fontSizeAdjust, int labelWidthAdjust, Brush textBrush, Brush backBrush, Brush borderBrush, 
			ChartControl chartControl, ChartScale chartScale)
        {
			var properties = chartControl.Properties;
			
			// Aliased mode keeps the outline's straight edges sharp. Per-primitive mode is
			// restored before the text is drawn.
			RenderTarget.AntialiasMode = SharpDX.Direct2D1.AntialiasMode.Aliased;			
			// A 70 px right margin is set on the chart at every call, so the last bars leave room
			// for the tag.
			properties.BarMarginRight = 70;
			
			// Padding in px
			float infoBoxHeight = (float)properties.LabelFont.Size + fontSizeAdjust + 6;
			// Height is the chart label font size plus the adjustment plus 6 px, e.g. 12 + 0 + 6 =
			// 18. Width is 50 px plus the adjustment, so 35 to 65 px within its range.
			float infoBoxWidth = 50 + labelWidthAdjust;
					
			// A and B are the top-right and bottom-right corners at the canvas edge, C and E the
			// bottom-left and top-left corners of the body. D is the tip, 6 px further left at
			// mid-height.
			SharpDX.Vector2 A = new SharpDX.Vector2(chartControl.CanvasRight, chartScale.GetYByValue(price) - infoBoxHeight / 2f);
			SharpDX.Vector2 B = new SharpDX.Vector2(A.X, A.Y + infoBoxHeight);
			SharpDX.Vector2 C = new SharpDX.Vector2(chartControl.CanvasRight - infoBoxWidth, A.Y + infoBoxHeight);
			SharpDX.Vector2 D = new SharpDX.Vector2(C.X - 6, A.Y + infoBoxHeight / 2);
			SharpDX.Vector2 E = new SharpDX.Vector2(C.X, A.Y);
			
			var textBrushDx = textBrush.ToDxBrush(RenderTarget);
			var borderBrushDx = borderBrush.ToDxBrush(RenderTarget);
			var backBrushDx = backBrush.ToDxBrush(RenderTarget);
						
			// The figure must be ended and the sink closed before the geometry can be filled.
			var myPathGeometry = new SharpDX.Direct2D1.PathGeometry(Core.Globals.D2DFactory);
			var sink = myPathGeometry.Open();
			sink.BeginFigure(A, SharpDX.Direct2D1.FigureBegin.Filled);
			sink.AddLine(new SharpDX.Vector2(B.X, B.Y));
			sink.AddLine(new SharpDX.Vector2(C.X, B.Y));
			sink.AddLine(new SharpDX.Vector2(D.X, D.Y));
			sink.AddLine(new SharpDX.Vector2(E.X, E.Y));
			sink.EndFigure(SharpDX.Direct2D1.FigureEnd.Closed);
			sink.Close();
			sink.Dispose();
			
			// The outline is drawn as five separate lines after the fill, so it stays visible.
			RenderTarget.FillGeometry(myPathGeometry, backBrushDx);
			myPathGeometry.Dispose();
			backBrushDx.Dispose();
			
			RenderTarget.DrawLine(A, B, borderBrushDx, 1);
			RenderTarget.DrawLine(B, C, borderBrushDx, 1);
			RenderTarget.DrawLine(C, D, borderBrushDx, 1);
			RenderTarget.DrawLine(D, E, borderBrushDx, 1);
			RenderTarget.DrawLine(E, A, borderBrushDx, 1);
			borderBrushDx.Dispose();
					

			RenderTarget.AntialiasMode = SharpDX.Direct2D1.AntialiasMode.PerPrimitive;
			
			// The text is laid out in a box from C's X to the right edge, starting 2 px below the
			// top.
			using (var factory = new SharpDX.DirectWrite.Factory())
			using (var textFormat = new SharpDX.DirectWrite.TextFormat(factory, "arial", (float)properties.LabelFont.Size))
			{
				RenderTarget.DrawText(labelText, textFormat, new SharpDX.RectangleF( C.X, E.Y + 2, A.X - E.X, B.Y - A.Y), textBrushDx);
				textBrushDx.Dispose();
			}
        }
		
		/// <summary>
		/// Draws a box at the panel's top-left with the basket name as a heading. One row per
		/// ticker follows, with its signed weight as a percentage, then optional REL.SPX and
		/// REL.NDX rows. Callers supply the height and the vertical offset that stacks the boxes.
		/// </summary>
		private void drawInfoBox(string headingText, Dictionary<string, double> weights, Brush backBrush, Brush borderBrush, Brush textBrush, int borderWidth, float opacity,
			int yAdjustment, int widthAdjustment, int infoBoxFontSize, float height, double relSpxWeight, double relNdxWeight, ChartControl chartControl, ChartScale chartScale)
        {
			var rect = new SharpDX.RectangleF();
			// The box sits 5 px in from the panel's left edge and yAdjustment px below its top,
			// and is 120 px wide plus the adjustment.
			rect.X = ChartPanel.X + 5;
			rect.Y = ChartPanel.Y + yAdjustment;
			rect.Width = widthAdjustment + 120;
			rect.Height = height;

			using (var backBrushDx = backBrush.ToDxBrush(RenderTarget))
            {
				backBrushDx.Opacity = opacity;
                RenderTarget.FillRectangle(rect, backBrushDx);
            }

			using (var borderBrushDx = borderBrush.ToDxBrush(RenderTarget))
            {
                RenderTarget.DrawRectangle(rect, borderBrushDx, borderWidth);
            }
			
			using (var textBrushDx = textBrush.ToDxBrush(RenderTarget))
            {
                using (var factory = new SharpDX.DirectWrite.Factory())
                using (SharpDX.DirectWrite.TextFormat textFormatLeft = new SharpDX.DirectWrite.TextFormat(factory, "courier new", infoBoxFontSize))
                using (SharpDX.DirectWrite.TextFormat textFormatRight = new SharpDX.DirectWrite.TextFormat(factory, "courier new", infoBoxFontSize))
				using (var textFormatBold = new SharpDX.DirectWrite.TextFormat(factory, "courier new", SharpDX.DirectWrite.FontWeight.Bold, 
					SharpDX.DirectWrite.FontStyle.Normal, infoBoxFontSize))
                {
					// Trailing alignment right-aligns the percentages; the heading format centres,
					// and the bold format left-aligns the tickers.
					textFormatLeft.TextAlignment = SharpDX.DirectWrite.TextAlignment.Trailing;
					textFormatRight.TextAlignment = SharpDX.DirectWrite.TextAlignment.Center;
					textFormatBold.TextAlignment = SharpDX.DirectWrite.TextAlignment.Leading;
					
					// The inline rect.Y += 4 moves the drawing position down 4 px and passes that
					// new Y to the heading.
					RenderTarget.DrawText(headingText, textFormatRight, new SharpDX.RectangleF(rect.X, rect.Y += 4, rect.Width, infoBoxFontSize), textBrushDx);
					// Rows are indented 5 px from the box edge.
					rect.X += 5;
					
					//Normal Symbols
					foreach (KeyValuePair<string, double> pair in weights) 
					{
						// Weights carry their direction, so a short leg of 0.4 shows as -40.00%.
						double displayWeight = pair.Value * 100;
												
						// Each row first moves down by font size + 2 px, e.g. 14 px at size 12,
						// matching the row height OnRender uses for the box; the ticker fills the
						// left half.
						RenderTarget.DrawText($"{pair.Key} ", textFormatBold, new SharpDX.RectangleF(rect.X, rect.Y += (infoBoxFontSize + 2), rect.Width / 2, infoBoxFontSize), textBrushDx);
						// The position shifts right by half the width less 10 px for the
						// percentage and shifts back afterwards, so the next row starts at the
						// left again.
						rect.X += (rect.Width / 2) - 10;
						RenderTarget.DrawText($"{Math.Round(displayWeight, 2).ToString("0.00")}%", textFormatLeft, new SharpDX.RectangleF(rect.X, rect.Y, rect.Width / 2, infoBoxFontSize), textBrushDx);
						rect.X -= (rect.Width / 2) - 10;
					}
					
					
					//rel.spx
					if(relSpxWeight != 0)
					{
						RenderTarget.DrawText($"REL.SPX", textFormatBold, new SharpDX.RectangleF(rect.X, rect.Y += (infoBoxFontSize + 2), rect.Width / 2, infoBoxFontSize), textBrushDx);
						rect.X += (rect.Width / 2) - 10;
						RenderTarget.DrawText($"{Math.Round(relSpxWeight, 2).ToString("0.00")}%", textFormatLeft, new SharpDX.RectangleF(rect.X, rect.Y, rect.Width / 2, infoBoxFontSize), textBrushDx);
						rect.X -= (rect.Width / 2) - 10;
					}
					
					
					//rel.ndx
					if(relNdxWeight != 0)
					{
						// Same layout as the REL.SPX row, as the last row of the box.
						RenderTarget.DrawText($"REL.NDX", textFormatBold, new SharpDX.RectangleF(rect.X, rect.Y += (infoBoxFontSize + 2), rect.Width / 2, infoBoxFontSize), textBrushDx);
						rect.X += (rect.Width / 2) - 10;
						RenderTarget.DrawText($"{Math.Round(relNdxWeight, 2).ToString("0.00")}%", textFormatLeft, new SharpDX.RectangleF(rect.X, rect.Y, rect.Width / 2, infoBoxFontSize), textBrushDx);
					}
                }
            }
        }
		
		/// <summary>
		/// Draws a horizontal volume profile at x with one row per price. Each row's width is
		/// BarDistance scaled by its volume relative to pocVol, and the row whose volume equals
		/// pocVol uses the POC brush.
		/// </summary>
		private void drawProfilePrices(Dictionary<double, double> prices, double high, double low, double pocVal, double pocVol,
			Brush profileBrush, Brush borderBrush, Brush profilePocBrush, int borderWidth, float opacity, int x,
			ChartControl chartControl, ChartScale chartScale)
		{
			var borderBrushDx = borderBrush.ToDxBrush(RenderTarget);
			var profileBrushDx = profileBrush.ToDxBrush(RenderTarget);
			float barWidth = chartControl.GetBarPaintWidth(chartControl.BarsArray[0]);
			float maxWidth = ChartControl.Properties.BarDistance;
			
			var rect = new SharpDX.RectangleF();
			rect.X = x - barWidth * 0.5f;
			
			float maxVolume = (float)pocVol;
			// A zero maximum would make every ratio a division by zero, so nothing is drawn.
			if (maxVolume == 0)
			{
				Print("PocVol is 0");
				return;
			}
			
			var pricesCopy = new Dictionary<double, double>(prices);
			float rowHeight = (chartScale.GetYByValue(high) - chartScale.GetYByValue(low)) / pricesCopy.Count;
			
			foreach (KeyValuePair<double, double> pair in pricesCopy)
			{
				rect.Y = chartScale.GetYByValue(pair.Key);
				float volume = (float)pair.Value;
				// Ratio example: volume 50 against a pocVol of 200 gives 0.25, so the row is a
				// quarter of BarDistance wide with fill and border opacity 0.2.
				float ratio = volume / maxVolume;
				rect.Width = maxWidth * ratio;
				rect.Height = rowHeight;
				
				if (maxVolume == volume)
				{
					using (var pocBrushDx = profilePocBrush.ToDxBrush(RenderTarget))
					{
						RenderTarget.FillRectangle(rect, pocBrushDx);
					}
				}
				else
				{
					// Fill opacity follows the ratio, with a floor of 0.01; the border's floor is
					// 0.1.
					profileBrushDx.Opacity = Math.Max(0.01f, 0.8f * ratio);
					RenderTarget.FillRectangle(rect, profileBrushDx);
				}
				
				borderBrushDx.Opacity = Math.Max(0.1f, 0.8f * ratio);
				RenderTarget.DrawRectangle(rect, borderBrushDx, borderWidth);
			}
			
			profileBrushDx.Dispose();
			borderBrushDx.Dispose();
		}
		
		#region Original Properties
        /// <summary>
        /// Every basket property reads and writes the Basket in BasketsDict, so the property grid
        /// and saved workspaces edit the basket objects directly.
        /// </summary>
        [Display(Name="Show Basket One", Order = 1, GroupName = "Basket One")]
		public bool BasOneShow
		{
			get { return BasketsDict[1].Show; }
			set { BasketsDict[1].Show = value;}
		}
		#endregion 
		#region Original Properties
        [Display(Name="Name", Order = 2, GroupName = "Basket One")]
		public string BasOneName
		{
			get { return BasketsDict[1].Name; }
			set { BasketsDict[1].Name = value;}
		}
		
		[Display(Name="Symbols (Comma Separated)", Order = 3, GroupName = "Basket One")]
		public string BasOneTickerList
		{
			get { return BasketsDict[1].TickerList; }
			set { BasketsDict[1].TickerList = value;}
		}
		
		[Display(Name="Weights (Comma Separated)", Order = 4, GroupName = "Basket One")]
		public string BasOneWeightsList
		{
			get { return BasketsDict[1].WeightsList; }
			set { BasketsDict[1].WeightsList = value;}
		}
		
		/// <summary>
		/// The starting value is both the first candle's level and the total amount split across
		/// the legs by weight.
		/// </summary>
		[Range(100, 100000)]
		[Display(Name="Starting Value", Order = 5, GroupName = "Basket One")]
		public int BasOneValue
		{
			get { return BasketsDict[1].Value; }
			set { BasketsDict[1].Value = value;}
		}
		
		/// <summary>
		/// Brushes are excluded from XML; the hidden string property beside each one saves and
		/// restores it. A frozen brush passed in is replaced by a frozen clone, so the basket holds
		/// its own instance.
		/// </summary>
		[XmlIgnore]
		[Display(Name = "Up Candle", GroupName="Basket One", Order = 6)]
		public Brush BasOneUpCandleBrush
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
		/// Hidden from the grid; it turns the brush into text for the workspace and back into a
		/// brush on load.
		/// </summary>
		[Browsable(false)]
		public string BasOneUpCandleBrushSerialize
		{
			get { return Serialize.BrushToString(BasketsDict[1].UpCandleBrush); }
			set { BasketsDict[1].UpCandleBrush = Serialize.StringToBrush(value); }
		}
		
		[XmlIgnore]
		[Display(Name = "Down Candle", GroupName="Basket One", Order = 7)]
		public Brush BasOneDownCandleBrush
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
		[Display(Name="Border", GroupName="Basket One", Order = 8)]
		public Brush BasOneBorderBrush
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
		/// Border width in pixels, passed to every line and rectangle of the candle.
		/// </summary>
		[Display(Name="Border Width", GroupName="Basket One", Order = 9), Range(0, 4)] 
		public int BasOneBorderWidth
		{
			get { return BasketsDict[1].BorderWidth; }
			set { BasketsDict[1].BorderWidth = value;}
		}
		
		[Display(Name="Draw Label", Order = 10, GroupName = "Basket One")]
		public bool BasOneDrawLabel
		{
			get { return BasketsDict[1].DrawLabel; }
			set { BasketsDict[1].DrawLabel = value;}
		}
		
		[XmlIgnore]
		[Display(Name="Label Text Color", GroupName="Basket One", Order = 11)]
		public Brush BasOneLabelTextBrush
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
		
		[Display(Name="Draw InfoBox", Order = 12, GroupName = "Basket One")]
		public bool BasOneDrawInfoBox
		{
			get { return BasketsDict[1].DrawInfoBox; }
			set { BasketsDict[1].DrawInfoBox = value;}
		}
		
		
		[Browsable(false)]
		public string BasOneLabelTextBrushSerialize
		{
			get { return Serialize.BrushToString(BasketsDict[1].LabelTextBrush); }
			set { BasketsDict[1].LabelTextBrush = Serialize.StringToBrush(value); }
		}
		#endregion
		#region Original Properties
        /// <summary>
        /// Same pattern as basket one, bound to key 2.
        /// </summary>
        [Display(Name="Show Basket Two", Order = 1, GroupName = "Basket Two")]
		public bool BasTwoShow
		{
			get { return BasketsDict[2].Show; }
			set { BasketsDict[2].Show = value;}
		}
		
		[Display(Name="Name", Order = 2, GroupName = "Basket Two")]
		public string BasTwoName
		{
			get { return BasketsDict[2].Name; }
			set { BasketsDict[2].Name = value;}
		}
		
		[Display(Name="Symbols (Comma Separated)", Order = 3, GroupName = "Basket Two")]
		public string BasTwoTickerList
		{
			get { return BasketsDict[2].TickerList; }
			set { BasketsDict[2].TickerList = value;}
		}
		
		[Display(Name="Weights (Comma Separated)", Order = 4, GroupName = "Basket Two")]
		public string BasTwoWeightsList
		{
			get { return BasketsDict[2].WeightsList; }
			set { BasketsDict[2].WeightsList = value;}
		}
		
		[Range(100, 100000)]
		[Display(Name="Starting Value", Order = 5, GroupName = "Basket Two")]
		public int BasTwoValue
		{
			get { return BasketsDict[2].Value; }
			set { BasketsDict[2].Value = value;}
		}
		
		[Display(Name = "Up Candle", GroupName="Basket Two", Order = 6)]
		[XmlIgnore]
		public Brush BasTwoUpCandleBrush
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
		
		[Display(Name = "Down Candle", GroupName="Basket Two", Order = 7)]
		[XmlIgnore]
		public Brush BasTwoDownCandleBrush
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
		
		[Display(Name="Border", GroupName="Basket Two", Order = 8)]
		[XmlIgnore]
		public Brush BasTwoBorderBrush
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
		
		[Display(Name="Border Width", GroupName="Basket Two", Order = 9), Range(0, 4)] 
		public int BasTwoBorderWidth
		{
			get { return BasketsDict[2].BorderWidth; }
			set { BasketsDict[2].BorderWidth = value;}
		}
		
		[Display(Name="Draw Label", Order = 10, GroupName = "Basket Two")]
		public bool BasTwoDrawLabel
		{
			get { return BasketsDict[2].DrawLabel; }
			set { BasketsDict[2].DrawLabel = value;}
		}
		
		[Display(Name="Label Text Color", GroupName="Basket Two", Order = 11)]
		[XmlIgnore]
		public Brush BasTwoLabelTextBrush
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
		
		[Display(Name="Draw InfoBox", Order = 12, GroupName = "Basket Two")]
		public bool BasTwoDrawInfoBox
		{
			get { return BasketsDict[2].DrawInfoBox; }
			set { BasketsDict[2].DrawInfoBox = value;}
		}
		
		
		[Browsable(false)]
		public string BasTwoLabelTextBrushSerialize
		{
			get { return Serialize.BrushToString(BasketsDict[2].LabelTextBrush); }
			set { BasketsDict[2].LabelTextBrush = Serialize.StringToBrush(value); }
		}

		#endregion 
		#region Original Properties
        /// <summary>
        /// Same pattern as basket one, bound to key 3.
        /// </summary>
        [Display(Name="Show Basket Three", Order = 1, GroupName = "Basket Three")]
		public bool BasThreeShow
		{
			get { return BasketsDict[3].Show; }
			set { BasketsDict[3].Show = value;}
		}
		#endregion 
		#region Original Properties
		
		[Display(Name="Name", Order = 2, GroupName = "Basket Three")]
		public string BasThreeName
		{
			get { return BasketsDict[3].Name; }
			set { BasketsDict[3].Name = value;}
		}
		
		[Display(Name="Symbols (Comma Separated)", Order = 3, GroupName = "Basket Three")]
		public string BasThreeTickerList
		{
			get { return BasketsDict[3].TickerList; }
			set { BasketsDict[3].TickerList = value;}
		}
		
		[Display(Name="Weights (Comma Separated)", Order = 4, GroupName = "Basket Three")]
		public string BasThreeWeightsList
		{
			get { return BasketsDict[3].WeightsList; }
			set { BasketsDict[3].WeightsList = value;}
		}
		
		[Display(Name="Starting Value", Order = 5, GroupName = "Basket Three")]
		[Range(100, 100000)]
		public int BasThreeValue
		{
			get { return BasketsDict[3].Value; }
			set { BasketsDict[3].Value = value;}
		}
		
		[XmlIgnore]
		[Display(Name = "Up Candle", GroupName="Basket Three", Order = 6)]
		public Brush BasThreeUpCandleBrush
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
		[Display(Name = "Down Candle", GroupName="Basket Three", Order = 7)]
		public Brush BasThreeDownCandleBrush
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
		[Display(Name="Border", GroupName="Basket Three", Order = 8)]
		public Brush BasThreeBorderBrush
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
		[Display(Name="Border Width", GroupName="Basket Three", Order = 9)] 
		public int BasThreeBorderWidth
		{
			get { return BasketsDict[3].BorderWidth; }
			set { BasketsDict[3].BorderWidth = value;}
		}
		
		[Display(Name="Draw Label", Order = 10, GroupName = "Basket Three")]
		public bool BasThreeDrawLabel
		{
			get { return BasketsDict[3].DrawLabel; }
			set { BasketsDict[3].DrawLabel = value;}
		}
		
		[XmlIgnore]
		[Display(Name="Label Text Color", GroupName="Basket Three", Order = 11)]
		public Brush BasThreeLabelTextBrush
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
		
		[Display(Name="Draw InfoBox", Order = 12, GroupName = "Basket Three")]
		public bool BasThreeDrawInfoBox
		{
			get { return BasketsDict[3].DrawInfoBox; }
			set { BasketsDict[3].DrawInfoBox = value;}
		}
		
		
		[Browsable(false)]
		public string BasThreeLabelTextBrushSerialize
		{
			get { return Serialize.BrushToString(BasketsDict[3].LabelTextBrush); }
			set { BasketsDict[3].LabelTextBrush = Serialize.StringToBrush(value); }
		}
		#endregion 
		#region Original Properties
        /// <summary>
        /// Same pattern as basket one, bound to key 4.
        /// </summary>
        [Display(Name="Show Basket Four", Order = 1, GroupName = "Basket Four")]
		public bool BasFourShow
		{
			get { return BasketsDict[4].Show; }
			set { BasketsDict[4].Show = value;}
		}
		
		[Display(Name="Name", Order = 2, GroupName = "Basket Four")]
		public string BasFourName
		{
			get { return BasketsDict[4].Name; }
			set { BasketsDict[4].Name = value;}
		}
		
		[Display(Name="Symbols (Comma Separated)", Order = 3, GroupName = "Basket Four")]
		public string BasFourTickerList
		{
			get { return BasketsDict[4].TickerList; }
			set { BasketsDict[4].TickerList = value;}
		}
		
		[Display(Name="Weights (Comma Separated)", Order = 4, GroupName = "Basket Four")]
		public string BasFourWeightsList
		{
			get { return BasketsDict[4].WeightsList; }
			set { BasketsDict[4].WeightsList = value;}
		}
		
		[Range(100, 100000)]
		[Display(Name="Starting Value", Order = 5, GroupName = "Basket Four")]
		public int BasFourValue
		{
			get { return BasketsDict[4].Value; }
			set { BasketsDict[4].Value = value;}
		}
		
		[XmlIgnore]
		[Display(Name = "Up Candle", GroupName="Basket Four", Order = 6)]
		public Brush BasFourUpCandleBrush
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
		[Display(Name = "Down Candle", GroupName="Basket Four", Order = 7)]
		public Brush BasFourDownCandleBrush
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
		[Display(Name="Border", GroupName="Basket Four", Order = 8)]
		public Brush BasFourBorderBrush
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
		
		[Display(Name="Border Width", GroupName="Basket Four", Order = 9), Range(0, 4)] 
		public int BasFourBorderWidth
		{
			get { return BasketsDict[4].BorderWidth; }
			set { BasketsDict[4].BorderWidth = value;}
		}
		
		[Display(Name="Draw Label", Order = 10, GroupName = "Basket Four")]
		public bool BasFourDrawLabel
		{
			get { return BasketsDict[4].DrawLabel; }
			set { BasketsDict[4].DrawLabel = value;}
		}
		
		[XmlIgnore]
		[Display(Name="Label Text Color", GroupName="Basket Four", Order = 11)]
		public Brush BasFourLabelTextBrush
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
		
		[Display(Name="Draw InfoBox", Order = 12, GroupName = "Basket Four")]
		public bool BasFourDrawInfoBox
		{
			get { return BasketsDict[4].DrawInfoBox; }
			set { BasketsDict[4].DrawInfoBox = value;}
		}

		[Browsable(false)]
		public string BasFourLabelTextBrushSerialize
		{
			get { return Serialize.BrushToString(BasketsDict[4].LabelTextBrush); }
			set { BasketsDict[4].LabelTextBrush = Serialize.StringToBrush(value); }
		}
		#endregion
		#region Original Properties
        /// <summary>
        /// Added to the label height in pixels.
        /// </summary>
        [Display(Name="Label Text Adjustment", Order=10, GroupName="SJ Other Settings"), Range(-2, 4)]
        public int LabelTextAdjustment
        { get; set; }

		/// <summary>
		/// Added to the label's 50 px width.
		/// </summary>
		[Range(-15, 15)]
		[Display(Name="Label Width Adjustment", Order=20, GroupName="SJ Other Settings")]
		public int LabelWidthAdjustment
		{ get; set; }
		
		/// <summary>
		/// Sets the info box text size and, through OnRender, its row height.
		/// </summary>
		[Range(8, 20)]
		[Display(Name="InfoBox Font Size", Order=21, GroupName="SJ Other Settings")]
		public int InfoBoxFontSize
		{ get; set; }
		
		/// <summary>
		/// Added to the info box's 120 px width.
		/// </summary>
		[Range(-20, 200)]
		[Display(Name="InfoBox Width Adjustment", Order=22, GroupName="SJ Other Settings")]
		public int InfoBoxWidthAdjustment
		{ get; set; }
		
		[Display(Name="Force Spreads to Start Value", Order=23, GroupName="SJ Other Settings")]
		public bool ForceSpreadsToStartValue
		{ get; set; }
		#endregion
		
		/// <summary>
		/// One leg of a basket. It holds the latest trade price and, once the basket initializes,
		/// the multiplier that turns a price into a currency amount of that leg.
		/// </summary>
		private class Symbol
		{
			private string Ticker;
			
			/// <summary>
			/// The basket's starting value, used with Weight to size the leg.
			/// </summary>
			public double BasketTotalStartingValue;
			
			internal Symbol(string ticker, double weight, int direction, double basketTotalStartingValue)
			{
				Direction = direction;
				BasketTotalStartingValue = basketTotalStartingValue;
				Ticker = ticker;
				Last = 0;
				SpreadStartAdjustment = 0;
				Weight = weight;
			}
			
			internal double Last { get; set; }
			
			/// <summary>
			/// Leg value = price × Multiplier + twice the spread offset. A long leg of weight 0.5
			/// in a 1000 basket starting at 200 has Multiplier 2.5, so a price of 204 gives 510.
			/// </summary>
			internal double GetLast()
			{
				return Last * Multiplier + SpreadStartAdjustment * 2;
			}
			
			/// <summary>
			/// Zero until the basket initializes; negative for short legs.
			/// </summary>
			internal double Multiplier { get; set;}
			internal int Direction { get; set; }
			internal double Weight { get; set; }
			/// <summary>
			/// Set to TotalInvested for short legs when spreads are forced. Doubling it cancels the
			/// negative start: −400 + 800 = +400.
			/// </summary>
			internal double SpreadStartAdjustment { get; set; }
			internal double TotalInvested { get; set; }
			internal double StartingMarketCap { get; set; }
			internal double StartingCostPerShare { get; set; }
			internal double SplitMultiplier { get; set; }
			internal DateTime SplitDate { get; set; }
			internal bool HasSplit { get; set; }
		}
		
		/// <summary>
		/// One candle of a basket's synthetic price series.
		/// </summary>
		private class SjBars
		{
			internal SjBars()
			{
				IsFirstTick = true;
			}
			
			internal double Open { get; set; }
			internal double High { get; set; }
			internal double Low { get; set; }
			internal double Close { get; set; }
			
			internal bool IsFirstTick { get; set; }
			
			/// <summary>
			/// A zero price is ignored, since BasketLast returns 0 whenever any leg lacks a price.
			/// The first non-zero price sets all four values, and later prices move High, Low and
			/// Close.
			/// </summary>
			internal void ProcessTick(double price)
			{
				if(price == 0)
					return;
				
				if(IsFirstTick)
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
		/// Split data read from the splits file for one ticker.
		/// </summary>
		private class Split
		{
			internal Split(DateTime splitDate, double splitMultiplier)
			{
				SplitDate = splitDate;
				SplitMultiplier = splitMultiplier;
			}
			
			internal double SplitMultiplier { get; set; }
			internal DateTime SplitDate { get; set; }
		}
		
		//Creates a unique set of candles and values for each basket so that they may operate independently.
		private class Basket
		{
			/// <summary>
			/// Created in DataLoaded only for shown baskets, so it stays null for hidden ones.
			/// </summary>
			internal Series<SjBars> SjSeries;
				
			/// <summary>
			/// Stripped ticker to leg; filled in Configure and keyed by the same tickers that
			/// OnMarketData looks up.
			/// </summary>
			internal Dictionary<string, Symbol> Symbols = new Dictionary<string, Symbol>();
			
			/// <summary>
			/// Ticker to signed weight for the info box. It is filled once at initialization, so
			/// before that the box shows only its heading.
			/// </summary>
			internal Dictionary<string, double> WeightsDict = new Dictionary<string, double>();
			
			/// <summary>
			/// Border brush and width, label and info box flags start at fixed defaults; the
			/// property setters change them afterwards.
			/// </summary>
			internal Basket(string name, int key, string tickerList, string weightsList, int value, bool show, Brush upCandleBrush, Brush downCandleBrush, Brush labelTextBrush, float opacity)
			{
				Value = value;
				Key = key;
				Show = show;
				UpCandleBrush = upCandleBrush;
				DownCandleBrush = downCandleBrush;
				BorderBrush = Brushes.Black; //Default
				BorderWidth = 1; //Default
				Opacity = opacity;
				DrawLabel = true; //Default
				LabelTextBrush = labelTextBrush;
				TickerList = tickerList;
				WeightsList = weightsList;
				Initialized = false;
				DrawInfoBox = true; //Default
				
				Name = name;
				RelSizeSpx = 0;
				RelSizeNdx = 0;
				AdditionalInfoBoxRows = 0;
			}
			
			internal bool Initialized { get; set; }
			
			/// <summary>
			/// True when every leg has a non-zero last price. With no legs at all it returns true.
			/// </summary>
			internal bool InitializedCheck()
			{
				foreach(KeyValuePair<string, Symbol> item in Symbols)
				{
					if(item.Value.Last == 0)
					{
						return false;
					}
				}
				
				return true;
			}
			
			internal string TickerList { get; set; }
			internal string WeightsList { get; set; }
			internal string Name { get; set; }
			internal int Key { get; set; }
			internal int Value { get; set; }
			internal bool Show { get; set; }
			internal bool DrawInfoBox { get; set; }
			internal Brush UpCandleBrush { get; set; }
			internal Brush DownCandleBrush { get; set; }
			internal Brush BorderBrush { get; set; }
			internal float Opacity { get; set; }
			internal int BorderWidth { get; set; }
			internal bool DrawLabel { get; set; }
			internal Brush LabelTextBrush { get; set; }
			
			internal double RelSizeSpx { get; set; }
			internal double RelSizeNdx { get; set; }
			
			internal int AdditionalInfoBoxRows { get; set; }
			
			/// <summary>
			/// Sums every leg's value, but returns 0 as soon as any leg has no price yet, so a
			/// partial basket never produces a price.
			/// </summary>
			internal double BasketLast()
			{
				double last = 0;
				foreach(KeyValuePair<string, Symbol> item in Symbols)
				{
					if(item.Value.Last == 0)
					{
						return 0;
					}
					last += item.Value.GetLast();
				}
				return last;
			}
			
			/// <summary>
			/// Clearing every leg's price makes BasketLast return 0 until each leg trades again;
			/// the multipliers set at initialization stay.
			/// </summary>
			internal void SetOpensToZero()
			{
				foreach(KeyValuePair<string, Symbol> item in Symbols)
				{
					Symbols[item.Key].Last = 0;
				}
			}
			
			/// <summary>
			/// Records one trade for a leg, initializes the legs once all of them have a price,
			/// then feeds the new basket value into the candle at barNo.
			/// </summary>
			internal void ProcessTick(string ticker, double price, int barNo, bool forceSpreads, DateTime time)
			{
				if(Symbols[ticker].HasSplit)
				{
					// Trades stamped after SplitDate are multiplied, e.g. 125 with multiplier 4
					// becomes 500, which keeps them on the scale of trades before the split.
					if(time > Symbols[ticker].SplitDate)
					{
						price *= Symbols[ticker].SplitMultiplier;
					}
				}
				
				Symbols[ticker].Last = price;
				
				
				
				// Initialization happens once, on the first trade that leaves every leg with a
				// price; Initialized is never reset afterwards.
				if(Initialized == false)
				{
					if(InitializedCheck())
					{
						foreach(KeyValuePair<string, Symbol> item in Symbols)
						{
							item.Value.StartingCostPerShare = item.Value.Last;
							// Example with a 1000 basket: a long leg of weight 0.6 starting at 30
							// gets Multiplier 0.6 × 1000 / 30 = 20 and TotalInvested 600. A short
							// leg of weight 0.4 at 50 gets −8 and TotalInvested 400.
							item.Value.Multiplier = (item.Value.Weight * item.Value.BasketTotalStartingValue / item.Value.StartingCostPerShare) * item.Value.Direction;
							item.Value.TotalInvested = item.Value.Weight * item.Value.BasketTotalStartingValue;
							
							// Runs once, because Initialized is set below; a second Add of the
							// same key would throw.
							WeightsDict.Add(item.Key, (item.Value.Weight * item.Value.Direction));
						}
						
						//set Spread starting Value
						if(forceSpreads)
						{
							// With the example above, the short leg starts at −400 + 2 × 400 =
							// 400, so the basket starts at 600 + 400 = 1000. Without forcing it
							// would start at 200.
							foreach(KeyValuePair<string, Symbol> item in Symbols)
							{
								if(item.Value.Direction < 0)
								{
									item.Value.SpreadStartAdjustment = item.Value.TotalInvested;
								}
							}
						}
						
						Initialized = true;
						
						// The trade that completes initialization is also recorded, so the candle
						// starts at the basket's first full value.
						SjSeries.GetValueAt(barNo).ProcessTick(BasketLast());
					}
				} else {
					// Every later trade updates the candle at the primary's current bar with the
					// fresh basket value, or does nothing to it while any leg's price is zero.
					SjSeries.GetValueAt(barNo).ProcessTick(BasketLast());
				}
				
			}
		}
	}
}
