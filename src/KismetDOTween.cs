using UnityEngine;
using DG.Tweening;

/// <summary>
/// Wraps a DOTween tween so it plays only when its Kismet turn comes.
/// </summary>
public class KismetDOTween : KismetTask
{
	private DG.Tweening.Tween mDOTween;
	private bool mFinished = false;

	public KismetDOTween(DG.Tweening.Tween tween)
	{
		// Paused here so the tween does not play before Start.
		tween.Pause();
		mDOTween = tween;
		mFinished = false;
        // The completion flag is set by DOTween's callback; a tween that is killed without
        // completing never finishes this task.
        mDOTween.OnComplete(delegate() { mFinished = true; });
	}

	/// <summary>
	/// Called by Kismet for TaskBeginEvent
	/// </summary>
	public override void Start()
	{
		base.Start();
		mDOTween.Play();
	}

	/// <summary>
	/// Called by Kismet, return true if done.
	/// </summary>
	/// <returns></returns>
	public override bool Update()
	{
		if (Done) return true;
		return mFinished && FireFinishEvent();
	}
};
