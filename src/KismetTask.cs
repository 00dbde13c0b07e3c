using UnityEngine;

/// <summary>
/// Base unit of a Kismet sequence; each instance raises Kismet.AllTweenNum on construction and
/// lowers it again in FireFinishEvent, so a task that never finishes stays counted.
/// </summary>
public class KismetTask
{
    public delegate void KismetTaskEvent();

    public KismetTask()
    {
        ++Kismet.AllTweenNum;
        Name = string.Empty;
        Done = false;
        Work = false;
    }

    /// <summary>
    /// Getter and Setter for Tween's Name
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// Getter for if Tween is Done
    /// </summary>
    public bool Done { get; set; }

    /// <summary>
    /// true means Tween has been started
    /// false means Tween hasn't been started
    /// </summary>
    public bool Work { get; set; }

    /// <summary>
    /// Do After all before step is Done
    /// Do this if Tween has been fully started
    /// </summary>
    /// <param name="evt"> </param>
    /// <returns></returns>
    public KismetTask OnKickStart(KismetTaskEvent evt)
    {
        // Only one begin handler is kept; a second call replaces the first. Returns this so calls
        // can be chained.
        mOnKickStart = evt;
        return this;
    }

    /// <summary>
    /// Do After this Tween step is Done
    /// Do this when Tween finished
    /// </summary>
    /// <param name="evt"> </param>
    /// <returns></returns>
    public KismetTask OnCompleted(KismetTaskEvent evt)
    {
        // Only one completion handler is kept; a second call replaces the first.
        mOnCompleted = evt;
        return this;
    }

    /// <summary>
    /// Called by Kismet, return true if done.
    /// </summary>
    /// <returns></returns>
    public virtual bool Update() { return true; }

    /// <summary>
    /// Called by Kismet for TaskBeginEvent
    /// </summary>
    public virtual void Start()
    {
        // The begin handler runs before Done and Work are set, so inside it the task still reads
        // as not started.
        ++Kismet.ActiveTween;
        Kismet.LogTween(this, "Start()");
        if (mOnKickStart != null)
            mOnKickStart();	// fire task begin event

        Done = false;
        Work = true;
    }

    /// <summary>
    /// Fire Event when Tween is Done
    /// </summary>
    /// <returns>return TRUE</returns>
    public virtual bool FireFinishEvent()
    {
        // Both counters drop on every call, so this must run once per task; subclasses guard it
        // with their Done check.
        --Kismet.ActiveTween;
        --Kismet.AllTweenNum;
        Kismet.LogTween(this, "FireFinishEvent()");
        // The completion handler runs before Done is set to true.
        if (mOnCompleted != null)
            mOnCompleted(); // fire task complete event

        Work = false;
        Done = true;
        return true;
    }

    // delegation event
    protected KismetTaskEvent mOnKickStart;
    protected KismetTaskEvent mOnCompleted;
};
