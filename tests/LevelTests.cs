using System.Collections.Generic;
using ChartboostSDK;
using DarkTonic.MasterAudio;
using I2.Loc;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using Xunit;

public class LevelTests : GameTest
{
	static MissionManager Missions => MissionManager.Instance;

	/// <summary>
	/// Tweens settle close to their end values, not exactly on them.
	/// </summary>
	static bool Near(Vector3 a, Vector3 b) => Vector3.Distance(a, b) < 0.01f;

	/// <summary>Taps through the tutorial and the mission popup, then makes the delivery.</summary>
	static void PlayToDelivery()
	{
		// The first popup is the tutorial, the second "MISSION 1/1"; each tap moves one step on.
		Until(() => PopUps.popUpMission.gameObject.activeSelf);
		Tap();
		Until(() => PopUps.popUpMission.count.text == "MISSION 1/1");
		Tap();
		// The level's only target full completes its only mission.
		Missions.currentMission.targets[0].SetFull(true);
	}

	static int StarsShown()
	{
		int shown = 0;
		foreach (RectTransform star in PopUps.popUpSuccess.stars)
		{
			shown += star.gameObject.activeSelf ? 1 : 0;
		}
		return shown;
	}

	[Fact]
	public void LevelMissions_TutorialMissionDeliveryAndSuccess()
	{
		// No stars saved, so this run's three stars are what gets saved.
		ClearStars();
		LoadLevel(1);
		Until(() => PopUps.popUpMission.gameObject.activeSelf);
		Assert.Equal(("TUTORIAL", "Drive the truck with the steering controls."), (PopUps.popUpMission.count.text, PopUps.popUpMission.text.text));
		// missions[0] is the tutorial and missions[1] the delivery; the delivery's focus point
		// stays hidden until the tutorial is tapped away.
		GameObject target = Missions.missions[1].mission.cameraFocus[0];
		Assert.False(target.activeSelf);

		Tap();
		Assert.True(target.activeSelf);
		Until(() => PopUps.popUpMission.count.text == "MISSION 1/1");
		Assert.Equal("Deliver the load to the marked spot.", PopUps.popUpMission.text.text);
		// The arrow and the camera move reach the focus point within half a second.
		Seconds(0.5f);
		Assert.True(PopUps.arrow.activeSelf);
		Assert.True(Near(CameraController.CameraFocusPointToVector3(target.GetComponent<CameraFocusPoint>()), CameraController.Instance.transform.position));

		Tap();
		VehicleBase truck = CameraController.Instance.currentFocusVehicle;
		Assert.True(truck.isActivated && truck.isSelected && truck.vehicleGUI.activeSelf && CameraController.Instance.autoMode);
		Assert.True(GameGUIController.Instance.missionButton.activeSelf && GameGUIController.Instance.pauseButton.activeSelf);
		Assert.False(Missions.isShowingMessage);

		// The Mission button hands control away from the truck, and the message comes back about a
		// second later.
		GameGUIController.Instance.PressButton("Mission");
		Assert.False(truck.isSelected || GameGUIController.Instance.missionButton.activeSelf);
		Seconds(1f);
		Assert.True(Missions.isShowingMessage && PopUps.arrow.activeSelf);
		Tap();

		Missions.currentMission.targets[0].SetFull(true);
		Assert.True(Missions.missions[1].mission.isCompleted && Missions.levelFinished);
		Until(() => PopUps.popUpSuccess.gameObject.activeSelf);
		Assert.Equal(("关卡 1", "Suburbs", 3), (PopUps.popUpSuccess.level.text, PopUps.popUpSuccess.world.text, StarsShown()));
		Assert.Equal(3, Game.GetStars(1, 0));
		Assert.Contains("Level/Completed/World_1_Level_1", Events);
	}

