/*
 * Plays the cast-ready idle sound through CharacterAnimControll.OnCastReadyIdle on entering this
 * state; the animator's object needs that component.
 */
using UnityEngine;

public class OnSkillReadyIdle : StateMachineBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        var characterAnimControll = animator.GetComponent<CharacterAnimControll>();
        characterAnimControll.OnCastReadyIdle();
    }
}
