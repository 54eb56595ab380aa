using UnityEngine;

/// <summary>
/// The crew popup of the menu, showing one crew member.
/// </summary>
public class PopUpCrew : MonoBehaviour {

	public int crewNumber;
	public GameObject crewLock;

	public void SetLock() {
		crewLock.SetActive( !GameManager.Instance().IsCrewUnlocked( crewNumber ) );
	}
}
