// Stand-in for the NinjaTrader 8 platform (a host program that is not rebuilt here):
// only the surface that the files under src/ call, with plain bodies.
using System;
using System.IO;

namespace NinjaTrader.Core
{
	public static class Globals
	{
		// The user's data folder, ending with a separator; tests and the example set their own.
		public static string UserDataDir { get; set; } = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments, Environment.SpecialFolderOption.DoNotVerify), "NinjaTrader 8") + Path.DirectorySeparatorChar;

		public static SharpDX.Direct2D1.Factory D2DFactory { get; }
	}
}

namespace NinjaTrader.Core.FloatingPoint
{
}
