/*
 * An expanding locker that always starts with a single hit point. It may expand only while it has
 * no fence or honey. It refuses pops from a neighbour that is itself under a fence or honey.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PuzzleNodeExpending : PuzzleLockerNodeNoneColor
{
    public PuzzleNodeExpending(PuzzleNodeInstance.NodeKey key, PuzzleBlock block, List<PuzzleBlock> subBlocks) : 
        base(key, block, subBlocks)
    {
        // Overrides the hit points the locker base read from the key.
        HitPoint = 1;
    }

    public override bool CanExpand()
    {
        return !HaveFenceOrHoney();
    }

    public override bool IsNormalNode()
    {
        return false;
    }

    public override bool CanPoppedByNeighbour(PuzzlePoppingMethod popMethod)
    {
        PuzzleNodeInstance neighbourPopNode = popMethod.NeighbourPopNode as PuzzleNodeInstance;
        // Reads the states of the node that triggered the pop, not this node; either blocking
        // state stops the pop before the base check.
        foreach (PuzzleState ps in neighbourPopNode.PuzzleStatus)
        {
            if (ps.State == PuzzleNodeInstance.NodeState.Fence)
            {
                return false;
            }
            else if (ps.State == PuzzleNodeInstance.NodeState.Honey)
            {
                return false;
            }
        }
        return base.CanPoppedByNeighbour(popMethod);
    }

    public override NodeKey GetExpandKey()
    {
        // A fresh key for the expansion: the type is set to LockedExpanding and Force is set.
        // Other properties keep their defaults.
        NodeKey key = new NodeKey();
        key.Prop.Type = PuzzleNodeInstance.NodeType.LockedExpanding;
        key.Force = true;
        return key;
    }
    public override bool IsSpeciallyNode()
    {
        return true;
    }

    public override bool CanLockBelt()
    {
        return true;
    }
}
