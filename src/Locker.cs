/*
 * Shows the world lock while GameManager reports that world as locked.
 */
using UnityEngine;

public class Locker : Singleton<Locker> {

	public GameObject worldLock;

	public void UpdateLocker( int pWorld ) {
		worldLock.SetActive( !GameManager.Instance().isWorldUnLocked( pWorld ) );
	}
}
