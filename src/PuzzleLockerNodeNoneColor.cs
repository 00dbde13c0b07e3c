/*
 * A colourless locker node that takes its hit points from the key's properties. Each pop deals
 * damage unless a fence or honey sits on it, and the base pop still runs either way. It never
 * drops or generates items. It can lock a belt. It reports itself as poppable only while exactly
 * one hit point is left.
 */
using UnityEngine;

public class PuzzleLockerNodeNoneColor : PuzzleNodeInstance
{
    public PuzzleLockerNodeNoneColor(NodeKey key, PuzzleBlock block, System.Collections.Generic.List<PuzzleBlock> subBlocks)
        : base(key, block, subBlocks)
    {
        HitPoint = key.Prop.HitPoint;
        Value = NodeValue.None;
    }

    //! 炸开的时候 会执行这个函数
    protected override void DoPop(PuzzlePoppingMethod method)
    {
        // Fence or honey soaks up the hit, so the hit points stay the same.
        if (!HaveFenceOrHoney()) DoDamage(method.Damage);

        base.DoPop(method);
    }
    public override bool CanDrop()
    {
        return false;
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
        // With a key giving 3 hit points and pops of damage 1, this is false until two damaging
        // pops leave 1.
        return base.CanBePopped() && HitPoint == 1;
    }
}
