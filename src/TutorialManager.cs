using UnityEngine;

/// <summary>
/// The tutorial mask: a hole over what the player must tap.
/// </summary>
public class TutorialManager : Singleton<TutorialManager> {

	public RectTransform mask;

	System.Action onClick;

	public void MakeTutorial( Vector2 pPosition, float pRadius, System.Action pOnClick ) {
		onClick = pOnClick;
		mask.anchoredPosition = pPosition;
		mask.sizeDelta = new Vector2( pRadius * 2f, pRadius * 2f );
		mask.gameObject.SetActive( true );
	}

	public void TutorialClick() {
		mask.gameObject.SetActive( false );
		System.Action click = onClick;
		onClick = null;
		if ( click != null ) {
			click();
		}
	}
}
