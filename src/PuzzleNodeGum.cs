/*
 * Chewing gum that always starts with two hit points. It can drop only while both remain. It
 * always reports that it can be popped, including by neighbours.
 */
using System.Collections.Generic;

using ES2Types;
using UnityEngine;


//! 口香糖
public class PuzzleNodeGum : PuzzleNodeInstance
{
    public PuzzleNodeGum(PuzzleNodeInstance.NodeKey key, PuzzleBlock block, List<PuzzleBlock> subBlocks)
        : base(key, block, subBlocks)
    {
        
        HitPoint = 2;
    }

    public override bool CanDrop()
    {
        // After the first hit leaves 1 hit point, the gum stays where it is.
        return HitPoint == 2 && base.CanDrop();
    }

    public override bool CanBePopped()
    {
        return true;
    }
    public override bool CanPoppedByNeighbour(PuzzlePoppingMethod popMethod)
    {
        return true;
    }
}
