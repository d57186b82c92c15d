/*
 * Defines TrendLevel as a drawing tool that inherits all of PriceLevel's behavior and adds nothing
 * of its own.
 */
#region Using declarations
using System.ComponentModel.DataAnnotations;
using System.Net.Http;
using System.Xml.Serialization;
using NinjaTrader.Core.FloatingPoint;
using NinjaTrader.Data;
using NinjaTrader.NinjaScript;
#endregion

namespace NinjaTrader.NinjaScript.DrawingTools
{
	public class TrendLevel : PriceLevel
	{
		public TrendLevel()
		{
		}
	}
}
