/*
 * A colourless cake with hit points from the key. Pops deal damage unless a fence or honey covers
 * it, and the base pop runs either way. Unlike the locker variant, it leaves dropping to the base
 * rule. It counts as poppable only at one hit point.
 */
using System.Collections.Generic;

using ES2Types;
using UnityEngine;

public  class PuzzleNodeDropCake : PuzzleNodeInstance
{
    public PuzzleNodeDropCake(PuzzleNodeInstance.NodeKey key, PuzzleBlock block, List<PuzzleBlock> subBlocks)
        : base(key, block, subBlocks)
    {
        HitPoint = key.Prop.HitPoint;
        Value = NodeValue.None;
    }

    //! 炸开的时候 会执行这个函数
    protected override void DoPop(PuzzlePoppingMethod method)
    {
        if (!HaveFenceOrHoney()) DoDamage(method.Damage);

        base.DoPop(method);
    }

    public override bool CanDrop()
    {
        // Left to the base class, so this cake may fall where the lockers never do.
        return base.CanDrop();
    }

    public override bool PoppableByNeighbour(PuzzlePoppingMethod popMethod)
    {
        return Popable(popMethod);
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
    public override bool CanGenerateItem()
    {
        return false;
    }

    public override bool CanLockBelt()
    {
        return true;
    }

    public override bool CanBePopped()
    {
        return base.CanBePopped() && HitPoint == 1;
    }
}
