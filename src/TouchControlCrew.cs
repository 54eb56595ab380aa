/// <summary>
/// Links the menu's crew object to the crew popup that SceneBuilder gives it.
/// </summary>
public class TouchControlCrew : Singleton<TouchControlCrew> {

	public PopUpCrew crewPopUp;
}
