using UnityEngine;

/// <summary>
/// As Singleton, but it makes its object where there is none and keeps it across scene loads.
/// </summary>
public class SingletonPermanent<T> : MonoBehaviour where T : MonoBehaviour {

	static T _instance;

	public static T Instance {
		get {
			if ( _instance == null ) {
				_instance = FindObjectOfType<T>();
			}
			if ( _instance == null ) {
				_instance = new GameObject( typeof( T ).Name ).AddComponent<T>();
			}
			DontDestroyOnLoad( _instance.gameObject );
			return _instance;
		}
	}
}
