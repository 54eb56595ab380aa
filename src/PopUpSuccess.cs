/*
 * Animates the earned stars on the result panel, which PopUpManager fills with level and world
 * text. Each awarded star starts far off the canvas at triple scale, then shrinks, spins a full
 * turn and flies onto its background slot, followed by a chime. Stars are staggered 0.3 s apart
 * after a 0.75 s wait. Start positions are offset from wherever the stars currently sit, which
 * Awake leaves untouched.
 */
using DarkTonic.MasterAudio;
using UnityEngine;
using UnityEngine.UI;

public class PopUpSuccess : MonoBehaviour {

	public Text level;
	public Text world;
	public Text reason;
	public bool popUpOut;
	public bool isAnimating;
	public Image failed;
	public Image approved;
	/// <summary>
	/// stars and starsBG are used in parallel by index; awarding three stars reads indices 0 to 2
	/// of both.
	/// </summary>
	public RectTransform[] stars;
	public RectTransform[] starsBG;
	public RectTransform canvasRect;


	/// <summary>
	/// Delay before the first star moves, the gap between stars, and each star's flight time, all
	/// in seconds.
	/// </summary>
	private float popUpWait = 0.75f;
	private float starWait = 0.3f;
	private float starDuration = 0.6f;

	/// <summary>
	/// Hides every star so that only those awarded by MakeStars become visible.
	/// </summary>
	private void Awake(){
		for (int i = 0; i < stars.Length; i++) {
			stars [i].gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// pStars of 0 or less shows no star, 1 to 3 animate that many, and larger values behave like
	/// 3. Star 1 starts up and to the left, star 2 straight up and star 3 up and to the right, each
	/// shifted by the canvas size plus its own size; a 1080x1920 canvas and a 100x100 star move
	/// star 1 by (-1180, +2020).
	/// </summary>
	public void MakeStars(int pStars){
		if (pStars > 0) {
			Vector3 temp = stars [0].anchoredPosition;
			temp.x -= canvasRect.sizeDelta.x / 1 + stars [0].sizeDelta.x;
			temp.y += canvasRect.sizeDelta.y / 1 + stars [0].sizeDelta.y;
			stars [0].anchoredPosition = temp;
			stars [0].gameObject.SetActive (true);
			stars [0].gameObject.transform.localScale = Vector3.one * 3;
			LeanTween.scale (stars [0], Vector3.one, starDuration).setEase (LeanTweenType.easeInSine).setDelay(popUpWait);
			LeanTween.value ( stars [0].gameObject, SetPositionStar1, stars [0].anchoredPosition, starsBG [0].anchoredPosition, starDuration).setDelay(popUpWait).setEase (LeanTweenType.easeOutSine);
			LeanTween.rotate (stars [0], -360, starDuration).setEase (LeanTweenType.easeOutSine).setDelay(popUpWait);
            // Star 1 moves at 0.75 s and chimes at 1.35 s; star 2 follows at 1.05 s and 1.65 s,
            // star 3 at 1.35 s and 1.95 s.
            LeanTween.delayedCall(starDuration+popUpWait,StarSound);
		}
		if (pStars > 1) {
			Vector3 temp = stars [1].anchoredPosition;
			temp.y += canvasRect.sizeDelta.y / 1 + stars [1].sizeDelta.y;
			stars [1].anchoredPosition = temp;
			stars [1].gameObject.SetActive (true);
			stars [1].gameObject.transform.localScale = Vector3.one * 3;
			LeanTween.scale (stars [1], Vector3.one, starDuration).setEase (LeanTweenType.easeInSine).setDelay(popUpWait+starWait);
			LeanTween.value (stars [1].gameObject, SetPositionStar2, stars [1].anchoredPosition, starsBG [1].anchoredPosition, starDuration).setDelay(popUpWait+starWait).setEase (LeanTweenType.easeOutSine);
            LeanTween.rotate (stars [1], -360, starDuration).setEase (LeanTweenType.easeOutSine).setDelay(popUpWait+starWait);
            LeanTween.delayedCall(starDuration+popUpWait+starWait,StarSound);
		}
		if (pStars > 2) {
			Vector3 temp = stars [2].anchoredPosition;
			temp.x += canvasRect.sizeDelta.x / 1 + stars [2].sizeDelta.x;
			temp.y += canvasRect.sizeDelta.y / 1 + stars [2].sizeDelta.y;
			stars [2].anchoredPosition = temp;
			stars [2].gameObject.SetActive (true);
			stars [2].gameObject.transform.localScale = Vector3.one * 3;
			LeanTween.scale (stars [2], Vector3.one, starDuration).setEase (LeanTweenType.easeInSine).setDelay(popUpWait+starWait+starWait);
			LeanTween.value (stars [2].gameObject, SetPositionStar3, stars [2].anchoredPosition, starsBG [2].anchoredPosition, starDuration).setDelay(popUpWait+starWait+starWait).setEase (LeanTweenType.easeOutSine);
            LeanTween.rotate (stars [2], -360, starDuration).setEase (LeanTweenType.easeOutSine).setDelay(popUpWait+starWait+starWait);
            LeanTween.delayedCall(starDuration+popUpWait+starWait+starWait,StarSound);
		}
	}

    private void StarSound(){
        MasterAudio.PlaySound("CelestaUp");
    }

	/// <summary>
	/// Tween callbacks that write each star's interpolated position.
	/// </summary>
	private void SetPositionStar1(Vector3 pPosition){
		stars [0].anchoredPosition = pPosition ;
	}

	private void SetPositionStar2(Vector3 pPosition){
		stars [1].anchoredPosition = pPosition ;
	}

	private void SetPositionStar3(Vector3 pPosition){
		stars [2].anchoredPosition = pPosition ;
	}

	void Start () {
	
	}
	
	void Update () {
	
	}
}
