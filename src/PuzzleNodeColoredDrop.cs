/*
 * A coloured node with hit points from the key. Every pop except None and Chain pops deals damage.
 * It only goes through the base pop once hit points fall to zero or below. Neighbour pops count
 * only when their colour value matches its own.
 */
using System.Collections.Generic;

using ES2Types;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class PuzzleNodeColoredDrop : PuzzleNodeInstance
{
    public PuzzleNodeColoredDrop(PuzzleNodeInstance.NodeKey key, PuzzleBlock block, List<PuzzleBlock> subBlocks)
        : base(key, block, subBlocks)
    {
        HitPoint = key.Prop.HitPoint;
    }

    public override bool CanGenerateItem()
    {
        return false;
    }

    public override bool Popable(PuzzlePoppingMethod popMethod)
    {
        return popMethod.PoppingType != PuzzlePoppingMethod.ElimitateType.None &&
            popMethod.PoppingType != PuzzlePoppingMethod.ElimitateType.Chain;
    }

    public override bool IsNormalNode()
    {
        return false;
    }

    public override bool IsSpeciallyNode()
    {
        return true;
    }

    protected override void DoPop(PuzzlePoppingMethod method)
    {
        //! 扣血
        DoDamage(method.Damage);

        // With 3 hit points and damage 1, the first two pops only subtract; the third reaches 0
        // and runs the base pop.
        if (HitPoint <= 0)
        {
            base.DoPop(method);
        }
    }

    public override bool PoppableByNeighbour(PuzzlePoppingMethod popMethod)
    {
        return Value == popMethod.Value;
    }
}
