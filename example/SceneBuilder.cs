/*
 * Registers itself on the engine's scene-loaded event and, for a level or for the menu at build
 * index 1, builds that scene's objects under an inactive root named after the scene, sets their
 * fields, then activates the root. Fill chooses between BuildLevel and BuildMenu, and both create
 * objects only through Make and MakeText. Load and RunUntil drive the frames: Load starts a scene
 * and runs one frame, while RunUntil keeps stepping until a condition holds or 3600 frames have
 * passed. All scenes share the static root field, which each filled scene replaces.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using I2.Loc;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host's part of scene loading: fills a loaded scene with the GameObjects and components that
/// the level (World_w_Level_l) or the menu (build index 1) holds, with their fields set as the
/// Inspector would, under an inactive root that it then activates.
/// </summary>
public static class SceneBuilder
{
	/// <summary>
	/// Parent of every object that Make is given with a null parent; it is replaced on each filled
	/// scene load, and earlier roots are not cleared here.
	/// </summary>
	static GameObject root;

	/// <summary>
	/// The first call to Load runs this before its body does, so Fill is already hooked when the
	/// first scene loads.
	/// </summary>
	static SceneBuilder()
	{
		SceneManager.sceneLoaded += Fill;
	}

	/// <summary>
	/// Loads the scene through the engine and runs its first frame; pSetUp, if given, runs once the
	/// scene is filled and awake, before its Start.
	/// </summary>
	public static void Load(string pScene, Action pSetUp = null)
	{
		// Declared first and assigned after, so the lambda can refer to itself and unsubscribe; it
		// runs for one load only.
		Action<Scene> setUp = null;
		setUp = scene =>
		{
			SceneManager.sceneLoaded -= setUp;
			pSetUp();
		};
		if (pSetUp != null)
		{
			// This is added after Fill, and handlers run in the order they were added, so pSetUp
			// sees a scene that is already built and activated.
			SceneManager.sceneLoaded += setUp;
		}
		SceneManager.LoadScene(pScene);
		PlayerLoop.Run(1);
	}

	/// <summary>Runs frames until pDone holds, at most a minute of play; true if it came to hold.</summary>
	public static bool RunUntil(Func<bool> pDone)
	{
		// The condition is checked before each frame, so nothing runs if it already holds; the
		// final check means a condition that became true on frame 3600 still returns true.
		for (int frame = 0; frame < 3600 && !pDone(); frame++)
		{
			PlayerLoop.Run(1);
		}
		return pDone();
	}

	static void Fill(Scene pScene)
	{
		// "World_1_Level_1" matches; "World_1_Level_1b" and "Menu" don't, and the anchors reject
		// anything around the name.
		bool level = Regex.IsMatch(pScene.name, @"^World_\d+_Level_\d+$");
		if (!level && pScene.buildIndex != 1)
		{
			return;
		}
		GameManager.Instance();
		root = new GameObject(pScene.name);
		// AddComponent on an inactive object defers Awake, so every field below is set before any
		// component wakes; activating at the end wakes them all at once.
		root.SetActive(false);
		if (level)
		{
			BuildLevel();
		}
		else
		{
			BuildMenu();
		}
		root.SetActive(true);
	}

	static void BuildLevel()
	{
		VehicleBase truck = Make("Truck", null).AddComponent<VehicleBase>();

		GameObject hud = Make("HUD", null, true);
		// The truck's GUI sits under the HUD and starts hidden, for GameGUIController.SetGUI to
		// show.
		truck.vehicleGUI = Make("TruckGUI", hud, true, false);
		GameGUIController gui = hud.AddComponent<GameGUIController>();
		gui.missionButton = Make("MissionButton", hud, true);
		gui.pauseButton = Make("PauseButton", hud, true);
		gui.repeatButton = Make("RepeatButton", hud, true);
		gui.stars = Make("Stars", hud, true);
		gui.connectButton = Make("ConnectButton", hud, true, false);
		// Both steering controls live inside the truck GUI, so they show only while that GUI is
		// shown.
		gui.normalSteering = Make("NormalSteering", truck.vehicleGUI, true);
		gui.alternativeSteering = Make("AlternativeSteering", truck.vehicleGUI, true, false);

		Make("Main Camera", null).AddComponent<CameraController>().currentFocusVehicle = truck;

		GameObject target = Make("Target", null);
		target.transform.position = new Vector3(40f, 0f, 30f);
		TargetBase targetBase = target.AddComponent<TargetBase>();
		target.AddComponent<CameraFocusPoint>();

		Tutorial tutorial = Make("Tutorial", null).AddComponent<Tutorial>();
		tutorial.autoCheck = true;
		tutorial.tutorialFocus = truck.gameObject;
		// Empty arrays rather than null, so code that loops over them finds nothing to do.
		tutorial.cameraFocus = new GameObject[0];
		tutorial.targets = new TargetBase[0];
		tutorial.gameObject.AddComponent<Localize>().Term = "TUTORIAL_DRIVE";

		MissionBase mission = Make("Mission_1", null).AddComponent<MissionBase>();
		mission.cameraFocus = new[] { target };
		mission.targets = new[] { targetBase };
		mission.hideOnStart = true;
		mission.focusDelay = 1f;
		mission.gameObject.AddComponent<Localize>().Term = "MISSION_DELIVER";

		MissionManager missionManager = Make("MissionManager", null).AddComponent<MissionManager>();
		// The tutorial comes first in the list and the delivery mission second. With time 60,
		// LevelManager drops a star every 60 s of play: at 130 s, 130/60 gives 2 lost, leaving 1
		// star.
		missionManager.missions = new List<Mission> { new Mission { mission = tutorial }, new Mission { mission = mission } };
		missionManager.time = 60;

		GameObject canvas = Make("Canvas", null, true);
		// The 1280 by 720 canvas rect is the one PopUpSuccess gets as canvasRect.
		canvas.GetComponent<RectTransform>().sizeDelta = new Vector2(1280f, 720f);
		PopUpManager popUps = canvas.AddComponent<PopUpManager>();
		popUps.background = Make("Background", canvas, true).AddComponent<Image>();
		popUps.client = Make("Client", canvas, true);
		popUps.arrow = Make("Arrow", canvas, true);
		popUps.arrow.AddComponent<ArrowAnimation>();

		popUps.popUpMission = Make("PopUpMission", canvas, true).AddComponent<PopUpMission>();
		popUps.popUpMission.count = MakeText("Count", popUps.popUpMission.gameObject);
		popUps.popUpMission.text = MakeText("Text", popUps.popUpMission.gameObject);
		popUps.popUpMission.background = Make("MissionBackground", popUps.popUpMission.gameObject, true).AddComponent<Image>();

		PopUpSuccess success = Make("PopUpSuccess", canvas, true).AddComponent<PopUpSuccess>();
		popUps.popUpSuccess = success;
		success.level = MakeText("Level", success.gameObject);
		success.world = MakeText("World", success.gameObject);
		success.reason = MakeText("Reason", success.gameObject);
		success.failed = Make("Failed", success.gameObject, true).AddComponent<Image>();
		success.approved = Make("Approved", success.gameObject, true).AddComponent<Image>();
		success.canvasRect = canvas.GetComponent<RectTransform>();
		success.stars = new RectTransform[3];
		success.starsBG = new RectTransform[3];
		// The stars sit at x = -150, 0 and 150 for i = 0, 1 and 2, each directly over its own
		// background.
		for (int i = 0; i < 3; i++)
		{
			success.starsBG[i] = Make("StarBG" + (i + 1), success.gameObject, true).GetComponent<RectTransform>();
			success.stars[i] = Make("Star" + (i + 1), success.gameObject, true).GetComponent<RectTransform>();
			success.starsBG[i].anchoredPosition = success.stars[i].anchoredPosition = new Vector2(150f * i - 150f, 0f);
			success.stars[i].sizeDelta = new Vector2(100f, 100f);
		}

		popUps.popUpFailed = Make("PopUpFailed", canvas, true).AddComponent<PopUpFail>();
		popUps.popUpFailed.reason = MakeText("Reason", popUps.popUpFailed.gameObject);
		popUps.popUpFailed.level = MakeText("Level", popUps.popUpFailed.gameObject);
		popUps.popUpFailed.world = MakeText("World", popUps.popUpFailed.gameObject);

		// The pause popup starts hidden; the mission, success and fail popups start active.
		popUps.popUpPause = Make("PopUpPause", canvas, true, false).AddComponent<PopUpPause>();
		popUps.popUpPause.alternativeSteer = Make("AlternativeSteer", popUps.popUpPause.gameObject, true).AddComponent<Toggle>();
		popUps.popUpPause.normalSteer = Make("NormalSteer", popUps.popUpPause.gameObject, true).AddComponent<Toggle>();

		// These start inactive for the game's code to show when needed.
		popUps.noTouch = Make("NoTouch", canvas, true, false);
		popUps.popUpSuccessBG = Make("PopUpSuccessBG", canvas, true, false);
		popUps.skipLevelButton = Make("SkipLevelButton", popUps.popUpFailed.gameObject, true, false);
		popUps.skipLevelButtonPause = Make("SkipLevelButtonPause", popUps.popUpPause.gameObject, true, false);
		popUps.buyAds = Make("BuyAds", success.gameObject, true, false);

		Make("LevelManager", null).AddComponent<LevelManager>();
		// The mask starts hidden; TutorialManager.MakeTutorial places, sizes and shows it.
		Make("TutorialManager", null).AddComponent<TutorialManager>().mask = Make("Mask", canvas, true, false).GetComponent<RectTransform>();
	}

	static void BuildMenu()
	{
		GameObject canvas = Make("MenuCanvas", null, true);
		PopUpManagerMenu popUps = canvas.AddComponent<PopUpManagerMenu>();
		popUps.messagePopUp = Make("MessagePopUp", canvas, true, false);
		popUps.messageHead = MakeText("Head", popUps.messagePopUp);
		popUps.messageText = MakeText("Text", popUps.messagePopUp);
		// One lock per level of world 1, sized from GameManager.world1LevelNum; UpdateLevelPopUps
		// walks the same array.
		popUps.levelLocks = new GameObject[GameManager.world1LevelNum];
		for (int i = 0; i < popUps.levelLocks.Length; i++)
		{
			popUps.levelLocks[i] = Make("LevelLock" + (i + 1), canvas, true);
		}

		MenuGUI shop = Make("Shop", canvas, true).AddComponent<MenuGUI>();
		// The three buy buttons start hidden until MenuGUI.SetupPrices shows them.
		shop.buyButtons = new[] { Make("BuyAdFree", shop.gameObject, true, false), Make("BuyAll", shop.gameObject, true, false), Make("BuyUnLockAllWorlds", shop.gameObject, true, false) };

		Make("Locker", canvas, true).AddComponent<Locker>().worldLock = Make("WorldLock", canvas, true);

		PopUpCrew crewPopUp = Make("CrewPopUp", canvas, true).AddComponent<PopUpCrew>();
		// The popup's lock is checked against crew number 1 when SetLock runs.
		crewPopUp.crewNumber = 1;
		crewPopUp.crewLock = Make("CrewLock", crewPopUp.gameObject, true);
		Make("Crew", null).AddComponent<TouchControlCrew>().crewPopUp = crewPopUp;
	}

	static GameObject Make(string pName, GameObject pParent, bool pUI = false, bool pActive = true)
	{
		// With pUI, the object gets a RectTransform in place of a plain Transform, as UI objects
		// need.
		GameObject go = pUI ? new GameObject(pName, typeof(RectTransform)) : new GameObject(pName);
		go.transform.SetParent((pParent ?? root).transform);
		// Under the inactive root this sets only activeSelf; the object is active in the hierarchy
		// only once root is activated and pActive is true.
		go.SetActive(pActive);
		return go;
	}

	static Text MakeText(string pName, GameObject pParent)
	{
		return Make(pName, pParent, true).AddComponent<Text>();
	}
}
