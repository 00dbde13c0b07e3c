/*
 * When an animator state is entered, shows the shield of a UITutorialMask on the animator's
 * GameObject, if one is attached.
 */
using UnityEngine;

public class GameAnimationMaskStartBehaviour : StateMachineBehaviour {

	public override void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		GameObject go = animator.gameObject;
		UITutorialMask mask = go.GetComponent<UITutorialMask> ();

		if (mask != null)
		{
			mask.ShowShield ();
		}
    }
}
