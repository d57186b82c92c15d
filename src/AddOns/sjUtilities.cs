/*
 * Handles license check-in and shared market data for other NinjaScript code. LicenseCheckAsync
 * posts the license file, a machine id built from the user data path, the local IP and a product
 * name to the server, and stores any returned messages in LicenseErrors. Closing the Control
 * Center posts a deactivation for the same license and machine id. The nested sjFund downloads two
 * text files on first use, parses them into dictionaries, and GetData downloads them again once
 * they are over 30 minutes old.
 */
#region Using declarations
using NinjaTrader.NinjaScript;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Net.Sockets;
using System.Threading.Tasks;
using System.Windows;
using NinjaTrader.Core;
using System.Linq;
using NinjaTrader.Gui;
using System.Net.Http;
#endregion

namespace NinjaTrader.NinjaScript.AddOns
{
	public class sjUtilities : AddOnBase
	{
	
	/// <summary>
	/// Filled by LicenseCheckAsync and cleared only when a check actually runs, so messages stay
	/// available between throttled calls.
	/// </summary>
	public static List<string> LicenseErrors			= new List<string>();
	/// <summary>
	/// Starts 3 minutes in the past so the first LicenseCheckAsync call passes its 150-second test
	/// at once.
	/// </summary>
	private static DateTime lastLicenseFetch			= DateTime.Now.AddMinutes(-3);
	private static string Server { get { return Environment.GetEnvironmentVariable("SJ_SERVER") ?? "https://licensing.example"; } }
	
	
		public async Task DeactivateLicenseAsync()
		{
			// ReadAllText throws if the license file is missing, unlike the GetLocalFile read used
			// by LicenseCheckAsync.
			string license = File.ReadAllText(Globals.UserDataDir + "ixtabex.license");
			// The machine id is the user data path with separators removed, e.g. C:\Data\My-App
			// 1.0\ becomes CDataMyApp10.
			string machineId = Globals.UserDataDir.Replace("\\", "").Replace(":", "").Replace(" ", "").Replace("-", "").Replace(".", "");
			if (license != "")
			{
				var client = new HttpClient();
				var values = new Dictionary<string, string>
				{
					{ "license", license },
					{ "machineId", machineId },
				};
				var content = new FormUrlEncodedContent(values);
				var response = await client.PostAsync(Server + "/deactivate.php", content);
				var responseString = await response.Content.ReadAsStringAsync();
			}
		}

		protected override void OnWindowDestroyed(Window window)
		{
			// The task is not awaited, so window teardown continues while the request runs.
			if (window is ControlCenter)
			   DeactivateLicenseAsync();
		}

		public static void Log(string data)
		{
			using (StreamWriter w = File.AppendText(NinjaTrader.Core.Globals.UserDataDir + "test.txt")) {
				// Appends one CRLF-terminated line; AppendText creates the file if needed.
				w.Write(data + "\r\n");
			}
		}

		public static async Task LicenseCheckAsync(string product) 
		{
			// lastLicenseFetch only moves forward on an OK reply, so after a failed check the next
			// call checks again.
			if (DateTime.Now.Subtract(lastLicenseFetch).TotalSeconds >= 150) {
				LicenseErrors.Clear();
				var filename = Globals.UserDataDir + "ixtabex.license";
				string license = GetLocalFile(filename);
				string machineId = Globals.UserDataDir.Replace("\\", "").Replace(":", "").Replace(" ", "").Replace("-", "").Replace(".", "");
				
				if (license == "") {
					var error = "Please put your License File in " + Globals.UserDataDir + " and try again. Download it from licensing.example/licenses. Learn how at licensing.example/start.";
					if (!LicenseErrors.Contains(error))
						LicenseErrors.Add(error);
				} else {
					var client = new HttpClient();
					var values = new Dictionary<string, string>
					{
						{ "license", license },
						{ "machineId", machineId },
						{ "ip", GetIpAddress() },
						{ "product", product },
					};
					var content = new FormUrlEncodedContent(values);
			
					var response = await    client.PostAsync(Server + "/checkin.php", content);
					var responseString = await response.Content.ReadAsStringAsync();
					// Any reply other than exactly OK is treated as messages joined by ^, e.g.
					// A^B^A adds A and B once.
					if (responseString != "OK") {
						foreach (string error in responseString.Split('^')) {
							if (!LicenseErrors.Contains(error))
								LicenseErrors.Add(error);
						}
					} else {
						lastLicenseFetch = DateTime.Now;
					}
				}
			}
		}

