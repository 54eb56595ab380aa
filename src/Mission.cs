/// <summary>
/// An entry of MissionManager.missions.
/// </summary>
[System.Serializable]
public class Mission {
	public MissionBase mission;
}
