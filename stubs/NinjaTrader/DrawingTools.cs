// Stand-in for the NinjaTrader 8 platform (a host program that is not rebuilt here):
// only the surface that the files under src/ call, with plain bodies.
using NinjaTrader.Gui.Tools;

namespace NinjaTrader.NinjaScript.DrawingTools
{
	public enum TextPosition { Center }

	public static class Draw
	{
		public static void TextFixed(NinjaScriptBase owner, string tag, string text, TextPosition textPosition, System.Windows.Media.Brush textBrush, SimpleFont font, System.Windows.Media.Brush outlineBrush, System.Windows.Media.Brush areaBrush, int areaOpacity)
		{
		}
	}

	public class PriceLevel
	{
	}
}
