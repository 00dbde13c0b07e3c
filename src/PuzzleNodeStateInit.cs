/*
 * Start state: it runs the owner's DoInit once and waits for its callback, then hands off to
 * Dropping if the node has targets queued, or to Idle otherwise.
 */
using UnityEngine;
using PelviRio;

public class PuzzleNodeStateInit : GamePuzzleNodeState
{
    protected bool mInited;
    protected bool mfirstPass = true;

    public PuzzleNodeStateInit(GamePuzzleNode node) 
        : base(node)
    {


    }

    public override void Reset()
    {
        // Restoring both flags lets FSM.Reset run initialisation again.
        mfirstPass = true;
        mInited = false;
    }


    public override int GetUniqueId()
    {
        return (int)GamePuzzleNodeFSM.StateUniqueId.Init;
    }

    public override void DoBeforeEntering(IFSMHost host)
    {
        base.DoBeforeEntering(host);
    }

    public override void Reason(IFSMHost host)
    {
        if (mfirstPass)
        {
            mOwner.DoInit(delegate
            {
                mInited = true;
            });
            // Cleared after the call so DoInit is not repeated while its callback is still
            // pending.
            mfirstPass = false;
        }
        if (mInited)
        {
            if (mOwner.NodeInstance.DroppingTargets.Count > 0)
            {
                mFSM.DoDropping();
                return;
            }
            mFSM.DoIdle();
        }
    }


    public override void Act(IFSMHost host)
    {
    }
}
