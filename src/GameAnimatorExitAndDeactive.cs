/*
 * Deactivates the animator's GameObject as soon as the attached state exits.
 */
using UnityEngine;

public class GameAnimatorExitAndDeactive : StateMachineBehaviour {
	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		animator.gameObject.SetActive(false);
	}
}
