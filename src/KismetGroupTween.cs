using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Kismet tween group without order.
/// </summary>
public class KismetGroupTween : KismetTask
{
    public KismetGroupTween(string name)
    {
        Name = name;
        mTweens = new List<KismetTask>();
    }

    public KismetGroupTween()
    {
        mTweens = new List<KismetTask>();
    }

    public KismetGroupTween(params KismetTask[] tweens)
    {
        mTweens = new List<KismetTask>();
        mTweens.AddRange(tweens);
    }

    /// <summary>
    /// Uses the caller's list as is, so later changes made through either reference affect both.
    /// </summary>
    public KismetGroupTween(List<KismetTask> tweens)
    {
        mTweens = tweens;
    }

    /// <summary>
    /// Query number of children tween
    /// </summary>
    public int Length { get { return mTweens.Count; } }

    /// <summary>
    /// Appends the specified sub as child[sub may be another KismetTweenGroup]
    /// Using ... KismetTweenGroup += KismetTask
    /// </summary>
    /// <param name="cluster">Cluster.</param>
    public static KismetGroupTween operator + (KismetGroupTween cluster, KismetTask sub)
    {
        return cluster.Append(sub);
    }

    /// <summary>
    /// Appends the specified sub as children[no order]
    /// </summary>
    /// <param name="sub">Sub.</param>
    public virtual KismetGroupTween Append(KismetTask sub)
    {
        mTweens.Add(sub);
        // A child added to a group that is already running starts at once, so late additions are
        // not skipped.
        if (Work) sub.Start(); // immediatelly start if group is working
        return this;
    }
        
    /// <summary>
    /// Called by Kismet for TaskBeginEvent
    /// </summary>
    public override void Start()
    {
        base.Start();
        foreach (KismetTask tween in mTweens)
            tween.Start();
    }

    /// <summary>
    /// Called by Kismet, return true if done.
    /// </summary>
    /// <returns></returns>
    public override bool Update()
    {
        if (Done) return true;
        // An empty group finishes on its first update.
        if (mTweens.Count <= 0) return FireFinishEvent();

        // update all, drop the finished ones
        for (int i = 0; i < mTweens.Count; ++i)
        {
            KismetTask tween = mTweens[i];
            // Children are removed as they finish, and the index steps back so the next child is
            // not skipped.
            if (tween.Update())
                mTweens.RemoveAt(i--);
        }

        // Finishes in the same update that its last child finishes.
        return (mTweens.Count <= 0 && FireFinishEvent());
    }
    
    // children params
    protected List<KismetTask> mTweens;
};

/// <summary>
/// Kismet tween group with order.
/// </summary>
public class KismetOrderedGroupTween : KismetGroupTween
{
    public KismetOrderedGroupTween() { }
    public KismetOrderedGroupTween(string name) : base(name) { }
    public KismetOrderedGroupTween(params KismetTask[] tweens) : base(tweens) { }
    public KismetOrderedGroupTween(List<KismetTask> tweens) : base(tweens) { }

    /// <summary>
    /// Add subtask to its queue[in order]
    /// </summary>
    /// <param name="sub">Sub.</param>
    public override KismetGroupTween Append(KismetTask sub)
    {
        mTweens.Add(sub);
        // When the queue already has a head, the new child waits its turn; when it is alone in a
        // working group, it starts now.
        if (Work && mTweens.Count == 1)
            sub.Start();
        return this;
    }
        
    /// <summary>
    /// Call when Task Begin
    /// </summary>
    public override void Start()
    {
        // Mirrors KismetTask.Start instead of calling base, so the parallel Start, which would
        // start every child, is skipped.
        ++Kismet.ActiveTween;
        Kismet.LogTween(this, "Start()");
        if (mOnKickStart != null)
            mOnKickStart();	// fire task begin event

        Done = false;
        Work = true;
        if (mTweens.Count > 0)
            mTweens[0].Start();
    }

    /// <summary>
    /// Called by Kismet, return true if done.
    /// </summary>
    /// <returns></returns>
    public override bool Update()
    {
        if (Done) return true;
        if (mTweens.Count <= 0) return FireFinishEvent();

        // only update first one, if its completed, then go to next one
        if (mTweens[0].Update())
        {
            mTweens.RemoveAt(0);
            if (mTweens.Count > 0)
                mTweens[0].Start();
            else
                return FireFinishEvent();
        }

        return false;
    }
}
