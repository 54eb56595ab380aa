// Stand-in for the Stan's Assets Android plug-in's Google Play services (not the services): sign-in
// answers success on the next frame; scores, achievements and analytics events are kept as asked.
using System;
using System.Collections.Generic;
using SA.Common.Pattern;

namespace SA.Android.GMS.Common
{
	public class GooglePlayConnectionResult
	{
		public bool IsSuccess;
		public int code;
	}

	public class GooglePlayConnection : Singleton<GooglePlayConnection>
	{
		public static event Action<GooglePlayConnectionResult> ActionConnectionResultReceived;

		public void Connect()
		{
			AnswerLater(() =>
			{
				if (ActionConnectionResultReceived != null)
				{
					ActionConnectionResultReceived(new GooglePlayConnectionResult { IsSuccess = true });
				}
			});
		}
	}
}

namespace SA.Android.GMS.Games
{
	public class GooglePlayManager : Singleton<GooglePlayManager>
	{
		/// <summary>Leaderboard id and score of each submission, in order.</summary>
		public List<KeyValuePair<string, long>> scores = new List<KeyValuePair<string, long>>();
		public List<string> achievements = new List<string>();

		public void SubmitScoreById(string leaderboardId, long score)
		{
			scores.Add(new KeyValuePair<string, long>(leaderboardId, score));
		}

		public void UnlockAchievementById(string achievementId)
		{
			achievements.Add(achievementId);
		}
	}
}

public class AndroidGoogleAnalytics : Singleton<AndroidGoogleAnalytics>
{
	/// <summary>Each event as "category/action/label".</summary>
	public List<string> events = new List<string>();

	public void SendEvent(string category, string action, string label, long value)
	{
		events.Add(category + "/" + action + "/" + label);
	}
}
