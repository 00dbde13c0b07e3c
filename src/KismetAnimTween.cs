using UnityEngine;

/// <summary>
/// Kismet animate tween.
/// </summary>
public class KismetAnimTween : KismetTask
{
    /// <summary>
    /// The clip name is passed to Animator.Play as a state name on the default layer.
    /// </summary>
    public KismetAnimTween(Animator anim, string clip)
    {
        mStatName = clip;
        mAnimator = anim;
    }

    /// <summary>
    /// Called by Kismet for TaskBeginEvent
    /// </summary>
    public override void Start()
    {
        base.Start();

		mAnimator.Play(mStatName);
	    // The Animator switches states on its next update, so one is forced here before the
	    // state info is read.
	    mAnimator.Update(0);
	    mDuration = mAnimator.GetCurrentAnimatorStateInfo(0).length;
	    mElapsed = 0;
    }

    /// <summary>
    /// Called by Kismet, return true if done.
    /// </summary>
    /// <returns></returns>
    public override bool Update()
    {
        if (Done) return true;

        mElapsed += Time.deltaTime;
	    return mElapsed >= mDuration && FireFinishEvent();
    }

    private float mDuration = 0;
	private float mElapsed = 0;
    private Animator mAnimator;
    private string mStatName = string.Empty;
};