	[Fact]
	public void LevelStars_LostWithTime_NeverBelowOne_FixedAtTheEnd_SavedNeverLower()
	{
		ClearStars();
		Game.SetStars(1, 0, 2);
		// Set before Start, so the level runs with a 1 s timer; a star is lost per timer run,
		// never going below one.
		LoadLevel(1, () => Missions.time = 1);
		Seconds(1.1f);
		Assert.Equal(2, LevelManager.Instance.levelStars);
		Seconds(3f);
		Assert.Equal(1, LevelManager.Instance.levelStars);
		PlayToDelivery();
		Until(() => PopUps.popUpSuccess.gameObject.activeSelf);
		// The popup shows this run's stars, but the saved count never drops below the earlier 2.
		Assert.Equal(1, StarsShown());
		Assert.Equal(2, Game.GetStars(1, 0));

		LoadLevel(1, () => Missions.time = 4);
		PlayToDelivery();
		// Once the level has ended, the stars stay as they were however long the timer would have
		// run.
		Seconds(10f);
		Assert.Equal(3, LevelManager.Instance.levelStars);
		Assert.Equal(3, Game.GetStars(1, 0));

		LoadLevel(1);
		Missions.time = 0;
		Seconds(5f);
		Assert.Equal(3, LevelManager.Instance.levelStars);
	}

	[Fact]
	public void Mission_CompletesOnlyOnceEveryTargetIsFull()
	{
		TargetBase second = null;
		LoadLevel(1, () =>
		{
			MissionBase mission = Missions.missions[1].mission;
			second = new GameObject("Target2").AddComponent<TargetBase>();
			second.gameObject.AddComponent<CameraFocusPoint>();
			// Replaced before Start, so the mission watches both targets.
			mission.targets = new[] { mission.targets[0], second };
			// An empty slot among the focus points of this hidden-on-start mission is skipped.
			mission.cameraFocus = new[] { mission.cameraFocus[0], null, second.gameObject };
		});
		PlayToDelivery();
		Assert.False(Missions.missions[1].mission.isCompleted || Missions.levelFinished);
		second.SetFull(true);
		Assert.True(Missions.missions[1].mission.isCompleted && Missions.levelFinished);
	}

	[Fact]
	public void LevelMissions_WithNextChapter_LoadTheChapterScene()
	{
		// With a next chapter set, the delivery loads the chapter scene instead of the success
		// popup.
		LoadLevel(1, () => Missions.nextChapter = 2);
		PlayToDelivery();
		Until(() => SceneManager.GetActiveScene().name == "World_1_Level_1_Chapter_2");
	}

	[Fact]
	public void LevelFailed_ShowsTheFailPopUpASecondLater_OnlyOnce()
	{
		ClearStars();
		LoadLevel(1);
		Events.Clear();
		Missions.MakeLevelFailedDelay(FAILREASON.TIME);
		// The event is sent at once; only the popup waits.
		Assert.Equal(new[] { "Level/Failed_TIME/World_1_Level_1" }, Events);
		// Not shown at 0.9 s, shown at 1.1 s: the popup comes one second after the call.
		Seconds(0.9f);
		Assert.False(PopUps.popUpFailed.gameObject.activeSelf);
		Seconds(0.2f);
		Assert.Equal(("Time is up.", "关卡 1", "Suburbs"), (PopUps.popUpFailed.reason.text, PopUps.popUpFailed.level.text, PopUps.popUpFailed.world.text));
		Assert.True(PopUps.skipLevelButton.activeSelf);

		// A second failure while the first is showing changes neither the reason nor the events.
		Missions.MakeLevelFailedDelay(FAILREASON.EXPLOSION);
		Seconds(1.1f);
		Assert.Equal("Time is up.", PopUps.popUpFailed.reason.text);
		Assert.Single(Events);
	}

