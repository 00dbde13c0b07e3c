using System.Collections.Generic;

using ES2Types;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;


public class PuzzleNodeColoredCake : PuzzleLockerNodeNoneColor
{
    /// <summary>
    /// Sets hit points again after the locker base, which already read them from the same key, and
    /// takes back the key's colour, which the colourless base clears.
    /// </summary>
    public PuzzleNodeColoredCake(PuzzleNodeInstance.NodeKey key, PuzzleBlock block, List<PuzzleBlock> subBlocks)
        : base(key, block, subBlocks)
    {
        HitPoint = key.Prop.HitPoint;
        Value = key.Prop.Value;
    }

    public override bool CanDrop()
    {
        return false;
    }
    public override bool CanGenerateItem()
    {
        return false;
    }

    /// <summary>
    /// Any pop counts except None and Chain; unlike the locker base, fence or honey play no part
    /// here.
    /// </summary>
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

    /// <summary>
    /// Neighbour pops count only when they carry the cake's own colour.
    /// </summary>
    public override bool PoppableByNeighbour(PuzzlePoppingMethod popMethod)
    {
        return Value == popMethod.Value;
    }

}
