/*
 * A special node with hit points from the key. Neighbour pops follow its Popable rule, and it is
 * never continuous to other nodes.
 */
using System.Collections.Generic;

using ES2Types;
using UnityEngine;

public class PuzzleNodeGift : PuzzleNodeInstance
{
    public PuzzleNodeGift(PuzzleNodeInstance.NodeKey key,
                          PuzzleBlock block,
                          List<PuzzleBlock> subBlocks)
                              : base(key, block, subBlocks)
    {
        HitPoint = key.Prop.HitPoint;
    }
    
    public override bool PoppableByNeighbour(PuzzlePoppingMethod popMethod)
    {
        return Popable(popMethod);
    }
    public override bool ContinuousTo(PuzzleNodeInstance node)
    {
        return false;
    }
    public override bool IsSpeciallyNode()
    {
        return true;
    }
}
