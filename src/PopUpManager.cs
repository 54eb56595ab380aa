/*
 * Drives the in-level pop-ups: the mission card with its sliding client graphic, the pause panel,
 * and the success and failure panels, plus the buttons that leave, repeat, advance or skip a
 * level. Each panel waits off-screen and slides in through LeanTween value tweens on this
 * gameObject, whose callbacks write a RectTransform position. Because of that, cancelling tweens
 * on this gameObject stops every panel animation at once. Scene changes go through EasyFader and
 * are ignored while a fade is running. Most actions also send an analytics event tagged with the
 * current world and level, and shared state lives in the GameManager, MissionManager and
 * CameraController singletons.
 */
using UnityEngine;
using DarkTonic.MasterAudio;
using I2.Loc;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class PopUpManager : Singleton<PopUpManager> {

    public Image background;

	public PopUpMission popUpMission;

    public GameObject client;
    public GameObject arrow;
    public PopUpSuccess popUpSuccess;
    public PopUpFail popUpFailed;

    public PopUpPause popUpPause;

    public GameObject noTouch;

    /// <summary>
    /// Shown position of the mission card; only its y is tweened (between 250 hidden and -120
    /// shown), while x stays at 500.
    /// </summary>
    private Vector2 popUpFinalPosition = new Vector2(500f, -120f);
    /// <summary>
    /// Base tween length in seconds; show tweens use popUpTime + 0.25 = 0.75 s and the mission hide
    /// uses popUpTime / 2 = 0.25 s.
    /// </summary>
    private float popUpTime = 0.5f;
    /// <summary>
    /// Shown x of the client graphic; it slides between x -275 (hidden) and 116 with y held at 0.
    /// </summary>
    private Vector2 clientFinalPosition = new Vector2(116f, 0f);
    /// <summary>
    /// Off-screen start for the success, failed and pause panels; they drop from y 1250 to 0 and
    /// keep x 0.
    /// </summary>
    private Vector2 successOutPosition = new Vector2(0f, 1250f);

    public GameObject popUpSuccessBG;

    public GameObject skipLevelButton;
    public GameObject skipLevelButtonPause;

    /// <summary>
    /// Changed only by MakePause, and only when the pause is not refused because the level already
    /// ended.
    /// </summary>
    public bool isPaused;

	/// <summary>
	/// Puts the client and mission card at their hidden offsets and hides the panels before any
	/// pop-up is requested; in world 6 both skip buttons are hidden from the start.
	/// </summary>
	private void Awake(){

        isPaused = false;

        SetClientPosition(-275f);
        SetPopUpMissionPosition(250f);

        background.gameObject.SetActive(false);

        arrow.gameObject.SetActive(false);

        popUpMission.gameObject.SetActive(false);
        popUpSuccess.gameObject.SetActive(false);
        popUpFailed.gameObject.SetActive(false);

        if (GameManager.Instance().currentWorld == 6){ //sandbox
            skipLevelButton.gameObject.SetActive(false);
            skipLevelButtonPause.gameObject.SetActive(false);
        }
	}

    public GameObject buyAds;

	/// <summary>
	/// Loads scene index 1 through the fader and marks that the menu is entered from a game, not a
	/// repeat. Returns before changing any state if a fade is already running, so repeated taps
	/// cannot start a second load.
	/// </summary>
	public void ReturnToMenu(){
		Debug.LogError ("===========ReturnToMenu=============");
		if(EasyFader.Instance.isInTransition){
			return;
		}
		GameManager.Instance().levelRepeat = false;
		GameManager.Instance().returningFromGame = true;
		EasyFader.Instance.LoadScene (1);
        SA.Common.Pattern.Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("Action", "ReturnToMenu",  "World_"+GameManager.Instance().currentWorld+"Level_"+GameManager.Instance().currentLevel, (long)Time.timeSinceLevelLoad);
		// Brings the playlist volume back to 1 over 0.5 s, but only when music is enabled and a
		// MasterAudio instance exists in the scene.
		if(GameManager.Instance().useMusic && MasterAudio.Instance !=null){
			MasterAudio.FadePlaylistToVolume("PlaylistController", 1f, 0.5f);
		}
	}

	/// <summary>
	/// World 6 reloads a scene named "Bonus" plus the level number, so level 3 loads "Bonus3",
	/// without the fade guard or the ad path; other worlds repeat with the interstitial allowed.
	/// </summary>
	public void RepeatLevel(){
		Debug.LogError ("===========RepeatLevel=============");
        if(GameManager.Instance().currentWorld == 6){ //sandbox
            EasyFader.Instance.LoadScene ("Bonus" + GameManager.Instance().currentLevel);
        }else{
            RepeatLevelAds(true);
        }
	}

    public void RepeatLevelFail(){
        RepeatLevelAds(false);
    }

    /// <summary>
    /// Shared repeat path: deselects the focused vehicle, flags levelRepeat and reloads the current
    /// level by name. pAd is true from RepeatLevel and false from RepeatLevelFail, and the repeat
    /// interstitial shows only when pAd and GameManager.repeatad are both true.
    /// </summary>
    public void RepeatLevelAds(bool pAd){
        if(EasyFader.Instance.isInTransition){
            return;
        }
        // Requires CameraController to have a focused vehicle; it is deselected before the load is
        // requested.
        CameraController.Instance.currentFocusVehicle.OnVehicleDeSelect();
        GameManager.Instance().levelRepeat = true;
        EasyFader.Instance.LoadScene (GameManager.Instance().GetCurrentLevelName());
        SA.Common.Pattern.Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("Action", "Repeat",  "World_"+GameManager.Instance().currentWorld+"Level_"+GameManager.Instance().currentLevel, (long)Time.timeSinceLevelLoad);
        if(GameManager.Instance().repeatad && pAd){
            GameManager.Instance().ShowInterstitialRepeat();
        }
    }

    public void SetNilStars(){
        GameManager.Instance().SetCurrentStars(0);
    }

	/// <summary>
	/// Levels run up to 30 per world. Below 30 the level number is raised before the scene name is
	/// built, so level 12 loads level 13 and the analytics label reports 13. At 30 the
	/// world-finished event is sent and control passes to ReturnToMenu.
	/// </summary>
	public void NextLevel(){
		Debug.LogError ("===========NextLevel=============");
		if(EasyFader.Instance.isInTransition){
			return;
		}
		if(GameManager.Instance().currentLevel<30){
			GameManager.Instance().levelRepeat = false;
			GameManager.Instance().currentLevel++;
			EasyFader.Instance.LoadScene (GameManager.Instance().GetCurrentLevelName());
            SA.Common.Pattern.Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("Action", "NextLevel",  "World_"+GameManager.Instance().currentWorld+"Level_"+GameManager.Instance().currentLevel, (long)Time.timeSinceLevelLoad); 
		}else{
            SA.Common.Pattern.Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("Action", "WorldFinished",  "World_"+GameManager.Instance().currentWorld+"Level_"+GameManager.Instance().currentLevel, (long)Time.timeSinceLevelLoad); 
			ReturnToMenu();
		}
	}

	private void OnApplicationFocus(bool focusStatus) {
		if (focusStatus) {
		} else{
		}
	}

	public void RemovePause(){
        SA.Common.Pattern.Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("Action", "UnPaused",  "World_"+GameManager.Instance().currentWorld+"Level_"+GameManager.Instance().currentLevel, (long)Time.timeSinceLevelLoad); 
		MakePause (false);
	}

    /// <summary>
    /// Sends only the share analytics event; no other action is taken here.
    /// </summary>
    public void ShowEveryPlayShare(){
        SA.Common.Pattern.Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("Action", "ShareEveryplay",  "World_"+GameManager.Instance().currentWorld+"Level_"+GameManager.Instance().currentLevel, (long)Time.timeSinceLevelLoad); 
    }

    /// <summary>
    /// Pause entry point that logs the event first; RemovePause is its counterpart.
    /// </summary>
    public void MakePauseNow(){
        SA.Common.Pattern.Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("Action", "Paused",  "World_"+GameManager.Instance().currentWorld+"Level_"+GameManager.Instance().currentLevel, (long)Time.timeSinceLevelLoad); 
        MakePause(true);
    }

	/// <summary>
	/// Refused once MissionManager reports the level failed or finished, so the pause panel cannot
	/// open over a result panel. Showing resets the panel to y 1250, bounces it to 0 over 0.75 s
	/// and enables noTouch. Hiding cancels every tween on this gameObject, including any client or
	/// mission tween, then parks the panel off-screen and inactive.
	/// </summary>
	public void MakePause(bool pPause){
		Debug.LogError ("===========MakePause=============");
		if (MissionManager.Instance.levelFailed || MissionManager.Instance.levelFinished) {
			return;
		}
        isPaused = pPause;
		if (pPause) {
			popUpPause.gameObject.GetComponent<RectTransform> ().anchoredPosition = successOutPosition;
			popUpPause.gameObject.SetActive (true);
			LeanTween.value (gameObject,SetPopUpPausePosition,successOutPosition.y,0f,popUpTime+0.25f).setEase(LeanTweenType.easeOutBounce);
			noTouch.SetActive(true);
		} else {
			LeanTween.cancel (gameObject); 
			popUpPause.gameObject.GetComponent<RectTransform> ().anchoredPosition = successOutPosition;
			popUpPause.gameObject.SetActive (false);
            noTouch.SetActive(false);
		}
	}

    private void SetTimeScale(){
        Time.timeScale = 0f;
    }

	/// <summary>
	/// Builds the failure panel: requests a native ad through an Android Java class, restores music
	/// volume, fills the reason, level and world texts, then slides the client in and drops the
	/// panel. The reason text comes from a localization term chosen per FAILREASON value; a value
	/// not listed leaves the previous text.
	/// </summary>
	public void MakeSuccessFailed(FAILREASON pReason){
		Debug.LogError ("===========MakeSuccessFailed=============");

        // The Java class handle is disposed right after the static call, releasing its native
        // reference.
        var javaClass = new AndroidJavaClass("com.ixnodex.rxdld.vivo.NativeAdManage");
        javaClass.CallStatic("show", "YOUR_NATIVE_AD_ID");
        javaClass.Dispose();

        if(GameManager.Instance().useMusic && MasterAudio.Instance !=null){
            MasterAudio.FadePlaylistToVolume("PlaylistController", 1f, 0.5f);
        }

		popUpFailed.gameObject.GetComponent<RectTransform> ().anchoredPosition = successOutPosition;
		popUpFailed.gameObject.SetActive (true);
        popUpSuccessBG.SetActive(true);
		switch (pReason) {
		case FAILREASON.EXPLOSION:
            popUpFailed.reason.text = ScriptLocalization.Get ("Mission Explosion");
			break;
		case FAILREASON.TIME:
            popUpFailed.reason.text = ScriptLocalization.Get ("Mission Time");
			break;
		case FAILREASON.GENERICFAIL:
            popUpFailed.reason.text = ScriptLocalization.Get ("Mission Failed");
			break;
		case FAILREASON.CARCRASH:
			popUpFailed.reason.text = ScriptLocalization.Get ("Mission Crash");
			break;
		case FAILREASON.KILL:
			popUpFailed.reason.text = ScriptLocalization.Get ("Mission Kill");
			break;
		case FAILREASON.FALL:
			popUpFailed.reason.text = ScriptLocalization.Get ("Mission Fall");
			break;
		}
		client.gameObject.SetActive (true);
		background.gameObject.SetActive (true);
		// Fixed prefix followed by the current level number.
		popUpFailed.level.text = "关卡 " + GameManager.Instance().currentLevel;
		// Worlds 1 to 6 map to localization terms; any other world number leaves the world text
		// unchanged.
		switch (GameManager.Instance().currentWorld) {
		case 1:
			popUpFailed.world.text = LocalizationManager.GetTermTranslation ("WORLD_SUBURBS");
			break;
		case 2:
			popUpFailed.world.text = LocalizationManager.GetTermTranslation ("WORLD_HARBOUR");
			break;
		case 3:
			popUpFailed.world.text = LocalizationManager.GetTermTranslation ("WORLD_DESERT");
			break;
		case 4:
			popUpFailed.world.text = LocalizationManager.GetTermTranslation ("WORLD_CITY");
			break;
		case 5:
			popUpFailed.world.text = LocalizationManager.GetTermTranslation ("WORLD_NORTH");
			break;
        case 6:
            popUpFailed.world.text = LocalizationManager.GetTermTranslation ("SANDBOX");
            break;
		}
		// Both tweens run for 0.75 s in parallel on this gameObject: the client slides from x -275
		// to 116 while the panel bounces from y 1250 to 0.
		LeanTween.value (gameObject,SetClientPosition,-275f,clientFinalPosition.x,popUpTime+0.25f).setEase(LeanTweenType.easeOutSine);
		LeanTween.value (gameObject,SetPopUpFailedPosition,successOutPosition.y,0f,popUpTime+0.25f).setEase(LeanTweenType.easeOutBounce);
		// The fail interstitial gets the same 0.75 s delay as the panel animation.
		if(GameManager.Instance().adsAfterFail){
			GameManager.Instance().ShowInterstitialDelayFail(popUpTime+0.25f);
		}
        // Reads the stored stars at index currentLevel - 1 of the current world; for level 5 that
        // is index 4.
        int lastLevelStar = GameManager.Instance().GetStars(GameManager.Instance().currentWorld, GameManager.Instance().currentLevel-1);
        // The skip buttons on both the fail and pause panels appear only when Unity Ads is
        // initialized and ready, that star value is -1, GameManager allows skipping and the world
        // is not 6. Otherwise both are hidden.
        if(Advertisement.isInitialized && Advertisement.IsReady() && lastLevelStar == -1 && GameManager.Instance().canSkipLevel && GameManager.Instance().currentWorld != 6){
            skipLevelButton.gameObject.SetActive(true);
            skipLevelButtonPause.gameObject.SetActive(true);
        }else{
            skipLevelButton.gameObject.SetActive(false);
            skipLevelButtonPause.gameObject.SetActive(false);
        }
	}

    /// <summary>
    /// Success counterpart of MakeSuccessFailed: restores music, fills the level and world texts,
    /// starts the star animation with LevelManager's star count, shows buyAds only when useAds is
    /// set, then runs the same 0.75 s slide-in. The interstitial is always scheduled with that
    /// delay, and the win sound plays at once.
    /// </summary>
    public void MakeSuccessPopUp(){
        Debug.LogError ("===========MakeSuccessPopUp=============");
        if(GameManager.Instance().useMusic && MasterAudio.Instance !=null){
            MasterAudio.FadePlaylistToVolume("PlaylistController", 1f, 0.5f);
        }
		popUpSuccess.gameObject.GetComponent<RectTransform> ().anchoredPosition = successOutPosition;
		popUpSuccess.gameObject.SetActive (true);
		client.gameObject.SetActive (true);
		background.gameObject.SetActive (true);
		popUpSuccess.level.text = "关卡 " + GameManager.Instance().currentLevel;
		popUpSuccess.MakeStars (LevelManager.Instance.levelStars);
        popUpSuccessBG.SetActive(true);
        if(GameManager.Instance().useAds){
            buyAds.SetActive(true);
        }else{
            buyAds.SetActive(false);
        }
		switch (GameManager.Instance().currentWorld) {
			case 1:
				popUpSuccess.world.text = LocalizationManager.GetTermTranslation ("WORLD_SUBURBS");
				break;
			case 2:
				popUpSuccess.world.text = LocalizationManager.GetTermTranslation ("WORLD_HARBOUR");
				break;
			case 3:
				popUpSuccess.world.text = LocalizationManager.GetTermTranslation ("WORLD_DESERT");
				break;
			case 4:
				popUpSuccess.world.text = LocalizationManager.GetTermTranslation ("WORLD_CITY");
				break;
			case 5:
				popUpSuccess.world.text = LocalizationManager.GetTermTranslation ("WORLD_NORTH");
				break;
            case 6:
                popUpSuccess.world.text = LocalizationManager.GetTermTranslation ("SANDBOX");
                break;
		}
		LeanTween.value (gameObject,SetClientPosition,-275f,clientFinalPosition.x,popUpTime+0.25f).setEase(LeanTweenType.easeInSine);
		LeanTween.value (gameObject,SetPopUpSuccessPosition,successOutPosition.y,0f,popUpTime+0.25f).setEase(LeanTweenType.easeOutBounce);
		GameManager.Instance().ShowInterstitialDelay(popUpTime+0.25f);
        MasterAudio.PlaySound ("win");
	}

	/// <summary>
	/// Tween callback that keeps x from successOutPosition (0) and writes the tweened y; the failed
	/// and pause setters below do the same for their panels.
	/// </summary>
	private void SetPopUpSuccessPosition(float pY){
		popUpSuccess.gameObject.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (successOutPosition.x, pY) ;
	}

    private void SetPopUpFailedPosition(float pY){
        popUpFailed.gameObject.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (successOutPosition.x, pY) ;
    }

    private void SetPopUpPausePosition(float pY){
        popUpPause.gameObject.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (successOutPosition.x, pY) ;
    }

	/// <summary>
	/// Public entry for showing a mission card; forwards straight to the show animation.
	/// </summary>
	public void MakePopUp(MissionBase pMission){
		MakePopUpAnimationShow (pMission);
	}

	/// <summary>
	/// Fills the card body from the Localize term on the mission object, or from an empty term when
	/// there is none. Without a Tutorial component the header is the upper-cased "Mission"
	/// translation plus number and total, such as MISSION 2/5; with one, it is just the upper-cased
	/// "Tutorial" translation.
	/// </summary>
	private void MakePopUpAnimationShow(MissionBase pMission){
		popUpMission.gameObject.SetActive (true);
		client.gameObject.SetActive (true);
		Tutorial tutorial = pMission.gameObject.GetComponent<Tutorial>();
		if (tutorial == null) {
			string missionTerm = string.Empty;
			Localize missionLocalization = pMission.gameObject.GetComponent<Localize> ();
			if (missionLocalization != null) {
				missionTerm = missionLocalization.Term;
			}
			popUpMission.text.text = LocalizationManager.GetTermTranslation (missionTerm);
			string missionCount = LocalizationManager.GetTermTranslation ("Mission");
			missionCount = missionCount.ToUpper ();
			popUpMission.count.text = missionCount+" " + MissionManager.Instance.GetMissionNumber (pMission) + "/" + MissionManager.Instance.GetMissionCount();
            popUpMission.background.color = Color.white;
		} else {
			string missionTerm = string.Empty;
			Localize missionLocalization = pMission.gameObject.GetComponent<Localize> ();
			if (missionLocalization != null) {
				missionTerm = missionLocalization.Term;
			}
			popUpMission.text.text = LocalizationManager.GetTermTranslation (missionTerm);
			string missionCount = LocalizationManager.GetTermTranslation ("Tutorial");
			missionCount = missionCount.ToUpper ();
			popUpMission.count.text = missionCount;
            popUpMission.background.color = Color.white;
		}

		// The dim background and slide-in start only while MissionManager is not already showing a
		// message; otherwise the card text is refreshed without moving.
		if (!MissionManager.Instance.isShowingMessage) {
            background.gameObject.SetActive(true);
			LeanTween.value (gameObject,SetPopUpMissionPosition,250f,popUpFinalPosition.y,popUpTime+0.25f).setEase(LeanTweenType.easeOutBounce);
			LeanTween.value (gameObject,SetClientPosition,-275f,clientFinalPosition.x,popUpTime+0.25f).setEase(LeanTweenType.easeOutSine);
		}
	}

	/// <summary>
	/// Turns off the background and cancels all tweens on this gameObject before sliding the card
	/// back to y 250 and the client to x -275 over 0.25 s, so a running show tween cannot fight the
	/// hide.
	/// </summary>
	private void MakePopUpAnimationHide(){
        background.gameObject.SetActive(false);
        LeanTween.cancel (gameObject); 
		LeanTween.value (gameObject,SetPopUpMissionPosition,popUpFinalPosition.y,250f,popUpTime/2f).setEase(LeanTweenType.easeInSine);
		LeanTween.value (gameObject,SetClientPosition,clientFinalPosition.x,-275f,popUpTime/2f).setEase(LeanTweenType.easeInSine);
	}

	/// <summary>
	/// Tween callback; x is held at 500 from popUpFinalPosition.
	/// </summary>
	private void SetPopUpMissionPosition(float pY){
		popUpMission.gameObject.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (popUpFinalPosition.x, pY) ;
	}

	/// <summary>
	/// Tween callback; y is held at 0 from clientFinalPosition.
	/// </summary>
	private void SetClientPosition(float pX){
		client.gameObject.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (pX, clientFinalPosition.y) ;
	}

	/// <summary>
	/// Dismisses the mission message and hands control back to the focused vehicle, doing nothing
	/// once the level has ended or when no message is showing. In bonus play, and for missions
	/// without an autoCheck Tutorial, it stops camera tweens, hides the card, re-enables the
	/// vehicle GUI and selection, turns on camera auto mode, clears isShowingMessage, hides the
	/// arrow, shows the mission button and notifies TutorialManager.
	/// </summary>
	public void CancelMissionAnimation(){
        if (MissionManager.Instance.levelFailed || MissionManager.Instance.levelFinished) {
            return;
        }
		if (!MissionManager.Instance.isShowingMessage) {
			return;
		}
        if(GameManager.Instance().isPlayingBonus){
            LeanTween.cancel(CameraController.Instance.gameObject);
            MakePopUpAnimationHide();
            GameGUIController.Instance.SetGUI(CameraController.Instance.currentFocusVehicle.vehicleGUI, true);
            CameraController.Instance.currentFocusVehicle.isActivated = true;
            CameraController.Instance.currentFocusVehicle.OnVehicleSelect();
            CameraController.Instance.autoMode = true;
            MissionManager.Instance.isShowingMessage = false;
            arrow.SetActive(false);
            GameGUIController.Instance.missionButton.SetActive(true);
            TutorialManager.Instance.TutorialClick();
        }else{
		// Needs a current mission; a Tutorial with autoCheck only notifies TutorialManager and
		// asks MissionManager to check missions, leaving the card and isShowingMessage unchanged.
		Tutorial tutorial = MissionManager.Instance.currentMission.gameObject.GetComponent<Tutorial> ();
		if (tutorial != null && tutorial.autoCheck) {
            TutorialManager.Instance.TutorialClick();
			MissionManager.Instance.CheckMissions ();
		} else {
            LeanTween.cancel(CameraController.Instance.gameObject);
                MakePopUpAnimationHide();
            GameGUIController.Instance.SetGUI(CameraController.Instance.currentFocusVehicle.vehicleGUI, true);
            CameraController.Instance.currentFocusVehicle.isActivated = true;
            CameraController.Instance.currentFocusVehicle.OnVehicleSelect();
            CameraController.Instance.autoMode = true;
			MissionManager.Instance.isShowingMessage = false;
			arrow.SetActive (false);
			GameGUIController.Instance.missionButton.SetActive (true);
            TutorialManager.Instance.TutorialClick();
		}
        }
	}

    /// <summary>
    /// Logs the skip and requests a reward video from GameManager; no level change happens in this
    /// method.
    /// </summary>
    public void SkipLevel(){
        SA.Common.Pattern.Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("Action", "SkipLevel",  "World_"+GameManager.Instance().currentWorld+"Level_"+GameManager.Instance().currentLevel, (long)Time.timeSinceLevelLoad);
        GameManager.Instance().ShowRewardVideo();
    }

}
