/*
 * On entering, an auto-pop node whose lift timer has not reached its delay goes straight back to
 * Idle, and every other node pops. With a delay of 2 and a timer of 1.5, for example, the node
 * returns to Idle.
 */
using UnityEngine;
using PelviRio;
public class PuzzleNodeStatePopping : GamePuzzleNodeState
{

    public PuzzleNodeStatePopping(GamePuzzleNode node)
        : base(node)
    {
    }

    public override int GetUniqueId()
    {
        return (int)GamePuzzleNodeFSM.StateUniqueId.Popping;
    }

    public override void DoBeforeEntering(IFSMHost host)
    {
        base.DoBeforeEntering(host);
        if (mOwner.NodeInstance.AutoPopDelay > 0 && mOwner.FSM.LiftTimer < mOwner.NodeInstance.AutoPopDelay)
            mFSM.PerformTransition(mFSM.GetTransition((int)GamePuzzleNodeFSM.StateUniqueId.Idle));
        else
            mOwner.Pop();
    }
}
