// Stand-in for the NinjaTrader 8 platform (a host program that is not rebuilt here):
// only the surface that the files under src/ call, with plain bodies.
using NinjaTrader.Gui.Chart;

namespace NinjaTrader.NinjaScript.Indicators
{
	public partial class Indicator : NinjaScriptBase
	{
		public bool IsOverlay { get; set; }
		public bool DisplayInDataBox { get; set; }
		public bool DrawOnPricePanel { get; set; }
		public bool DrawHorizontalGridLines { get; set; }
		public bool DrawVerticalGridLines { get; set; }
		public bool PaintPriceMarkers { get; set; }
		public ScaleJustification ScaleJustification { get; set; }
		public double MinValue { get; set; }
		public double MaxValue { get; set; }

		public Series<double>[] Values { get; }
		public ChartControl ChartControl { get; }
		public ChartBars ChartBars { get; }
		public ChartPanel ChartPanel { get; }
		public SharpDX.Direct2D1.RenderTarget RenderTarget { get; }

		public void AddPlot(System.Windows.Media.Brush brush, string name)
		{
		}

		public void RemoveDrawObject(string tag)
		{
		}

		public virtual void OnCalculateMinMax()
		{
		}

		protected virtual void OnRender(ChartControl chartControl, ChartScale chartScale)
		{
		}

		// Hands a child indicator made by generated code to the host, which runs its states
		// along with its caller's; here it is only returned.
		protected T AddChildIndicator<T>(T child) where T : Indicator
		{
			return child;
		}
	}
}
