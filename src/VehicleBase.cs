/*
 * A vehicle and its GUI; select and deselect only set the isSelected flag.
 */
using UnityEngine;

public class VehicleBase : MonoBehaviour {
	public bool isActivated;
	public GameObject vehicleGUI;
	public bool isSelected;

	public void OnVehicleSelect() {
		isSelected = true;
	}

	public void OnVehicleDeSelect() {
		isSelected = false;
	}
}
