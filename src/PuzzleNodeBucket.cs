/*
 * A barrel node that starts with a fixed number of hit points. It never drops, generates items or
 * pops its neighbours. It defers neighbour pops to its own Popable rule.
 */
using System.Collections.Generic;

using ES2Types;
using UnityEngine;

//! 木桶
public class PuzzleNodeBucket : PuzzleNodeInstance
{
    //! 触发个数
    public const int TriggerCount = 3;
    public PuzzleNodeBucket(PuzzleNodeInstance.NodeKey key, PuzzleBlock block, List<PuzzleBlock> subBlocks)
        : base(key, block, subBlocks)
    {
        // Uses the constant three and ignores any hit points in the key, so it takes three hits by
        // default.
        HitPoint = TriggerCount;
    }
    
    //! 不可引爆邻居
    public override bool CanPopNeighbour(PuzzlePoppingMethod popMethod)
    {
        return false;
    }

    public override bool CanDrop()
    {
        return false;
    }
    public override bool CanGenerateItem()
    {
        return false;
    }

    public override bool IsNormalNode()
    {
        return false;
    }

    public override bool IsSpeciallyNode()
    {
        return true;
    }

    public override bool PoppableByNeighbour(PuzzlePoppingMethod popMethod)
    {
        return Popable(popMethod);
    }
    public override bool ContinuousTo(PuzzleNodeInstance node)
    {
        return false;
    }
}