	[Fact]
	public void LevelFailed_SkipButtonRules_AndNoFailAfterTheEnd()
	{
		ClearStars();
		// One saved star for this level hides the skip button; with none saved it is shown.
		Game.SetStars(1, 0, 1);
		LoadLevel(1);
		Missions.MakeLevelFailedDelay(FAILREASON.KILL);
		Seconds(1.1f);
		Assert.Equal("Somebody got hurt.", PopUps.popUpFailed.reason.text);
		Assert.False(PopUps.skipLevelButton.activeSelf);

		ClearStars();
		Game.canSkipLevel = false;
		LoadLevel(1);
		Missions.MakeLevelFailedDelay(FAILREASON.GENERICFAIL);
		Seconds(1.1f);
		Assert.False(PopUps.skipLevelButton.activeSelf);

		Game.canSkipLevel = true;
		// World 6 is the Sandbox and never offers the skip.
		Game.currentWorld = 6;
		LoadLevel(1);
		Missions.MakeLevelFailedDelay(FAILREASON.GENERICFAIL);
		Seconds(1.1f);
		Assert.Equal(("Mission failed.", "Sandbox"), (PopUps.popUpFailed.reason.text, PopUps.popUpFailed.world.text));
		Assert.False(PopUps.skipLevelButton.activeSelf);

		Game.currentWorld = 1;
		LoadLevel(1);
		// A finished level cannot fail any more.
		Missions.levelFinished = true;
		Missions.MakeLevelFailedDelay(FAILREASON.FALL);
		Seconds(1.1f);
		Assert.False(PopUps.popUpFailed.gameObject.activeSelf);
	}

	[Fact]
	public void Pause_ShowsAndHides_SteeringToggles_IgnoredOnceTheLevelEnded()
	{
		LoadLevel(1);
		PopUps.MakePauseNow();
		Assert.True(PopUps.isPaused && PopUps.popUpPause.gameObject.activeSelf && PopUps.noTouch.activeSelf);
		Seconds(1f);
		// The pause popup slides in to y = 0 within a second.
		Assert.Equal(0f, PopUps.popUpPause.GetComponent<RectTransform>().anchoredPosition.y, 3);
		PopUps.RemovePause();
		Assert.False(PopUps.isPaused || PopUps.popUpPause.gameObject.activeSelf || PopUps.noTouch.activeSelf);

		GameGUIController gui = GameGUIController.Instance;
		// The two steering toggles exclude each other, and each switches the matching on-screen
		// controls.
		PopUps.popUpPause.SetAlternativeSteer(true);
		Assert.True(Game.alternativeSteering && gui.alternativeSteering.activeSelf);
		Assert.False(PopUps.popUpPause.normalSteer.isOn || gui.normalSteering.activeSelf);
		PopUps.popUpPause.SetNormalSteer(true);
		Assert.False(Game.alternativeSteering || gui.alternativeSteering.activeSelf || PopUps.popUpPause.alternativeSteer.isOn);
		Assert.True(gui.normalSteering.activeSelf);

		// Pausing is ignored once the level has failed.
		Missions.levelFailed = true;
		PopUps.MakePauseNow();
		Assert.False(PopUps.popUpPause.gameObject.activeSelf);
	}

	[Fact]
	public void Navigation_ReturnToMenu_IgnoresASecondCallDuringTheTransition()
	{
		LoadLevel(1);
		Events.Clear();
		PopUps.ReturnToMenu();
		// Ignored while the fader is in its transition; only ReturnToMenu is carried out and
		// logged.
		PopUps.RepeatLevel();
		PopUps.NextLevel();
		Until(() => SceneManager.GetActiveScene().buildIndex == 1);
		Seconds(1f);
		Assert.Equal("Menu", SceneManager.GetActiveScene().name);
		// Action events write the level as "World_1Level_1", while Level events write
		// "World_1_Level_1".
		Assert.Equal(new[] { "Action/ReturnToMenu/World_1Level_1" }, Events);
		Assert.True(Game.returningFromGame);
	}

