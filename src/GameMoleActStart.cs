/*
 * On leaving the state, broadcasts MoleActEnd through the animator's grandparent and its children.
 */
using UnityEngine;

public class GameMoleActStart : StateMachineBehaviour {
	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		animator.transform.parent.parent.BroadcastMessage("MoleActEnd");
	}
}
