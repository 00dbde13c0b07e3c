/*
 * A Rocket covers a 2×2 area: its own block plus three sub nodes to the right, down-right and
 * down. Its prop HitPoint lists the colors it accepts as decimal digits, and HitPoint equals the
 * number of those colors. Each turn a Pop records one color in popingValue, and DoDamage then
 * removes that color from ValidValues. CanPop refuses further pops until OnPuzzleEnd clears
 * popingValue. Honey on any part blocks the normal pops until it is all cleared.
 */
using System.Collections.Generic;
using UnityEngine;

public class PuzzleNodeRocket : PuzzleNodeInstance
{
    /// <summary>
    /// Colors still able to hit the rocket; DoDamage removes one per hit.
    /// </summary>
    public List<NodeValue> ValidValues = new List<NodeValue>();
    protected List<PuzzleSubNode> mSubNodes = new List<PuzzleSubNode>();
    /// <summary>
    /// The color of this turn's pop; while it is not None, CanPop and PoppableByNeighbour refuse.
    /// </summary>
    public NodeValue popingValue = NodeValue.None;
    
    public PuzzleNodeRocket(NodeKey key, PuzzleBlock block, List<PuzzleBlock> subBlocks) : base(key, block, subBlocks)
    {
        int tVal;
        // Digits are read least-significant first. Example: a prop of 312 gives
        // ChangeFromIntToNodeValue(2), then (1), then (3), and HitPoint becomes 3. A prop of 0 or
        // less gives an empty list and HitPoint 0.
        for (tVal = key.Prop.HitPoint; tVal > 0; tVal /= 10)
        {
            ValidValues.Add(ChangeFromIntToNodeValue(tVal % 10));
        }
        HitPoint = ValidValues.Count;
        // Right, then down, then left walks clockwise around a 2×2 square, giving sub indices 1 to
        // 3.
        PuzzleBlock x = block.GetCoordNeighbour(PuzzleScene.PuzzleDir.Right);
        mSubNodes.Add(AddSubNode(x, this, 1));
        x = x.GetCoordNeighbour(PuzzleScene.PuzzleDir.Down);
        mSubNodes.Add(AddSubNode(x, this, 2));
        x = x.GetCoordNeighbour(PuzzleScene.PuzzleDir.Left);
        mSubNodes.Add(AddSubNode(x, this, 3));
    }

    public override bool CanDrop()
    {
        return false;
    }

    public override bool CanDropOut()
    {
        return false;
    }

    /// <summary>
    /// Honey on the root goes to the base rules, and honey on any sub node refuses the pop. A
    /// second pop in one turn or an empty color list also refuses it. Otherwise the method must
    /// match a remaining color or be an Item or PuzzleItem.
    /// </summary>
    public override bool CanPop(PuzzlePoppingMethod popMethod)
    {
        if(HaveHoney())
            return base.CanPop(popMethod);
        if (!HaveClearedAllHoney())
            return false;
        if (popingValue != NodeValue.None)
            return false;
        if (ValidValues.Count <= 0)
            return false;
        
        return base.CanPop(popMethod) &&
               (ValidValues.Contains(popMethod.Value) || popMethod.PoppingType == PuzzlePoppingMethod.ElimitateType.Item
                   || popMethod.PoppingType == PuzzlePoppingMethod.ElimitateType.PuzzleItem);
    }

    /// <summary>
    /// Neighbours must carry one of the remaining colors, and the rocket must not have popped this
    /// turn.
    /// </summary>
    public override bool PoppableByNeighbour(PuzzlePoppingMethod popMethod)
    {
        return ValidValues.Contains(popMethod.Value) && popingValue == NodeValue.None;
    }

    public override bool CanPoppedByNeighbour(PuzzlePoppingMethod popMethod)
    {
        return PoppableByNeighbour(popMethod);
    }

    public override bool CanBePopped()
    {
        if(HaveHoney())
            return base.CanBePopped();
        if (!HaveClearedAllHoney())
            return false;
        return true;
    }

    public override bool CanPopFromSubNode(PuzzlePoppingMethod popMethod, int index)
    {
        return CanPop(popMethod);
    }

    /// <summary>
    /// Item and PuzzleItem methods have no color of their own, so one remaining color is picked at
    /// random (Random.Range with an int upper bound excludes it); any other method uses its own
    /// Value.
    /// </summary>
    public override void Pop(PuzzlePoppingMethod popMethod)
    {
        if (HaveHoney())
        {
            base.Pop(popMethod);
            return;
        }
        if (!HaveClearedAllHoney())
            return;
        if(popMethod.PoppingType == PuzzlePoppingMethod.ElimitateType.Item
            || popMethod.PoppingType == PuzzlePoppingMethod.ElimitateType.PuzzleItem)
        {
            int tR = Random.Range(0, ValidValues.Count);
            popingValue = ValidValues[tR];
        }
        else
        {
            popingValue = popMethod.Value;
        }

        // A None color skips the pop entirely.
        if (popingValue != NodeValue.None)
        {
            // On the last hit point the sub nodes are released and popped before the root pops.
            if (HitPoint == 1)
            {
                foreach (var subNode in mSubNodes)
                {
                    subNode.RemoveOwner();
                    subNode.Pop(new PuzzlePoppingMethod(1, NodeValue.None, NodeType.None,
                        PuzzlePoppingMethod.ElimitateType.None));
                }
            }
            base.Pop(popMethod);
        }
        
    }

    /// <summary>
    /// The point sits half a block width to the right of the root block, in the middle of the 2×2
    /// top row.
    /// </summary>
    public override Vector3 GetPuzzleItemHitPoint()
    {
        if(HaveHoney())
            return base.GetPuzzleItemHitPoint();
        return
            StayingBlock.SceneBlock.transform.parent.TransformPoint(StayingBlock.SceneBlock.transform.localPosition +
                                                                    new Vector3(
                                                                        0.5f * GameMain.Instance.GetBlockSize(0).x, 0,
                                                                        0));
    }

    /// <summary>
    /// Any sub node forwards to Pop on the root, which runs the same color and honey checks.
    /// </summary>
    public override void PopFromSubNode(PuzzlePoppingMethod popMethod, int index)
    {
        if (!HaveClearedAllHoney())
            return;
        Pop(popMethod);
    }

    public override void OnPuzzleEnd()
    {
        base.OnPuzzleEnd();
        // Clearing the color re-enables CanPop for the next turn.
        popingValue = NodeValue.None;
    }

    public override void Die() { base.Die(); }

    /// <summary>
    /// Expects popingValue to have been set by Pop. A hit whose color is not in ValidValues is only
    /// logged.
    /// </summary>
    public override void DoDamage(int d)
    {
        base.DoDamage(d);
        if (ValidValues.Contains(popingValue))
        {
            ValidValues.Remove(popingValue);
        }
        else
            Debug.LogError("Do Damage should happen when color match !");
    }

    public override bool HaveClearedAllHoney()
    {
        if (HaveHoney())
            return false;
        for (int i = 0; i < mSubNodes.Count; i++)
        {
            if (mSubNodes[i].HaveHoney())
                return false;
        }
        return true;
    }
}
