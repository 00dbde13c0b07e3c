/*
 * A generator node that takes hit points and colour from the key. Only self-pops count as Popable,
 * and neighbours can never pop it. Each Pop call deals damage. When the hit points land on exactly
 * zero, its block is marked as unable to generate new nodes, and the base pop runs with a new
 * self-pop method.
 */
using System.Collections.Generic;

using ES2Types;
using UnityEngine;


public class PuzzleNodeGenerator : PuzzleNodeInstance
{
    public PuzzleNodeInstance LastGenerated;

    public PuzzleNodeGenerator(PuzzleNodeInstance.NodeKey key, PuzzleBlock block, List<PuzzleBlock> subBlocks)
        : base(key, block, subBlocks)
    {
        HitPoint = key.Prop.HitPoint;
        Value = key.Prop.Value;
    }

    public override bool Popable(PuzzlePoppingMethod method)
    {
        return method.PoppingType == PuzzlePoppingMethod.ElimitateType.SelfPop;
    }

    //! 炸开的时候 会执行这个函数
    public override void Pop(PuzzlePoppingMethod popMethod)
    {
        DoDamage(popMethod.Damage);
        
        // With 2 hit points and damage 1, the first pop leaves 1 and nothing else happens; the
        // second leaves 0 and finishes the generator.
        if (HitPoint == 0)
        {
            StayingBlock.CanGenerateNewNode = false;
            // The incoming method is not passed on; a self-pop method is created for the base pop.
            base.Pop(CreatePoppingMethod(PuzzlePoppingMethod.ElimitateType.SelfPop));
        }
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
        return false;
    }
    public override bool ContinuousTo(PuzzleNodeInstance node)
    {
        return false;
    }
}
