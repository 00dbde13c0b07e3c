/*
 * Tutorial mask that reports clicks to the tutorial controller as -1, fires show and hide animator
 * triggers, and toggles its content object.
 */
using UnityEngine;

using PelviRio;

public class UITutorialMask : MonoBehaviourEx {

	public Animator anim;
	public GameObject content;

	public void OnClickMask () {
		GameTutorialMain.Instance.CheckIsTutorialBtn(-1);
	}

	public void ShowMask (bool bShow) {
		if (bShow) {
			// Clearing the opposite trigger keeps an earlier pending request from firing after
			// this one.
			anim.ResetTrigger("Hide");
			anim.SetTrigger("Show");
		}
		else {
			anim.ResetTrigger("Show");
			anim.SetTrigger("Hide");
		}
	}

	public void HideShield () {
		content.SetActive(false);
	}

	public void ShowShield () {
		content.SetActive(true);
	}

}
