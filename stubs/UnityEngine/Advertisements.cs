// Stand-in for the Unity Ads service (not the service): it keeps what it was asked, and a
// rewarded video always reports that it was watched to the end.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished,
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static bool isSupported = true;
		public static bool isInitialized;
		public static string gameId;
		/// <summary>The placements shown, in order.</summary>
		public static List<string> shown = new List<string>();

		public static void Initialize(string pGameId, bool pTestMode)
		{
			gameId = pGameId;
			isInitialized = true;
		}

		public static bool IsReady()
		{
			return isInitialized;
		}

		public static void Show(string placementId)
		{
			shown.Add(placementId);
		}

		public static void Show(string placementId, ShowOptions options)
		{
			shown.Add(placementId);
			options.resultCallback(ShowResult.Finished);
		}
	}
}