		public static string GetWebEndPoint(string uri)
		{
			HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(uri);
			// This is a blocking GET; compressed responses are decoded, and HttpWebRequest throws
			// WebException on error status codes.
			httpWebRequest.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
			using (HttpWebResponse httpResponse = (HttpWebResponse)httpWebRequest.GetResponse())
			using (Stream stream             = httpResponse.GetResponseStream())
			using (StreamReader streamReader = new StreamReader(stream)) {
			    return streamReader.ReadToEnd();
			}
		}
		
		public static void Put(string path, string content)
		{
			using (FileStream fs = File.Create(path))
			{
			    Byte[] info = new UTF8Encoding(true).GetBytes(content);
			    fs.Write(info, 0, info.Length);
			}
		}

		/// <summary>
		/// Returns an empty string when the file does not exist, which LicenseCheckAsync treats as
		/// no license.
		/// </summary>
		public static string GetLocalFile(string path)
		{
			string content = "";
			if (File.Exists(path))
			{
				using (StreamReader sr = File.OpenText(path))
				{
				    content = sr.ReadToEnd();
				}   
			}			
			return content;
		}

		public static class sjFund {
			/// <summary>
			/// These static initializers run in order on first use of sjFund and make two blocking
			/// downloads.
			/// </summary>
			public static string dataFile = GetWebEndPoint(Server + "/data/ixtabex.caps.txt");
			public static string indexesFile = GetWebEndPoint(Server + "/data/indexes.txt");
			/// <summary>
			/// Set 31 minutes back, but InitializeData runs next in initializer order and resets it
			/// to now, so the first refresh comes 30 minutes after load.
			/// </summary>
			private static DateTime lastDataFetch		= DateTime.Now.AddMinutes(-31);
			public static Dictionary<string, Dictionary<string, double>> DataDict = new Dictionary<string, Dictionary<string, double>>(InitializeData(dataFile));
			public static Dictionary<string, string> IndexesDict = new Dictionary<string, string>(InitializeIndexes(indexesFile));
			
			public static Dictionary<string, Dictionary<string, double>> InitializeData(string fileContent)
			{
				var dict = new Dictionary<string, Dictionary<string, double>>();
				foreach (var line in fileContent.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries))
				{
					// Each line is ticker,marketCap,ttmDiv,sharesOut, e.g. ABC,1000,2.5,50 gives
					// DataDict["ABC"]["ttmDiv"] = 2.5; a repeated ticker makes Add throw.
					var values = line.Split(',');
					var innerDict = new Dictionary<string, double>();
					innerDict.Add("marketCap", Convert.ToDouble(values[1]));
					innerDict.Add("ttmDiv", Convert.ToDouble(values[2]));
					innerDict.Add("sharesOut", Convert.ToDouble(values[3]));
					dict.Add(values[0], innerDict);
				}
				
				lastDataFetch = DateTime.Now;
				return dict;
			}

			public static Dictionary<string, string> InitializeIndexes(string fileContent)
			{
				var dict = new Dictionary<string, string>();
				foreach (var rawLine in fileContent.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries))
				{
					// Lines are KEY=VALUE; only the first two parts are kept, and a line without =
					// throws at values[1].
					var line = rawLine.TrimEnd('\r', '\n');
					var values = line.Split('=');
					dict.Add(values[0], values[1]);
				}
				return dict;
			}
			
			public static double GetData(string ticker, string field)
			{				
				// The refresh runs inside the caller's thread, blocking it for both downloads.
				if (DateTime.Now.Subtract(lastDataFetch).TotalMinutes > 30) {
					dataFile = GetWebEndPoint(Server + "/data/ixtabex.caps.txt");
					indexesFile = GetWebEndPoint(Server + "/data/indexes.txt");
					DataDict = InitializeData(dataFile);
					IndexesDict = InitializeIndexes(indexesFile);
				}
				
				// An unknown ticker yields 0, but an unknown field name for a known ticker throws
				// KeyNotFoundException.
				if (DataDict.ContainsKey(ticker))
					return DataDict[ticker][field];
				return 0;
			}
		}
		
		public static string GetIpAddress()
		{
			using (Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.IP)) 
			{ 
				// Connecting a UDP socket sends nothing; it only picks the outgoing interface,
				// whose address LocalEndPoint then reports.
				socket.Connect(Environment.GetEnvironmentVariable("SJ_ROUTE_ADDRESS") ?? "8.8.8.8", 65530); 
				IPEndPoint endPoint = socket.LocalEndPoint as IPEndPoint; 
				return endPoint.Address.ToString(); 
			} 
		}


	}
}
