using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Flow COntrol Class
/// </summary>
public class KismetFlow
{
    /// <summary>
    /// ID For Finding and other operation
    /// </summary>
    public string KismetFlowId = string.Empty;

    /// <summary>
    /// Starts running at once: the entry enumerator becomes the bottom of the nested stack and the
    /// coroutine is scheduled on the Kismet host.
    /// </summary>
    public KismetFlow(string name, IEnumerator entrypoint)
    {
        KismetFlowId = name;
        mRequestQuit = false;
        mRequestWait = false;

        mNestedStack = new Stack<IEnumerator>();
        Current = entrypoint;
        Kismet.StartUnityCoroutine(SequenceCorountine());
    }

    /// <summary>
    /// Stop Current Kismet
    /// </summary>
    public void Stop()
    {
        mRequestQuit = true;
    }

    /// <summary>
    /// Pause or Continue Current Kismet
    /// </summary>
    /// <param name="pause"></param>
    public void Suspend(bool pause)
    {
        mRequestWait = pause;
    }

    /// <summary>
    /// Avalibail operation functions
    /// </summary>
    private IEnumerator Current
    {
        get { return mNestedStack.Peek(); }
        set { mNestedStack.Push(value); }
    }

    /// <summary>
    /// Walks nested enumerators by hand: a yielded IEnumerator is pushed and run inline within the
    /// same frame, and any other value is passed on to Unity.
    /// </summary>
    private IEnumerator SequenceCorountine()
    {
        while (true)
        {
            // A stop request is checked only here, between steps, so the step in progress finishes
            // its current advance first.
            if (mRequestQuit)
                yield break;
            if (mRequestWait)
            {
                yield return null;
                continue;
            }

            // When the innermost enumerator ends it is popped and its parent continues in the same
            // frame; the flow ends once the stack is empty.
            if (!Current.MoveNext())
            {
                mNestedStack.Pop();
                if (mNestedStack.Count > 0)
                    continue;
                Debug.Log(string.Format("{0} Kismet [{1}] done!", System.DateTime.Now.ToShortTimeString(), KismetFlowId));
                break;
            }

            // Only a plain IEnumerator is nested here; values such as WaitForSeconds are yielded
            // so Unity waits on them.
            if (Current.Current is IEnumerator)
            {
                Current = (IEnumerator)Current.Current;
            }
            else // Dont handle other type, left it to Unity yield return
            {
                yield return Current.Current;
            }
        }
    }

    private Stack<IEnumerator> mNestedStack;
    /// <summary>
    /// These defaults are overwritten to false by the constructor.
    /// </summary>
    private bool mRequestWait = true;
    private bool mRequestQuit = true;
};
