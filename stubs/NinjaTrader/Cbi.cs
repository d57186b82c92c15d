// Stand-in for the NinjaTrader 8 platform (a host program that is not rebuilt here):
// only the surface that the files under src/ call, with plain bodies.
namespace NinjaTrader.Cbi
{
	public enum LogLevel { Error, Warning }

	public class Instrument
	{
		public string FullName { get; }
	}
}
