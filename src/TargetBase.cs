using UnityEngine;

/// <summary>
/// A mission target. A delivery calls SetFull, which reports the change to the MissionManager.
/// </summary>
public class TargetBase : MonoBehaviour {
	public bool isFull;

	public void SetFull( bool pFull ) {
		isFull = pFull;
		Singleton<MissionManager>.Instance.SetMissionChanged( this );
	}
}
