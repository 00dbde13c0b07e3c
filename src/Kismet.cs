using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Create Workflow that Control Game Progress
/// </summary>
public class Kismet : MonoBehaviour {

    /// <summary>
    /// A separate delegate type from KismetTask.KismetTaskEvent; the two are not interchangeable.
    /// </summary>
    public delegate void KismetTaskEvent();

    /// <summary>
    /// Updated by KismetTask: AllTweenNum counts constructed but unfinished tasks, ActiveTween
    /// counts started but unfinished ones.
    /// </summary>
    public static int AllTweenNum = 0;					// all tween
    public static int ActiveTween = 0;					// active tween

    public Kismet() {
    }

    /// <summary>
    /// Lazy singleton create
    /// </summary>
    private static Kismet Self()
    {
        // The host GameObject is created on first use, so coroutines started through the static
        // calls need no scene setup.
        if (self == null)
        {
            self = new GameObject("[Kismet]").AddComponent<Kismet>();
        }
        return self;
    }

    /// <summary>
    /// Append kismet tween[in process list].
    /// </summary>
    /// <param name="tween">Task.</param>
    private KismetTask AppendTween(KismetTask tween)
    {
        // The first step creates a root ordered group and starts it, so later steps run one after
        // another behind it.
        if (mTweenGroups == null)
        {
            mTweenGroups = new KismetOrderedGroupTween(tween);
            mTweenGroups.Start();
        }
        else // insert to wait queue
        {
            // Goes through the ordered group's Append, which starts the step only when it is the
            // sole entry in the queue.
            mTweenGroups += tween;
        }

        return tween;
    }

    /// <summary>
    /// Append kismet flow.
    /// </summary>
    /// <param name="name">Name.</param>
    /// <param name="body">Body.</param>
    private KismetFlow AppendFlow(string name, IEnumerator body)
    {
        // Names are not checked for duplicates; RemoveFlow only removes the first match.
        mActiveFlows.Add(new KismetFlow(name, body));
        return mActiveFlows[mActiveFlows.Count - 1];
    }

    /// <summary>
    /// Remove kismet flow.
    /// </summary>
    /// <returns>The flow.</returns>
    /// <param name="name">Name.</param>
    private KismetFlow RemoveFlow(string name)
    {
        // Stops and removes only the first flow with this id; returns null when none matches.
        for (int i = 0; i < mActiveFlows.Count; ++i)
        {
            KismetFlow flow = mActiveFlows[i];
            if (flow.KismetFlowId == name)
            {
                flow.Stop();
                mActiveFlows.RemoveAt(i);
                return flow;
            }
        }
        return null;
    }

    /// <summary>
    /// Log for Kismet tween[in process list].
    /// </summary>
    /// <param name="tween">Task.</param>
    /// <param name="format">Format.</param>
    /// <param name="args">Arguments.</param>
    public static void LogTween(KismetTask tween, string format, params object[] args)
    {
        // Unnamed tasks are never logged.
        if (tween.Name != string.Empty)
        {
            // The name is concatenated into the format string, so a brace in a task name can make
            // string.Format throw.
            Debug.Log(string.Format("[KISMET:`" + tween.Name + "`]" + format, args));
        }
    }

    /// <summary>
    /// Check Kismet is idle[no active tween or flow].
    /// </summary>
    public static bool Idle()
    {
        // Active flows are not considered; only the step queue and playing DOTween tweens count.
        return (Self().mTweenGroups == null)
            && (DG.Tweening.DOTween.TotalPlayingTweens() <= 0);
    }

    #region Out Accessible
    /// <summary>
    /// Create kismet flow.
    /// </summary>
    public static KismetFlow CreateFlow(string name, IEnumerator body)
    {
        return Self().AppendFlow(name, body);
    }

    /// <summary>
    /// Delete kismet flow.
    /// </summary>
    public static KismetFlow DeleteFlow(string name)
    {
        return Self().RemoveFlow(name);
    }

    /// <summary>
    /// Append kismet tween[in process list].
    /// </summary>
    /// <param name="tween">Task.</param>
    public static KismetTask AppendStep(KismetTask tween)
    {
        return Self().AppendTween(tween);
    }

    /// <summary>
    /// Append kismet tween[in process list].
    /// </summary>
    /// <param name="tween">Task.</param>
    public static KismetTask AppendStep(DG.Tweening.Tween tween, KismetTask.KismetTaskEvent evt = null)
    {
        // The tween is paused by the wrapper and plays only when its turn in the queue comes.
        return Self().AppendTween((new KismetDOTween(tween)).OnCompleted(evt));
    }

    /// <summary>
    /// Append kismet tween[in process list].
    /// </summary>
    /// <param name="name">Name.</param>
    public static KismetGroupTween AppendStep(string name, bool order = false)
    {
        // The group is returned already queued, so children appended to it later join while it
        // waits or runs.
        return Self().AppendTween(order ? new KismetOrderedGroupTween(name) : new KismetGroupTween(name)) as KismetGroupTween;
    }

    /// <summary>
    /// Start a Unity Coroutine[using yield return].
    /// </summary>
    /// <param name="coroutine">Coroutine.</param>
    public static void StartUnityCoroutine(IEnumerator coroutine)
    {
        Self().StartCoroutine(coroutine);
    }

    /// <summary>
    /// Stop Kismet[all running coroutines]
    /// </summary>
    public static void Quit()
    {
        // Stops every flow and coroutine hosted on Kismet, but the step queue and the active flow
        // list are left as they are.
        Self().StopAllCoroutines();
    }

    /// <summary>
    /// Wait Until Kismet Finish[flow and tween are all empty].
    /// </summary>
    public static IEnumerator WaitUntilFinish()
    {
        // The step queue advances only while this coroutine is running, so something must yield on
        // it for queued steps to finish.
        Kismet kismet = Self();
        if (kismet.mTweenGroups != null)
        {
            while (!kismet.mTweenGroups.Update())
                yield return null;
            // Cleared so the next AppendStep starts a fresh root group.
            kismet.mTweenGroups = null;
        }

        while (DG.Tweening.DOTween.TotalPlayingTweens() > 0)
            yield return null;
    }
    #endregion

    // Variable of Class
    ///////////////////////////////////////////////////////////////
    static private Kismet self;

    private KismetGroupTween mTweenGroups;				// active kismet tweens[may be null]
    private List<KismetFlow> mActiveFlows = new List<KismetFlow>(); // active kismet flows
};
