/*
 * Pops the node via the same object's GameNodeAnimatorPopper on entering this state.
 */
using UnityEngine;

public class GameNodePlantEndBehaviour : StateMachineBehaviour {
	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		animator.GetComponent<GameNodeAnimatorPopper>().PopNode();
	}
}
