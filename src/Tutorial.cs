using UnityEngine;

/// <summary>
///     Datos de un tutorial (los setea manualmente el level designer)
///     showVehicleGUI: muestra la UI del vehículo.
///     connectButton: muestra el botón conectar.
///     tutorialFocus: punto de enfoque de la cámara o vehículo del tutorial.
///     showMissionButton: muestra el botón de MISIONES en el tutorial.
/// </summary>
public class Tutorial : MissionBase {
	public bool showVehicleGUI;
	public bool connectButton;

	public GameObject tutorialFocus;

	public bool showMissionButton;
	
	/// <summary>
	/// When set, holeRectTransform must be assigned; its parent becomes the tutorial mask's parent
	/// and radius sizes the hole.
	/// </summary>
	public bool makeHole;
	public RectTransform holeRectTransform;
	public float radius = 5f;
	
	public bool autoCheck;
	
	/// <summary>
	/// If false, the focused vehicle stays deactivated and vehicle selection is shown instead.
	/// </summary>
	public bool activateCar = true;

	/// <summary>
	/// Tutorials finish by being displayed in SetTutorial, so there is nothing to check here.
	/// </summary>
	public override void CheckMission() {
	}
}
