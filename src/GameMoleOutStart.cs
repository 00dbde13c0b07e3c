/*
 * Broadcasts through the animator's grandparent hierarchy: MoleOut when the attached state is
 * entered and MoleEnd when it exits.
 */
using UnityEngine;

public class GameMoleOutStart : StateMachineBehaviour {
	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		animator.transform.parent.parent.BroadcastMessage("MoleOut");
	}

	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		animator.transform.parent.parent.BroadcastMessage("MoleEnd");
	}
}
