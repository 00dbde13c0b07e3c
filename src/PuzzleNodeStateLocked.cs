/*
 * Holding state with no behaviour of its own; the only way out is to Unlocked, through DoUnLock.
 */
using UnityEngine;
using PelviRio;
public class PuzzleNodeStateLocked : GamePuzzleNodeState
{
    public PuzzleNodeStateLocked(GamePuzzleNode node)
        : base(node)
    {
    }

    public override int GetUniqueId()
    {
        return (int)GamePuzzleNodeFSM.StateUniqueId.Locked;
    }


}
