using UnityEngine;

/// <summary>
/// As Singleton, but it makes its object where there is none and keeps it across scene loads.
/// </summary>
public class SingletonPermanent<T> : Singleton<T> where T : MonoBehaviour {

	public static new T Instance {
		get {
			T instance = Singleton<T>.Instance;
			if ( instance == null ) {
				instance = new GameObject( typeof( T ).Name ).AddComponent<T>();
			}
			DontDestroyOnLoad( instance.gameObject );
			return instance;
		}
	}
}
