/*
 * Holding state with no behaviour of its own; callers move the node on to Dead, Popping or Idle.
 */
using UnityEngine;
using PelviRio;
public class PuzzleNodeStateUnlocked : GamePuzzleNodeState
{
    public PuzzleNodeStateUnlocked(GamePuzzleNode node)
        : base(node)
    {
    }

    public override int GetUniqueId()
    {
        return (int)GamePuzzleNodeFSM.StateUniqueId.Unlocked;
    }

}
