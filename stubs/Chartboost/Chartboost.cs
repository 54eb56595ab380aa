// Stand-in for the Chartboost ad service (not the service; shows no ad): it keeps what it was asked.
using System.Collections.Generic;

namespace ChartboostSDK
{
	public class CBLocation
	{
		public static readonly CBLocation Quit = new CBLocation("Quit");

		readonly string name;

		CBLocation(string pName)
		{
			name = pName;
		}

		public override string ToString()
		{
			return name;
		}
	}

	public static class Chartboost
	{
		public static string appId;
		public static List<CBLocation> cached = new List<CBLocation>();
		/// <summary>The interstitials shown, in order.</summary>
		public static List<CBLocation> shown = new List<CBLocation>();

		public static void CreateWithAppId(string pAppId, string pAppSignature)
		{
			appId = pAppId;
		}

		public static void cacheInterstitial(CBLocation pLocation)
		{
			cached.Add(pLocation);
		}

		public static void showInterstitial(CBLocation pLocation)
		{
			shown.Add(pLocation);
		}
	}
}
