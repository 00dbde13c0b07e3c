/*
 * Reports the node's dead state through GameNodeAnimatorPopper on entering this state, without
 * popping it.
 */
using UnityEngine;

public class GameNodePlantLastBehaviour : StateMachineBehaviour {
	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		animator.GetComponent<GameNodeAnimatorPopper>().OnDeadStateEnter();
	}
}
