/// <summary>
/// NONE is the only value; SetPopUp closes the open popup for any value it is given.
/// </summary>
public enum POPUPTYPEMENU {
	NONE,
}
