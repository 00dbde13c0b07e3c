/*
 * A colourless node that its own Popable rule never lets be popped. It is never continuous to
 * other nodes. It reports that it can drop out.
 */
using System.Collections.Generic;

using ES2Types;
using UnityEngine;

public class PuzzleNodeDrag : PuzzleNodeInstance
{
    public PuzzleNodeDrag(PuzzleNodeInstance.NodeKey key,
                          PuzzleBlock block,
                          List<PuzzleBlock> subBlocks)
                              : base(key, block, subBlocks)
    {
        Value = NodeValue.None;
    }

    public override bool ContinuousTo(PuzzleNodeInstance node)
    {
        return false;
    }

    public override bool Popable(PuzzlePoppingMethod method)
    {
        return false;
    }

    public override bool CanDropOut()
    {
        return true;
    }
}
