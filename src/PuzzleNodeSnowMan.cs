/*
 * A snowman covers a 2×2 area: its own block plus three sub nodes placed to the right, down-right
 * and down. It starts with four hit points and can pop at most once per turn through
 * bHavePoppedThisTurn, which OnPuzzleEnd clears. A pop on any sub node is sent to the root's Pop.
 * It neither drops nor links into matches, and Die removes the sub nodes before the root.
 */
using System.Collections.Generic;
using UnityEngine;

public class PuzzleNodeSnowMan :PuzzleNodeInstance
{
    private const int PlantLenght = 4;
    private ItemType type = ItemType.V1;
    private List<PuzzleSubNode> mSubNodes = new List<PuzzleSubNode>();
    private bool bHavePoppedThisTurn = false;

    public PuzzleNodeSnowMan(NodeKey key, PuzzleBlock block, List<PuzzleBlock> subBlocks) : base(key, block, subBlocks)
    {
        // Unlike the Plant, the snowman keeps one HitPoint for the whole footprint, not one per
        // block.
        HitPoint = 4;
        PuzzleBlock x = block.GetCoordNeighbour(PuzzleScene.PuzzleDir.Right);
        mSubNodes.Add(AddSubNode(x, this, 1));
        x = x.GetCoordNeighbour(PuzzleScene.PuzzleDir.Down);
        mSubNodes.Add(AddSubNode(x, this, 2));
        x = x.GetCoordNeighbour(PuzzleScene.PuzzleDir.Left);
        mSubNodes.Add(AddSubNode(x, this, 3));
    }

    public override bool CanPopFromSubNode(PuzzlePoppingMethod popMethod, int index)
    {
        return CanPop(popMethod);
    }

    /// <summary>
    /// Sub nodes die first so no part of the footprint stays behind when the root goes.
    /// </summary>
    public override void Die()
    {
        foreach (var subNode in mSubNodes)
        {
            subNode.Die();
        }
        base.Die();
    }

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

    public override bool CanLockBelt() { return true; }

    public override bool PoppableByNeighbour(PuzzlePoppingMethod popMethod)
    {
        return Popable(popMethod);
    }

    public override bool ContinuousTo(PuzzleNodeInstance node)
    {
        return false;
    }

    /// <summary>
    /// The snowman counts as poppable only on its last hit point.
    /// </summary>
    public override bool CanBePopped() { return base.CanBePopped() && HitPoint == 1; }

    /// <summary>
    /// Every sub index leads to the same root pop, so hitting any block of the 2×2 damages the
    /// snowman.
    /// </summary>
    public override void PopFromSubNode(PuzzlePoppingMethod popMethod, int index)
    {
        Pop(popMethod);
    }

    public override void OnPuzzleEnd()
    {
        base.OnPuzzleEnd();
        bHavePoppedThisTurn = false;
    }

    /// <summary>
    /// Marks the turn as used after the base pop, which makes CanPop return false until
    /// OnPuzzleEnd.
    /// </summary>
    public override void Pop(PuzzlePoppingMethod popMethod)
    {
        base.Pop(popMethod);
        bHavePoppedThisTurn = true;
    }

    public override bool CanPop(PuzzlePoppingMethod popMethod)
    {
        return base.CanPop(popMethod) && !bHavePoppedThisTurn;
    }

    /// <summary>
    /// The point sits half a block width to the right of the root block, in the middle of the top
    /// row of the 2×2.
    /// </summary>
    public override Vector3 GetPuzzleItemHitPoint()
    {
        return 
            StayingBlock.SceneBlock.transform.parent.TransformPoint(StayingBlock.SceneBlock.transform.localPosition +
                                                                    new Vector3(
                                                                        0.5f * GameMain.Instance.GetBlockSize(0).x, 0,
                                                                        0));
    }
}