	[Fact]
	public void Navigation_RepeatLevel_RepeatLevelFail_NextLevel_AndTheLastLevel()
	{
		// One repeat between ads, from Chartboost only, so each RepeatLevel shows one ad.
		Game.WWWFrequencyRepeat = 1;
		Game.randomAds = false;
		Game.adNetWorkRepeat = ADNETWORK.CHARTBOOST;
		Chartboost.shown.Clear();
		LoadLevel(5);
		PopUpManager level = PopUps;
		PopUps.RepeatLevel();
		// A new scene brings a new PopUpManager, which is how the reload is seen.
		Until(() => PopUps != level);
		Assert.Equal(("World_1_Level_5", true), (SceneManager.GetActiveScene().name, Game.levelRepeat));
		Assert.Single(Chartboost.shown);
		Until(() => PopUps.popUpMission.count.text == "MISSION 1/1");
		// On a repeat the tutorial counts as done and the first popup is the mission.
		Assert.True(Missions.missions[0].mission.isCompleted);

		level = PopUps;
		// Repeating from the fail popup shows no ad.
		PopUps.RepeatLevelFail();
		Until(() => PopUps != level);
		Assert.Single(Chartboost.shown);

		PopUps.NextLevel();
		Until(() => SceneManager.GetActiveScene().name == "World_1_Level_6");
		Assert.False(Game.levelRepeat);

		// Level 30 is the last of world 1: next goes to the menu and logs WorldFinished.
		LoadLevel(30);
		PopUps.NextLevel();
		Until(() => SceneManager.GetActiveScene().buildIndex == 1);
		Assert.Contains("Action/WorldFinished/World_1Level_30", Events);

		Game.currentWorld = 6;
		// World 6 levels load as "Bonus" scenes.
		LoadLevel(7);
		PopUps.RepeatLevel();
		Until(() => SceneManager.GetActiveScene().name == "Bonus7");
	}

	[Fact]
	public void SuccessStars_FlyToTheirPlaces_EachWithItsSound()
	{
		LoadLevel(1);
		MasterAudio.played.Clear();
		PopUpSuccess success = PopUps.popUpSuccess;
		success.gameObject.SetActive(true);
		success.MakeStars(2);
		Assert.True(success.stars[0].gameObject.activeSelf && success.stars[1].gameObject.activeSelf);
		Assert.False(success.stars[2].gameObject.activeSelf);
		// The stars start away from their slots and reach them within two seconds, each playing
		// one sound.
		Assert.False(Near(success.stars[0].anchoredPosition, success.starsBG[0].anchoredPosition));
		Seconds(2f);
		for (int i = 0; i < 2; i++)
		{
			Assert.True(Near(success.stars[i].anchoredPosition, success.starsBG[i].anchoredPosition));
			Assert.True(Near(success.stars[i].localScale, Vector3.one));
		}
		Assert.Equal(new[] { "CelestaUp", "CelestaUp" }, MasterAudio.played);
	}

	[Fact]
	public void BonusPlay_FirstCheckShowsTheTutorial_LaterChecksNothing_TapHandsOver()
	{
		Advertisement.shown.Clear();
		Game.isPlayingBonus = true;
		LoadLevel(4);
		Assert.Equal("TUTORIAL", PopUps.popUpMission.count.text);
		// A bonus load plays one video; the later load of level 3 plays none.
		Assert.Equal(new[] { "video" }, Advertisement.shown);
		Missions.missions[0].mission.isCompleted = false;
		// After the first check, a check leaves the tutorial uncompleted.
		Missions.CheckMissions();
		Assert.False(Missions.missions[0].mission.isCompleted);

		Tap();
		VehicleBase truck = CameraController.Instance.currentFocusVehicle;
		Assert.True(truck.isActivated && truck.isSelected && GameGUIController.Instance.missionButton.activeSelf);
		Assert.False(Missions.isShowingMessage);

		LoadLevel(3);
		Assert.Single(Advertisement.shown);
	}

