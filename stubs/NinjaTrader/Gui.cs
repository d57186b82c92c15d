// Stand-in for the NinjaTrader 8 platform (a host program that is not rebuilt here):
// only the surface that the files under src/ call, with plain bodies.
using System;
using System.Collections.Generic;
using NinjaTrader.Gui.Tools;

namespace NinjaTrader.Gui
{
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class CategoryOrderAttribute : Attribute
	{
		public CategoryOrderAttribute(string category, int order)
		{
		}
	}

	public static class Serialize
	{
		public static string BrushToString(System.Windows.Media.Brush brush)
		{
			return brush?.ToString();
		}

		/// <summary>
		/// This stub always returns null, whereas NinjaTrader's Serialize.StringToBrush turns a
		/// serialized string back into a brush.
		/// </summary>
		public static System.Windows.Media.Brush StringToBrush(string value)
		{
			return null;
		}
	}

	public static class BrushExtensions
	{
		public static SharpDX.Direct2D1.Brush ToDxBrush(this System.Windows.Media.Brush brush, SharpDX.Direct2D1.RenderTarget renderTarget)
		{
			return null;
		}
	}

	public class Stroke
	{
		public System.Windows.Media.Brush Brush { get; }
	}

	// The platform's main window.
	public class ControlCenter : System.Windows.Window
	{
	}
}

namespace NinjaTrader.Gui.Tools
{
	public class SimpleFont
	{
		public float Size { get; }
	}
}

namespace NinjaTrader.Gui.Chart
{
	public enum ScaleJustification { Left, Right }

	public class ChartControl
	{
		public ChartControlProperties Properties { get; }
		public System.Windows.Threading.Dispatcher Dispatcher { get; }
		public List<ChartBars> BarsArray { get; }
		public int CanvasRight { get; }

		/// <summary>
		/// This and the pixel lookups below always return 0 in this stub, whereas on a NinjaTrader
		/// chart they give real widths and coordinates.
		/// </summary>
		public int GetBarPaintWidth(ChartBars chartBars)
		{
			return 0;
		}

		public int GetXByBarIndex(ChartBars chartBars, int barIndex)
		{
			return 0;
		}
	}

	public class ChartControlProperties
	{
		public System.Windows.Media.Brush ChartText { get; }
		public SimpleFont LabelFont { get; }
		public Stroke AxisPen { get; }
		public int BarMarginRight { get; set; }
		public float BarDistance { get; }
	}

	public class ChartScale
	{
		public int GetYByValue(double value)
		{
			return 0;
		}
	}

	public class ChartBars
	{
		public int FromIndex { get; }
		public int ToIndex { get; }
	}

	public class ChartPanel
	{
		public int X { get; }
		public int Y { get; }
	}
}

namespace NinjaTrader.Gui.Chart.Panels
{
}

namespace NinjaTrader.Gui.Chart.Panels.Tabs
{
}

namespace NinjaTrader.Gui.NinjaScript
{
}
