using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The menu's popups: the message popup and the locks of the current world's levels.
/// </summary>
public class PopUpManagerMenu : Singleton<PopUpManagerMenu> {

	public GameObject messagePopUp;
	public Text messageHead;
	public Text messageText;
	public GameObject[] levelLocks;

	GameObject openPopUp;

	/// <summary>
	/// NONE closes the popup that is open.
	/// </summary>
	public void SetPopUp( POPUPTYPEMENU pType ) {
		if ( openPopUp != null ) {
			openPopUp.SetActive( false );
		}
		openPopUp = null;
	}

	public void MakeMessage( string pHead, string pText ) {
		messageHead.text = pHead;
		messageText.text = pText;
		messagePopUp.SetActive( true );
		openPopUp = messagePopUp;
	}

	/// <summary>
	/// Shows the lock of each level of the current world that has no stars yet.
	/// </summary>
	public void UpdateLevelPopUps() {
		for ( int i = 0; i < levelLocks.Length; i++ ) {
			levelLocks[i].SetActive( GameManager.Instance().GetStars( GameManager.Instance().currentWorld, i ) == -1 );
		}
	}
}
