/*
 * A special node that takes its hit points from the prop. It neither drops nor generates items,
 * and it cannot pop its neighbours or link into matches, but a neighbour's pop that Popable
 * accepts does reach it.
 */
using System.Collections.Generic;
using UnityEngine;

public class PuzzleNodeSunFlower : PuzzleNodeInstance
{
    public PuzzleNodeSunFlower ( NodeKey key, PuzzleBlock block, List<PuzzleBlock> subBlocks) : base (key, block, subBlocks)
    {
        // The prop value is used as is, so a value of zero or less starts the node with no hit
        // points.
        HitPoint = key.Prop.HitPoint;
    }

    public override bool CanPopNeighbour (PuzzlePoppingMethod popMethod)
    {
        return false;
    }

    public override bool CanDrop ()
    {
        return false;
    }

    public override bool CanGenerateItem ()
    {
        return false;
    }

    public override bool IsNormalNode ()
    {
        return false;
    }

    public override bool IsSpeciallyNode ()
    {
        return true;
    }

    public override bool PoppableByNeighbour (PuzzlePoppingMethod popMethod)
    {
        return Popable (popMethod);
    }

    public override bool ContinuousTo (PuzzleNodeInstance node)
    {
        return false;
    }
}
