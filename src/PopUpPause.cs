/*
 * Keeps the pause panel's two steering toggles opposite to each other and matched to GameManager's
 * alternative steering setting.
 */
using UnityEngine.UI;
using UnityEngine;

public class PopUpPause : MonoBehaviour {

	public bool popUpOut;
	public bool isAnimating;
    public Toggle alternativeSteer;
    public Toggle normalSteer;

	/// <summary>
	/// Initializes the toggles from the stored setting so exactly one starts on.
	/// </summary>
	void Start () {
        normalSteer.isOn = !GameManager.Instance().alternativeSteering;
        alternativeSteer.isOn = GameManager.Instance().alternativeSteering;
	}

	void Update () {
	
	}

    /// <summary>
    /// Each handler sets the other toggle to the opposite value, stores the choice in GameManager
    /// and asks GameGUIController to re-check steering.
    /// </summary>
    public void SetNormalSteer(bool pValue){
        alternativeSteer.isOn = !pValue;
        GameManager.Instance().SetAlternativeSteering(!pValue);
        GameGUIController.Instance.CheckAlternativeSteering();
    }

    public void SetAlternativeSteer(bool pValue){
        normalSteer.isOn = !pValue;
        GameManager.Instance().SetAlternativeSteering(pValue);
        GameGUIController.Instance.CheckAlternativeSteering();
    }
}
