/*
 * Runs a level's missions in list order. Start activates them, puts the camera at the first
 * non-tutorial mission, hides targets flagged hideOnStart and calls CheckMissions. CheckMissions
 * finds the first mission not yet completed and either shows its tutorial popup or reveals its
 * targets and flies the camera there. ShowMission and AnimateTargetNext then cycle the camera
 * between that mission's focus points. targetIndex, currentMission and the isShowingMessage,
 * levelFinished and levelFailed flags are shared by these paths. The flags stop the mission button
 * and later checks once a message is up or the level has ended.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Mission manager. Controla las animaciones de cámara y el chequeo de misiones del nivel.
/// </summary>
public class MissionManager : Singleton<MissionManager> {

	/// <summary>   
	/// Lista de las misiones de cada escenario.
	/// </summary>
	[HideInInspector]
	public List<Mission> missions;
	/// <summary>
	/// Mission whose focus points the camera tours; set by CheckMissions and SetTutorial and read
	/// by ButtonPressed, ShowMission and AnimateTargetNext.
	/// </summary>
	[HideInInspector]
	public MissionBase currentMission;
	

	/// <summary>
	/// Makes the bonus branch of CheckMissions show the first mission's tutorial only once; later
	/// calls in bonus mode do nothing.
	/// </summary>
	private bool  bonusFirstCheck;
	/// <summary>
	/// Set while a popup or camera tour is showing; it blocks the mission button in ButtonPressed.
	/// </summary>
	[HideInInspector]
	public bool isShowingMessage;
	[HideInInspector]
	public bool levelFinished;
	[HideInInspector]
	public bool levelFailed;
	[HideInInspector]
	public bool showCarSelects;
	[HideInInspector]
	public bool isPaused;

	/// <summary>
	/// When zero, completing every mission ends the level; otherwise it picks the chapter scene
	/// that NextChapter loads.
	/// </summary>
	public int nextChapter;

	public int time;

	/// <summary>
	/// Position in currentMission.cameraFocus of the point the camera is at or moving to. It is
	/// shared by ButtonPressed, CheckMissions and AnimateTargetNext.
	/// </summary>
	int targetIndex = -1;
	

	void OnEnable() {
		GameGUIController.ButtonPressed += ButtonPressed;
	}

	void OnDisable() {
		GameGUIController.ButtonPressed -= ButtonPressed;
	}

	/// <summary>
	/// Replays the current mission's camera tour when the "Mission" button is pressed. It deselects
	/// the focused vehicle, hides the HUD buttons and flies to the first usable focus point, then
	/// calls ShowMission. The isArrayNull guard keeps GetNextFPIndex from scanning a list with no
	/// objects in it.
	/// </summary>
	void ButtonPressed( string pName ) {
		if ( pName == "Mission" && !isShowingMessage && !levelFinished ) {
			if ( isArrayNull( currentMission.cameraFocus ) ) {
				return;
			}
			Singleton<CameraController>.Instance.currentFocusVehicle.OnVehicleDeSelect();
			Singleton<GameGUIController>.Instance.SetGUI( null );
			targetIndex = 0;
			// A mission may name its own vehicle; it becomes the focused vehicle and both it and
			// the old one are deactivated.
			if ( currentMission.selectVehicle != null ) {	
				Singleton<CameraController>.Instance.currentFocusVehicle.isActivated = false;
				Singleton<CameraController>.Instance.currentFocusVehicle = currentMission.selectVehicle;
			}

			Singleton<CameraController>.Instance.currentFocusVehicle.isActivated = false;
			Singleton<CameraController>.Instance.autoMode = false;

			Singleton<GameGUIController>.Instance.missionButton.SetActive( false );
			Singleton<GameGUIController>.Instance.pauseButton.SetActive( false );
			Singleton<GameGUIController>.Instance.repeatButton.SetActive( false );
			Singleton<GameGUIController>.Instance.stars.SetActive( false );

			targetIndex = GetNextFPIndex( targetIndex, currentMission.cameraFocus );
			Vector3 focusPointPosition = CameraController.CameraFocusPointToVector3( currentMission.cameraFocus[targetIndex].GetComponent<CameraFocusPoint>() ); 
			float zoomDistance = Vector3.Distance( focusPointPosition, Singleton<CameraController>.Instance.gameObject.transform.position );
			// Travel time grows with distance at 20 units per second but stays between 0.1 and 0.5
			// seconds: 4 units gives 0.2 s, 30 units gives 1.5 s, clamped to 0.5 s.
			float moveDuration = zoomDistance / 20f;
			moveDuration = Mathf.Clamp( moveDuration, 0.1f, 0.5f );
			LeanTween.move( Singleton<CameraController>.Instance.gameObject, focusPointPosition, moveDuration ).setEase( LeanTweenType.easeInOutQuad );
			LeanTween.delayedCall(moveDuration, ShowMission);
		}
	}

	/// <summary>
	/// Scans forward from pCurrentIndex, wrapping to 0 past the end, and returns the first slot
	/// that is non-null and either has no TargetBase or has one that is not full. If no slot
	/// qualifies, the loop never returns, so callers need at least one such point.
	/// </summary>
	int GetNextFPIndex( int pCurrentIndex, GameObject[] pPoints ) {
		while ( true ) {
			if ( pCurrentIndex > pPoints.Length - 1 ) {
				pCurrentIndex = 0;
			}
			if ( pPoints[pCurrentIndex] == null ) {
				pCurrentIndex++;
				continue;
			}
			TargetBase target = pPoints[pCurrentIndex].GetComponent<TargetBase>();
			if ( target != null ) {
				if ( !target.isFull ) {
					return pCurrentIndex;
				}
			} else if ( pPoints[pCurrentIndex] != null ) {
				return pCurrentIndex;
			}
			pCurrentIndex++;
		}
	}

	/// <summary>
	/// Returns true when every slot is null, and also for an empty array.
	/// </summary>
	bool isArrayNull( GameObject[] pPoints ) {
		bool allNull = true;
		for ( int i = 0; i < pPoints.Length; i++ ) {
			if ( pPoints[i] != null ) {
				allNull = false;
			}
		}
		return allNull;
	}

	void Awake() {
	}

	void Start () {
		InitMissions();
		SetAllTargetsVisibilty( false );
		CheckMissions();
	}

	/// <summary>
	/// After activating every mission, places the camera directly at cameraFocus[0] of the first
	/// mission without a Tutorial component. That slot must hold a CameraFocusPoint.
	/// </summary>
	public void InitMissions() {
		for ( int i = 0; i < missions.Count; i++ ) {
			missions[i].mission.active = true;
		}
		for ( int i = 0; i < missions.Count; i++ ) {
			Tutorial tut = missions[i].mission.gameObject.GetComponent<Tutorial>();
			if ( tut == null ) {
				Singleton<CameraController>.Instance.SetCameraPositionDirect( missions[i].mission.cameraFocus[0].GetComponent<CameraFocusPoint>() );
				break;
			}
		}
	}

	/// <summary>
	/// Counts only missions without a Tutorial component.
	/// </summary>
	public int GetMissionCount() {
		int tutCount = 0;
		for ( int i = 0; i < missions.Count; i++ ) {
			Tutorial tut = missions[i].mission.gameObject.GetComponent<Tutorial>();
			if ( tut != null ) {
				tutCount++;
			}
		}
		return missions.Count - tutCount;
	}

	/// <summary>
	/// Gives the 1-based number shown to the player by subtracting every tutorial in the list from
	/// the list position. For example, with [tutorial, tutorial, A, B], A gets 3 - 2 = 1. It
	/// returns -1 when pMission is not in the list.
	/// </summary>
	public int GetMissionNumber( MissionBase pMission ) {
		int tutCount = 0;
		for ( int i = 0; i < missions.Count; i++ ) {
			Tutorial tut = missions[i].mission.gameObject.GetComponent<Tutorial>();
			if ( tut != null ) {
				tutCount++;
			}
		}
		for ( int i = 0; i < missions.Count; i++ ) {
			if ( missions[i].mission == pMission ) {
				return i + 1 - tutCount;
			}
		}
		return -1;
	}

	/// <summary>
	/// Only missions flagged hideOnStart are affected. Start hides their targets, and CheckMissions
	/// reveals each mission's targets when it becomes current.
	/// </summary>
	public void SetAllTargetsVisibilty( bool pVisible ) {
		for ( int i = 0; i < missions.Count; i++ ) {
			if ( missions[i].mission.hideOnStart ) {
				SetTargetsVisibilty( missions[i].mission.cameraFocus, pVisible );
			}
		}
	}

	void SetTargetsVisibilty( GameObject[] pTargets, bool pVisible ) {
		for ( int i = 0; i < pTargets.Length; i++ ) {
			// Empty slots are skipped, as in GetNextFPIndex.
			if ( pTargets[i] == null ) {
				continue;
			}
			// Vehicles among the focus objects are never hidden or shown; only non-vehicle targets
			// are switched on and off.
			VehicleBase vehicle = pTargets[i].GetComponent<VehicleBase>();
			if ( vehicle == null ) {
				pTargets[i].SetActive( pVisible );
			}
		}
	}

/// <summary>
/// Muestra el mensaje tutorial de la misión indicada.
/// </summary>
	void SetTutorial( Tutorial tut, MissionBase mission ) {
			// Marking the tutorial completed right away lets the next CheckMissions call move past
			// it.
			mission.alreadyDisplayed = true;
			mission.isCompleted = true;
			currentMission = mission;
			Singleton<CameraController>.Instance.autoMode = false;


			// tutorialFocus may be a camera point, a vehicle or both. The camera jumps to a point,
			// and a vehicle becomes the focused vehicle.
			CameraFocusPoint tutorialFocusCPI = tut.tutorialFocus.GetComponent<CameraFocusPoint>();
			if ( tutorialFocusCPI != null ) {
				Singleton<CameraController>.Instance.SetCameraPositionDirect( tutorialFocusCPI );
			}

			if ( tut.showVehicleGUI ) {
				Singleton<GameGUIController>.Instance.SetGUI( Singleton<CameraController>.Instance.currentFocusVehicle.vehicleGUI );
			}

			if ( tut.connectButton ) {
				Singleton<GameGUIController>.Instance.connectButton.SetActive( true );
			}

			VehicleBase tutorialFocus = tut.tutorialFocus.GetComponent<VehicleBase>();
			if ( tutorialFocus != null ) {
				Singleton<CameraController>.Instance.currentFocusVehicle = tutorialFocus;
				Singleton<CameraController>.Instance.currentFocusVehicle.isActivated = true;

				// With activateCar off, the vehicle stays inactive, its GUI is hidden and
				// showCarSelects is raised. Otherwise the camera follows it in auto mode.
				if ( !tut.activateCar ) {
					Singleton<GameGUIController>.Instance.SetGUI( null );
					Singleton<CameraController>.Instance.currentFocusVehicle.isActivated = false;
					showCarSelects = true;
				} else {
					showCarSelects = false;
					Singleton<CameraController>.Instance.autoMode = true;
				}
			}


			Singleton<GameGUIController>.Instance.missionButton.SetActive( tut.showMissionButton );



			Singleton<GameGUIController>.Instance.pauseButton.SetActive( false );
			Singleton<GameGUIController>.Instance.repeatButton.SetActive( false );
			Singleton<GameGUIController>.Instance.stars.SetActive( false );

			Singleton<PopUpManager>.Instance.MakePopUp( currentMission );

			isShowingMessage = true;

			if ( tut.makeHole ) {
				// The tutorial mask is moved under the hole's parent so the hole's
				// anchoredPosition is read in the same space.
				Singleton<TutorialManager>.Instance.mask.SetParent( tut.holeRectTransform.transform.parent );
				Singleton<TutorialManager>.Instance.MakeTutorial( tut.holeRectTransform.anchoredPosition, tut.radius, null );
			}
	}

	/// <summary>
	/// Checks the missions. Si en el nivel hay misiones no completadas muestra el tutorial o lleva la cámara a los targets de la misión.
	/// Si todas las misiones están completadas, entonces se finaliza el nivel.
	/// </summary>
	public void CheckMissions() {
		// Once the level has failed or finished, further checks are ignored.
		if ( Singleton<MissionManager>.Instance.levelFailed || Singleton<MissionManager>.Instance.levelFinished ) {
			return;
		}



		// Bonus play bypasses the normal mission scan: it shows the first mission's tutorial once,
		// with an interstitial from level 4 upward.
		if ( GameManager.Instance().isPlayingBonus ) {
			if ( !bonusFirstCheck ) {
				bonusFirstCheck = true;
				Tutorial tut = missions[0].mission.gameObject.GetComponent<Tutorial>();
				SetTutorial( tut, missions[0].mission );
				if ( GameManager.Instance().currentLevel > 3 ) {
					GameManager.Instance().ShowInterstitialBonus();
				}
			}
			return;
		}		


		bool levelCompleted = true;

		// Missions are handled strictly in list order; the first incomplete one decides what
		// happens, and the method returns after acting on it.
		for ( int i = 0; i < missions.Count; i++ ) {
			if ( !missions[i].mission.isCompleted ) {
				levelCompleted = false;
				Tutorial tut = missions[i].mission.gameObject.GetComponent<Tutorial>();
				if ( tut != null ) {
					// When the level is being repeated, tutorials are marked done without showing
					// them and the scan continues to the next mission.
					if ( !GameManager.Instance().levelRepeat ) {
						SetTutorial( tut, missions[i].mission );
						return;
					} else {
						missions[i].mission.alreadyDisplayed = true;
						missions[i].mission.isCompleted = true;
					}
				} else {



					// Cancelling tweens on the camera object also cancels delayed calls bound to
					// it, such as a pending ShowMission or AnimateTargetNext loop from the
					// previous mission.
					if ( isShowingMessage ) {
						LeanTween.cancel( Singleton<CameraController>.Instance.gameObject );
					}
					SetTargetsVisibilty( missions[i].mission.cameraFocus, true );


					showCarSelects = false;
					missions[i].mission.alreadyDisplayed = true;
					currentMission = missions[i].mission;
					targetIndex = 0;


					Singleton<CameraController>.Instance.currentFocusVehicle.isActivated = false;
					Singleton<CameraController>.Instance.currentFocusVehicle.OnVehicleDeSelect();
					Singleton<CameraController>.Instance.autoMode = false;

					Singleton<GameGUIController>.Instance.missionButton.SetActive( false );
					Singleton<GameGUIController>.Instance.pauseButton.SetActive( false );
					Singleton<GameGUIController>.Instance.repeatButton.SetActive( false );
					Singleton<GameGUIController>.Instance.stars.SetActive( false );

					targetIndex = GetNextFPIndex( targetIndex, currentMission.cameraFocus );
					Vector3 focusPointPosition = CameraController.CameraFocusPointToVector3( currentMission.cameraFocus[targetIndex].GetComponent<CameraFocusPoint>() ); 
					float zoomDistance = Vector3.Distance( focusPointPosition, Singleton<CameraController>.Instance.gameObject.transform.position );
					float moveDuration = zoomDistance / 20f;
					moveDuration = Mathf.Clamp( moveDuration, 0.1f, 0.5f );
					// The move waits half its duration before starting, and ShowMission fires
					// after moveDuration, so the popup appears while the camera is still halfway
					// through its move.
					LeanTween.move( Singleton<CameraController>.Instance.gameObject, focusPointPosition, moveDuration ).setEase( LeanTweenType.easeInOutQuad ).setDelay( moveDuration / 2f );
					LeanTween.delayedCall(Singleton<CameraController>.Instance.gameObject, moveDuration, ShowMission);


					return;
				}
			}
		}
		// Si están todas completadas, se finaliza el nivel o se pasa al siguiente capítulo.

		if ( levelCompleted ) {
			// The flags are set before the 1.5 s delay so that ButtonPressed and later
			// CheckMissions calls stop at once.
			isShowingMessage = true;
			levelFinished = true;
			if ( levelFailed ) {
				return;
			}
			if ( nextChapter == 0 ) {
				LeanTween.delayedCall(Singleton<CameraController>.Instance.gameObject, 1.5f, MakeLevelCompleted );
			} else {
				LeanTween.delayedCall(Singleton<CameraController>.Instance.gameObject, 1.5f, NextChapter );
			}
		}
	}

	/// <summary>
	/// Clears all running tweens, including the camera tour loop, hides the HUD and fades to the
	/// scene named after the current level plus "_Chapter_" and nextChapter, for example
	/// "_Chapter_2".
	/// </summary>
	void NextChapter() {
		LeanTween.reset(); // si queremos tiempo para mostrar el panel y no tuncarlo, no hacemos LeanTween.reset() entonces el panel ni se mostrará
		Singleton<CameraController>.Instance.currentFocusVehicle.OnVehicleDeSelect();
		Singleton<GameGUIController>.Instance.SetGUI( null );

		Singleton<GameGUIController>.Instance.missionButton.SetActive( false );
		Singleton<GameGUIController>.Instance.pauseButton.SetActive( false );
		Singleton<GameGUIController>.Instance.repeatButton.SetActive( false );
		Singleton<GameGUIController>.Instance.stars.SetActive( false );

		Singleton<CameraController>.Instance.currentFocusVehicle.isActivated = false;
		Singleton<CameraController>.Instance.autoMode = false;

		SingletonPermanent<EasyFader>.Instance.LoadScene( GameManager.Instance().GetCurrentLevelName() + "_Chapter_" + nextChapter );
		Debug.LogError("===========NextChapter============="+GameManager.Instance().GetCurrentLevelName()+"_Chapter_"+nextChapter);
	}

	/// <summary>
	/// The guard and the flags set here make repeated failure reports start only one coroutine, and
	/// they stop later mission checks.
	/// </summary>
	public void MakeLevelFailedDelay( FAILREASON pReason ) {
		if ( levelFailed || levelFinished ) {
			return;
		}
		isShowingMessage = true;
		levelFailed = true;
		StartCoroutine( MakeLevelFailed( pReason ) );
	}

	/// <summary>
	/// The analytics event uses the seconds since the level loaded as its value; the failure popup
	/// appears one second later.
	/// </summary>
	IEnumerator MakeLevelFailed( FAILREASON pReason ) {
		SA.Common.Pattern.Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("Level",
		                                                                      "Failed_" + pReason.ToString(),
		 "World_" + GameManager.Instance().currentWorld + "_Level_" +
		 GameManager.Instance().currentLevel, (long)Time.timeSinceLevelLoad);
  		yield return new WaitForSeconds( 1f );
		GameManager.Instance().returningFromGame = true;
		Singleton<PopUpManager>.Instance.MakeSuccessFailed( pReason );

		Singleton<CameraController>.Instance.currentFocusVehicle.OnVehicleDeSelect();
		Singleton<GameGUIController>.Instance.SetGUI( null );

		Singleton<GameGUIController>.Instance.missionButton.SetActive( false );
		Singleton<GameGUIController>.Instance.pauseButton.SetActive( false );
		Singleton<GameGUIController>.Instance.repeatButton.SetActive( false );
		Singleton<GameGUIController>.Instance.stars.SetActive( false );

		Singleton<CameraController>.Instance.currentFocusVehicle.isActivated = false;
		Singleton<CameraController>.Instance.autoMode = false;
	}

	/// <summary>
	/// Shows the success popup, hides the HUD and saves the star count for this level.
	/// </summary>
	void MakeLevelCompleted() {
		Debug.LogError("===========MakeLevelCompleted=============");
		AndroidJavaClass jc = new AndroidJavaClass("com.ixnodex.rxdld.vivo.NativeAdManage");
        jc.CallStatic ("show", "YOUR_NATIVE_AD_ID");
        jc.Dispose();
		SA.Common.Pattern.Singleton<AndroidGoogleAnalytics>.Instance.SendEvent
		("Level","Completed",
		 "World_" + GameManager.Instance().currentWorld + "_Level_" +
		 GameManager.Instance().currentLevel, (long)Time.timeSinceLevelLoad); 

		GameManager.Instance().returningFromGame = true;
		Singleton<PopUpManager>.Instance.MakeSuccessPopUp();

		Singleton<CameraController>.Instance.currentFocusVehicle.OnVehicleDeSelect();
		Singleton<GameGUIController>.Instance.SetGUI( null );

		Singleton<GameGUIController>.Instance.missionButton.SetActive( false );
		Singleton<GameGUIController>.Instance.pauseButton.SetActive( false );
		Singleton<GameGUIController>.Instance.stars.SetActive( false );
		Singleton<GameGUIController>.Instance.repeatButton.SetActive( false );


		Singleton<CameraController>.Instance.currentFocusVehicle.isActivated = false;
		Singleton<CameraController>.Instance.autoMode = false;

		// Saved stars are indexed from zero, hence currentLevel - 1. The higher of the saved and
		// the newly earned count is kept, and -1 becomes 0. For example, saved 2 and earned 3
		// stores 3, and saved -1 and earned -1 stores 0.
		int currentStarsPlayer = GameManager.Instance().GetStars( GameManager.Instance().currentWorld, GameManager.Instance().currentLevel - 1 );
		if ( Singleton<LevelManager>.Instance.levelStars > currentStarsPlayer ) {
			currentStarsPlayer = Singleton<LevelManager>.Instance.levelStars;
		}
		if ( currentStarsPlayer == -1 ) {
			currentStarsPlayer = 0;
		}
		GameManager.Instance().SetCurrentStars( currentStarsPlayer );
	}

	public void ShowMission() {
		ShowMission( currentMission );
	}

	/// <summary>
	/// Opens the mission popup, then starts the camera tour 0.1 s later on the camera object, so
	/// cancelling tweens there stops it.
	/// </summary>
	public void ShowMission( MissionBase pMission ) {
		Singleton<PopUpManager>.Instance.MakePopUp( pMission );
		LeanTween.delayedCall(Singleton<CameraController>.Instance.gameObject, 0.1f, AnimateTargetNext);
	}

	/// <summary>
	/// Moves the camera from the current focus point to the next usable one and re-queues itself
	/// through setOnComplete after focusDelay, looping until tweens on the camera are cancelled or
	/// reset.
	/// </summary>
	void AnimateTargetNext() {
		isShowingMessage = true;

		Singleton<PopUpManager>.Instance.arrow.SetActive( true );
		Singleton<PopUpManager>.Instance.arrow.GetComponent<ArrowAnimation>().MakeAnimation();

		int holder = targetIndex;
		targetIndex++;
		if ( targetIndex >= currentMission.cameraFocus.Length ) {
			targetIndex = 0;
		}
		targetIndex = GetNextFPIndex( targetIndex, currentMission.cameraFocus );
		CameraFocusPoint nextFocusPoint = currentMission.cameraFocus[targetIndex].GetComponent<CameraFocusPoint>();
		float distanceBetweenPoints = Vector3.Distance( currentMission.cameraFocus[holder].transform.position, currentMission.cameraFocus[targetIndex].transform.position );

		// Zoom grows with the gap between the two points and is clamped to 25..50: 30 units gives
		// 20 and becomes 25, 70 gives 40, and 120 gives 65 and becomes 50.
		nextFocusPoint.cameraZoom = 5f + distanceBetweenPoints / 2f;

		nextFocusPoint.cameraZoom = Mathf.Clamp( nextFocusPoint.cameraZoom, 25f, 50f );

		Vector3 nextFocusPointPosition = CameraController.CameraFocusPointToVector3( nextFocusPoint ); 
		if ( currentMission.cameraFocus.Length > 0 ) {
			LeanTween.move( Singleton<CameraController>.Instance.gameObject, nextFocusPointPosition, 0.75f ).setEase( LeanTweenType.easeInOutQuad ).setOnComplete( AnimateTargetNext ).setDelay( currentMission.focusDelay );
		} else {
			LeanTween.move( Singleton<CameraController>.Instance.gameObject, nextFocusPointPosition, 0.75f ).setEase( LeanTweenType.easeInOutQuad );
		}
	}


	/// <summary>
	/// Asks every mission that lists pTarget among its targets to re-check itself; the result is
	/// false in every case.
	/// </summary>
	public bool SetMissionChanged( TargetBase pTarget ) {
		for ( int i = 0; i < missions.Count; i++ ) { // recorriendo misiones
			for ( int e = 0; e < missions[i].mission.targets.Length; e++ ) { // recorriendo las targets de la mision
				if ( missions[i].mission.targets[e] == pTarget ) {
					missions[i].mission.CheckMission();
				}
			}
		}

		return false;
	}
}
