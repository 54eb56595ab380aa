using UnityEngine;

/// <summary>
/// In autoMode the camera follows the current vehicle; it always looks along the same direction.
/// </summary>
public class CameraController : Singleton<CameraController> {

	static readonly Vector3 viewDirection = new Vector3( 0f, -0.6f, 0.8f );

	public VehicleBase currentFocusVehicle;
	public bool autoMode;
	public float vehicleZoom = 25f;

	void Update() {
		if ( autoMode && currentFocusVehicle != null ) {
			transform.position = currentFocusVehicle.transform.position - viewDirection * vehicleZoom;
		}
	}

	public void SetCameraPositionDirect( CameraFocusPoint pPoint ) {
		transform.position = CameraFocusPointToVector3( pPoint );
	}

	public static Vector3 CameraFocusPointToVector3( CameraFocusPoint pPoint ) {
		return pPoint.transform.position - viewDirection * pPoint.cameraZoom;
	}
}
