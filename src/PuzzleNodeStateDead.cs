/*
 * Terminal state: entering it calls the owner's Kill, and with an empty Reason and no outgoing
 * transitions the node stays here until the machine is reset.
 */
using UnityEngine;
using PelviRio;
public class PuzzleNodeStateDead : GamePuzzleNodeState
{
    public PuzzleNodeStateDead(GamePuzzleNode node)
        : base(node)
    {
    }

    public override int GetUniqueId()
    {
        return (int)GamePuzzleNodeFSM.StateUniqueId.Dead;
    }

    public override void Reason(IFSMHost host)
    {
    }

    public override void DoBeforeEntering(IFSMHost host)
    {
        base.DoBeforeEntering(host);
        mOwner.Kill();
    }
}
