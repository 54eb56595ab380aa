using UnityEngine;

public class MenuGUI : Singleton<MenuGUI> {

	public GameObject[] buyButtons;

	/// <summary>
	/// The store has loaded: the shop's buy buttons are shown.
	/// </summary>
	public void SetupPrices() {
		for ( int i = 0; i < buyButtons.Length; i++ ) {
			buyButtons[i].SetActive( true );
		}
	}
}
