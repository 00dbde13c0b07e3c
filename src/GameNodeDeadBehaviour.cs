/*
 * Forwards state entry and exit to the same object's GameNodeAnimatorPopper: entering reports the
 * dead state, and exiting pops the node.
 */
using UnityEngine;

public class GameNodeDeadBehaviour : StateMachineBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.GetComponent<GameNodeAnimatorPopper>().OnDeadStateEnter();
    }
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.GetComponent<GameNodeAnimatorPopper>().PopNode();
    }
}
