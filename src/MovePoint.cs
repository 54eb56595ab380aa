/*
 * Editor helper for one point of its parent's MovePath. It reorders or removes itself in that
 * path's points list and draws a sphere and a line to the ground as gizmos.
 */
using UnityEngine;

public class MovePoint : MonoBehaviour {

	void Start () {
	}
	
	void Update () {
	
	}
	
	void OnDrawGizmos() {
		Gizmos.color = Color.green;
		Gizmos.DrawSphere( transform.position, 1f );
		Gizmos.color = Color.white;
	}
	
	/// <summary>
	/// Swaps with the previous entry; the first point stays where it is.
	/// </summary>
	public void MoveForeward() {
		MovePath movePath = this.gameObject.transform.parent.gameObject.GetComponent<MovePath>();
		int index = movePath.points.IndexOf( this );
		if ( index > 0 ) {
			movePath.Swap( index, index - 1 );
		}
	}
	
	public void MoveBackwards() {
		MovePath movePath = this.gameObject.transform.parent.gameObject.GetComponent<MovePath>();
		int index = movePath.points.IndexOf( this );
		if ( index < movePath.points.Count - 1 ) {
			movePath.Swap( index, index + 1 );
		}
	}
	
	/// <summary>
	/// Removes itself from the path list first, then destroys the object immediately.
	/// </summary>
	public void Delete() {
		MovePath movePath = this.gameObject.transform.parent.gameObject.GetComponent<MovePath>();
		movePath.points.Remove( this );
		DestroyImmediate( this.gameObject );
	}
	
	public void GroundPoint() {
		RaycastHit hitInfo;
		if ( Physics.Raycast( transform.position, -Vector3.up, out hitInfo, 100f ) ) {
		}
	}
	
	/// <summary>
	/// When selected, draws a line down to the ground within 100 units.
	/// </summary>
	void OnDrawGizmosSelected() {
		RaycastHit hitInfo;
		if ( Physics.Raycast( transform.position, -Vector3.up, out hitInfo, 100f ) ) {
			Gizmos.DrawLine( transform.position, hitInfo.point );
		}
	}
}
