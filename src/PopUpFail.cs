/*
 * The fail popup's texts; SceneBuilder gives each one its own Text child.
 */
using UnityEngine.UI;
using UnityEngine;

public class PopUpFail : MonoBehaviour {

	public Text reason;
	public Text level;
	public Text world;
}
