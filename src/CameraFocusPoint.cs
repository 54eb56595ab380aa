/*
 * cameraZoom sets how far the camera backs off from this point.
 */
using UnityEngine;

public class CameraFocusPoint : MonoBehaviour {
	public float cameraZoom = 25f;
}
