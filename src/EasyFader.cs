using UnityEngine.SceneManagement;

/// <summary>
/// Fades the screen out, then loads the scene. Calls made during a transition are ignored.
/// </summary>
public class EasyFader : SingletonPermanent<EasyFader> {

	public bool isInTransition;
	public float fadeTime = 0.3f;
	public float alpha;

	public void LoadScene( int pScene ) {
		Fade( () => SceneManager.LoadScene( pScene ) );
	}

	public void LoadScene( string pScene ) {
		Fade( () => SceneManager.LoadScene( pScene ) );
	}

	void Fade( System.Action pLoad ) {
		if ( isInTransition ) {
			return;
		}
		isInTransition = true;
		LeanTween.value( gameObject, SetAlpha, 0f, 1f, fadeTime ).setOnComplete( () => {
			pLoad();
			alpha = 0f;
			isInTransition = false;
		} );
	}

	void SetAlpha( float pAlpha ) {
		alpha = pAlpha;
	}
}
