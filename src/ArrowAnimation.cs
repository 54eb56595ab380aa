/*
 * Pops the arrow out to 1.5 scale and bounces it back to 1 over 0.5 s.
 */
using UnityEngine;

public class ArrowAnimation : MonoBehaviour {

	public void MakeAnimation() {
		LeanTween.cancel( gameObject );
		transform.localScale = Vector3.one * 1.5f;
		LeanTween.scale( GetComponent<RectTransform>(), Vector3.one, 0.5f ).setEase( LeanTweenType.easeOutBounce );
	}
}
