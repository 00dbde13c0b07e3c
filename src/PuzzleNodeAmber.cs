/*
 * A normal node subclass that reports itself as special rather than normal. It is never continuous
 * to any other node.
 */
using System.Collections.Generic;
using UnityEngine;
using ES2Types;

public class PuzzleNodeAmber : PuzzleNodeNormal
{
    public PuzzleNodeAmber(PuzzleNodeInstance.NodeKey key, PuzzleBlock block, List<PuzzleBlock> subBlocks)
        : base(key, block, subBlocks)
    {
    }

    public override bool IsNormalNode()
    {
        return false;
    }

    public override bool IsSpeciallyNode()
    {
        return true;
    }

    public override bool ContinuousTo(PuzzleNodeInstance node)
    {
        return false;
    }
}
