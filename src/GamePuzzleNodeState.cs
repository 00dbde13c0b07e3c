/*
 * Base for every node state. It holds the node it controls, reaches that node's machine through
 * it, and gives FSM.Reset a per-state hook that is empty by default.
 */
using UnityEngine;
using PelviRio;

public abstract class GamePuzzleNodeState : FSMState
{
    protected GamePuzzleNode mOwner;
    protected GamePuzzleNodeFSM mFSM
    {
        get { return mOwner.FSM; }
    }

    public GamePuzzleNodeState(GamePuzzleNode node)
        :base()
    {
        mOwner = node;
    }


    public virtual void Reset()
    {
    }

    public override void DoBeforeEntering(IFSMHost host)
    {
        base.DoBeforeEntering(host);
    }

    public override void DoBeforeLeaving(IFSMHost host)
    {
        base.DoBeforeLeaving(host);
    }
}
