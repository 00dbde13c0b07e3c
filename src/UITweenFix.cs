using UnityEngine;
using DG.Tweening;

public class UITweenFix : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Snaps to the given scale and shrinks to zero in 0.5 s using the curve of a DOTweenAnimation
	/// on the same object, which must exist.
	/// </summary>
	public void ButtonScale(float scale = 1f) {
		// Kills running tweens so repeated calls restart rather than overlap.
		transform.DOKill();
		transform.localScale = Vector3.one * scale;
		transform.DOScale(Vector3.zero, 0.5f).SetEase(GetComponent<DG.Tweening.DOTweenAnimation>().easeCurve);
	}
}
