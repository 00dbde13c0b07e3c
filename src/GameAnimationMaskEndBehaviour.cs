/*
 * When an animator state exits, hides the shield of a UITutorialMask on the animator's GameObject,
 * if one is attached.
 */
using UnityEngine;

public class GameAnimationMaskEndBehaviour : StateMachineBehaviour {

	public override void OnStateExit (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		GameObject go = animator.gameObject;
		UITutorialMask mask = go.GetComponent<UITutorialMask> ();

		if (mask != null)
		{
			mask.HideShield ();
		}
	}
}