	[Fact]
	public void TutorialHole_OpensUnderTheHolesParent_AndTheTapClosesIt()
	{
		RectTransform hole = null;
		LoadLevel(1, () =>
		{
			Tutorial tutorial = (Tutorial)Missions.missions[0].mission;
			hole = new GameObject("Hole", typeof(RectTransform)).GetComponent<RectTransform>();
			hole.SetParent(new GameObject("Panel", typeof(RectTransform)).transform);
			hole.anchoredPosition = new Vector2(100f, 50f);
			tutorial.makeHole = true;
			tutorial.holeRectTransform = hole;
			tutorial.radius = 30f;
		});
		RectTransform mask = TutorialManager.Instance.mask;
		Assert.Equal(hole.parent, mask.parent);
		Assert.True(mask.gameObject.activeSelf);
		// The mask is moved under the hole's parent at the hole's position, sized twice the
		// radius: 30 gives 60 × 60.
		Assert.True(Near(new Vector2(100f, 50f), mask.anchoredPosition) && Near(new Vector2(60f, 60f), mask.sizeDelta));
		Tap();
		Assert.False(mask.gameObject.activeSelf);
	}

	[Fact]
	public void MovePath_PointsMoveForewardBackwardsAndDelete()
	{
		MovePath path = new GameObject("Path").AddComponent<MovePath>();
		path.points = new List<MovePoint>();
		for (int i = 0; i < 3; i++)
		{
			MovePoint point = new GameObject("Point" + i).AddComponent<MovePoint>();
			point.transform.SetParent(path.transform);
			path.points.Add(point);
		}
		MovePoint a = path.points[0], b = path.points[1], c = path.points[2];
		b.MoveForeward();
		Assert.Equal(new[] { b, a, c }, path.points);
		// Moving the first point forward or the last backwards leaves the order as it is.
		b.MoveForeward();
		c.MoveBackwards();
		Assert.Equal(new[] { b, a, c }, path.points);
		b.MoveBackwards();
		Assert.Equal(new[] { a, b, c }, path.points);
		b.Delete();
		Assert.Equal(new[] { a, c }, path.points);
		// Unity's == reports a destroyed object as null, so Delete both drops the point from the
		// list and destroys it.
		Assert.True(b == null);
	}

	[Fact]
	public void Localization_PopUpTextsComeFromTheLanguageSource_AMissingTermShowsAsItself()
	{
		// Set before Start on the delivery mission only; the tutorial text still comes from the
		// language source.
		LoadLevel(1, () => Missions.missions[1].mission.GetComponent<Localize>().Term = "NO_SUCH_TERM");
		Assert.Equal("Drive the truck with the steering controls.", PopUps.popUpMission.text.text);
		Tap();
		Until(() => PopUps.popUpMission.count.text == "MISSION 1/1");
		// A term the source lacks is shown as the term itself.
		Assert.Equal("NO_SUCH_TERM", PopUps.popUpMission.text.text);
	}

	[Fact]
	public void Analytics_LevelFailedAndNavigationSendTheirEvents()
	{
		ClearStars();
		LoadLevel(1);
		Events.Clear();
		Missions.MakeLevelFailedDelay(FAILREASON.FALL);
		// A pause during the second before the fail popup is still logged, in order, between the
		// failure and the skip.
		PopUps.MakePauseNow();
		PopUps.RemovePause();
		Seconds(1.1f);
		PopUps.SkipLevel();
		// Skipping logs the skip for level 1 and then NextLevel for level 2.
		Assert.Equal(new[] { "Level/Failed_FALL/World_1_Level_1", "Action/Paused/World_1Level_1", "Action/UnPaused/World_1Level_1", "Action/SkipLevel/World_1Level_1", "Action/NextLevel/World_1Level_2" }, Events);
	}

	[Fact]
	public void MissionNumbering_LeavesTutorialsOut()
	{
		LoadLevel(1);
		// Tutorials are left out of the count and the numbering; a mission not in the level's list
		// gets -1.
		Assert.Equal(1, Missions.GetMissionCount());
		Assert.Equal(1, Missions.GetMissionNumber(Missions.missions[1].mission));
		Assert.Equal(-1, Missions.GetMissionNumber(new GameObject("Other").AddComponent<MissionBase>()));
	}
}
