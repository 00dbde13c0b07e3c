using UnityEngine;

/// <summary>
/// Finishes once accumulated Time.deltaTime reaches the duration; a duration of 0 or less finishes
/// on the first update.
/// </summary>
public class KismetTimeWaitTween : KismetTask
{
    public KismetTimeWaitTween(float duration)
    {
        mElapsed = 0;
        mDuration = duration;
    }

    /// <summary>
    /// Called by Kismet, return true if done.
    /// </summary>
    /// <returns></returns>
    public override bool Update()
    {
        // The timer starts counting at the first Update, not at Start, and it is never reset, so a
        // restarted wait finishes at once.
        if (Done) return true;

        mElapsed += Time.deltaTime;
        return mElapsed >= mDuration && FireFinishEvent();
    }

    private float mElapsed;
    private float mDuration;
};
