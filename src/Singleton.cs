using UnityEngine;

/// <summary>
/// Instance is the object of type T in the scene, found once and kept; null where there is none.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {

	static T _instance;

	public static T Instance {
		get {
			if ( _instance == null ) {
				_instance = FindObjectOfType<T>();
			}
			return _instance;
		}
	}
}
