using UnityEngine;

public class TubeSuckDoneBehaviour : StateMachineBehaviour
{
    // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // The Animator's object must carry a UIPuzzleTube, which is told when this state is
        // entered.
        animator.GetComponent<UIPuzzleTube>().SuckDone();
    }
}
