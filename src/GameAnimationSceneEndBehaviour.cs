/*
 * When an animator state exits, calls ComicCompleteEvent on a UIComic on the animator's
 * GameObject; nothing happens if there is none.
 */
using UnityEngine;

public class GameAnimationSceneEndBehaviour : StateMachineBehaviour {

    public override void OnStateExit (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        GameObject go = animator.gameObject;
        UIComic comic = go.GetComponent<UIComic> ();

        if (comic != null)
        {
            comic.ComicCompleteEvent();
        }
    }
}
