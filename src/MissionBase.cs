using UnityEngine;

/// <summary>
/// A mission: its camera focus points and its targets. It is completed once every target is full.
/// </summary>
public class MissionBase : MonoBehaviour {
	public GameObject[] cameraFocus;
	public VehicleBase selectVehicle;
	public bool hideOnStart;
	public bool alreadyDisplayed;
	public bool isCompleted;
	public TargetBase[] targets;
	public float focusDelay;

	public virtual void CheckMission() {
		for ( int i = 0; i < targets.Length; i++ ) {
			if ( !targets[i].isFull ) {
				return;
			}
		}
		isCompleted = true;
		Singleton<MissionManager>.Instance.CheckMissions();
	}
}
