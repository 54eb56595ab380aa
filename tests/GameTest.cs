using System;
using System.Collections.Generic;
using SA.Android.App;
using UnityEngine;
using Xunit;

// The engine stand-in's state is static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts with a new GameManager, as at the game's start, and no tween running.</summary>
public abstract class GameTest
{
	protected GameTest()
	{
		LeanTween.reset();
		EasyFader.Instance.isInTransition = false;
		AndroidInAppPurchaseManager.Client.paying = false;
		UM_InAppPurchaseManager.Client.purchased.Clear();
		Game.SetAd(true);
		Game.SetCurrentWorld(1);
		Fresh();
	}

	protected static GameManager Game => GameManager.Instance();
	protected static PopUpManager PopUps => PopUpManager.Instance;
	protected static List<string> Events => SA.Common.Pattern.Singleton<AndroidGoogleAnalytics>.Instance.events;

	/// <summary>Replaces the GameManager by a new one; pSetUp runs before its Start.</summary>
	protected static void Fresh(Action<GameManager> pSetUp = null)
	{
		if (GameManager._instance != null)
		{
			UnityEngine.Object.DestroyImmediate(GameManager._instance.gameObject);
		}
		GameManager game = GameManager.Instance();
		pSetUp?.Invoke(game);
		PlayerLoop.Run(1);
	}

	protected static void Seconds(float pSeconds) => PlayerLoop.Run((int)(pSeconds * 60f) + 1);

	protected static void Until(Func<bool> pDone) => Assert.True(SceneBuilder.RunUntil(pDone));

	protected static void LoadLevel(int pLevel, Action pSetUp = null)
	{
		Game.currentLevel = pLevel;
		SceneBuilder.Load(Game.GetCurrentLevelName(), pSetUp);
	}

	/// <summary>Every level of every world back to no stars, saved.</summary>
	protected static void ClearStars()
	{
		foreach (int[] world in new[] { Game.world1Completed, Game.world2Completed, Game.world3Completed, Game.world4Completed, Game.world5Completed, Game.world6Completed, Game.world7Completed, Game.world8Completed, Game.world9Completed, Game.world10Completed })
		{
			Array.Fill(world, -1);
		}
		Game.SetAllLevelCompleted();
	}

	/// <summary>The player taps the mission popup.</summary>
	protected static void Tap() => PopUps.CancelMissionAnimation();
}
