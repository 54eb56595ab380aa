/// <summary>
/// Three quality levels, ordered LOW, MEDIUM and HIGH, with values 0, 1 and 2.
/// </summary>
public enum QUALITY {
	LOW,
	MEDIUM,
	HIGH,
}
