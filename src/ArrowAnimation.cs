/*
 * Makes the attached CanvasGroup blink forever: it fades to 0 and back to 1 over 0.65 s each, and
 * does nothing if there is no CanvasGroup.
 */
using UnityEngine;
using DG.Tweening;
public class ArrowAnimation : MonoBehaviour {

	// Use this for initialization
	private CanvasGroup canvasImg;
	void Start () {
		canvasImg = this.gameObject.GetComponent<CanvasGroup> ();
		if (canvasImg != null) {
			Sequence seq = DOTween.Sequence ();
			seq.Append (canvasImg.DOFade(0,0.65f));
			seq.Append (canvasImg.DOFade(1, 0.65f));
			seq.SetLoops (-1);
			seq.SetAutoKill (true);
			seq.Play ();
		}
	}
	
}
