/*
 * Holds the mission card's header text, body text and background that PopUpManager fills.
 */
using UnityEngine.UI;
using UnityEngine;

public class PopUpMission : MonoBehaviour {

	public Text count;
	public Text text;
	public bool popUpOut;
	public bool isAnimating;
    public Image background;

	void Start () {
	
	}
	
	void Update () {
	
	}
}
