using UnityEngine;

/// <summary>
/// The level's stars: 3 at the start, one less for each MissionManager.time seconds of play (none
/// lost while time is 0), never below 1, and fixed once the level is finished.
/// </summary>
public class LevelManager : Singleton<LevelManager> {

	public int levelStars = 3;

	void Update() {
		MissionManager missionManager = Singleton<MissionManager>.Instance;
		if ( missionManager.levelFinished || missionManager.time <= 0 ) {
			return;
		}
		int lost = (int)( Time.timeSinceLevelLoad / missionManager.time );
		levelStars = (int)Mathf.Clamp( 3 - lost, 1, 3 );
	}
}
