using UnityEngine;

/// <summary>
/// The level's HUD: its buttons, the GUI of the vehicle in control and the steering controls.
/// </summary>
public class GameGUIController : Singleton<GameGUIController> {

	public static event System.Action<string> ButtonPressed;

	public GameObject missionButton;
	public GameObject pauseButton;
	public GameObject repeatButton;
	public GameObject stars;
	public GameObject connectButton;
	public GameObject normalSteering;
	public GameObject alternativeSteering;

	GameObject currentGUI;

	/// <summary>
	/// Called by the HUD buttons with their name.
	/// </summary>
	public void PressButton( string pName ) {
		if ( ButtonPressed != null ) {
			ButtonPressed( pName );
		}
	}

	/// <summary>
	/// Shows pGUI and hides the one shown before (null hides it); pShowHUD also shows the pause,
	/// repeat and stars objects again.
	/// </summary>
	public void SetGUI( GameObject pGUI, bool pShowHUD = false ) {
		if ( currentGUI != null ) {
			currentGUI.SetActive( false );
		}
		currentGUI = pGUI;
		if ( currentGUI != null ) {
			currentGUI.SetActive( true );
		}
		if ( pShowHUD ) {
			pauseButton.SetActive( true );
			repeatButton.SetActive( true );
			stars.SetActive( true );
		}
	}

	public void CheckAlternativeSteering() {
		normalSteering.SetActive( !GameManager.Instance().alternativeSteering );
		alternativeSteering.SetActive( GameManager.Instance().alternativeSteering );
	}
}
