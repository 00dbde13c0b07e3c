/*
 * A hot-air balloon that covers four blocks. The anchor block holds the node itself, and sub-nodes
 * 1 to 3 sit on the right, lower-right and lower blocks. Honey on the balloon is dealt with by the
 * base behaviour first. While any sub-node still has honey, pops are ignored. After that, only
 * item or puzzle-item pops count, and each pop method object counts once. On the last hit point,
 * every sub-node is detached and popped before the base pop runs.
 */
using System.Collections.Generic;

using ES2Types;
using UnityEngine;
using UnityEngine.UI;

//! 热气球
public class PuzzleNodeBalloon : PuzzleNodeInstance
{
    /// <summary>
    /// The last pop method applied. CanPop compares against it by reference, so one method reaching
    /// the balloon through several sub-nodes acts once.
    /// </summary>
    private PuzzlePoppingMethod mCurrentPopMethod = null;

    /// <summary>
    /// Holds the three sub-nodes in index order 1, 2, 3, so the honey check and the final pop cover
    /// the whole footprint.
    /// </summary>
    private List<PuzzleSubNode> mSubNodes = new List<PuzzleSubNode>();

    public PuzzleNodeBalloon(PuzzleNodeInstance.NodeKey key, 
        PuzzleBlock block, 
        List<PuzzleBlock> subBlocks)
        : base(key, block, subBlocks)
    {
        HitPoint = key.Prop.HitPoint;

        // Walks right, then down, then left, so the three sub-nodes together with the anchor form
        // a 2x2 square; each result is cast to PuzzleSubNode.
        PuzzleBlock rightBlock = block.GetCoordNeighbour(PuzzleScene.PuzzleDir.Right);
        IPuzzleGameObject right = AddSubNode(rightBlock, this, 1);
        mSubNodes.Add((PuzzleSubNode)right);
        
        PuzzleBlock bottomBlock = rightBlock.GetCoordNeighbour(PuzzleScene.PuzzleDir.Down);
        IPuzzleGameObject bottom = AddSubNode(bottomBlock, this, 2);
        mSubNodes.Add((PuzzleSubNode)bottom);

        // 左下交界处块
        PuzzleBlock bottomLeftBlock = bottomBlock.GetCoordNeighbour(PuzzleScene.PuzzleDir.Left);
        IPuzzleGameObject bottomLeft = AddSubNode(bottomLeftBlock, this, 3);
        mSubNodes.Add((PuzzleSubNode)bottomLeft);
    }

    public override bool CanPopFromSubNode(PuzzlePoppingMethod popMethod, int index)
    {
        return CanPop(popMethod);
    }

    public override void Die()
    {
        base.Die();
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

    public override bool CanLockBelt()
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

    public override bool CanBePopped()
    {
        // Honey on the balloon itself defers to the base rule. Honey left only on sub-nodes blocks
        // popping. With no honey anywhere, it needs one hit point left.
        if(HaveHoney())
        {
            return base.CanBePopped();
        }
        
        if (!HaveClearedAllHoney())
        {
            return false;
        }

        return base.CanBePopped() && HitPoint == 1;
    }

    public override void PopFromSubNode(PuzzlePoppingMethod popMethod, int index)
    {

        // A pop reaching a sub-node is dropped while honey remains anywhere in the footprint.
        if (!HaveClearedAllHoney())
        {
            return;
        }
        Pop(popMethod);
    }

    public override void OnPuzzleEnd()
    {
        base.OnPuzzleEnd();

    }

    public override void Pop(PuzzlePoppingMethod popMethod)
    {
        if(HaveHoney())
        {
            base.Pop(popMethod);
            return;
        }
        
        if (!HaveClearedAllHoney())
        {
            return;
        }

        // Sub-nodes are detached from their owner before being popped with a fixed one-damage,
        // untyped method, and only on the final hit point.
        if (HitPoint == 1)
        {
            for (int i = 0; i < mSubNodes.Count; i++)
            {
                mSubNodes[i].RemoveOwner();
                mSubNodes[i].Pop(new PuzzlePoppingMethod(1, NodeValue.None, NodeType.None, PuzzlePoppingMethod.ElimitateType.None));

            }
        }

        base.Pop(popMethod);
        // Stored after the base pop, so a later check rejects this same method object.
        mCurrentPopMethod = popMethod;
    }

    public override bool CanPop(PuzzlePoppingMethod popMethod)
    {
        if (HaveHoney())
        {
            return base.CanPop(popMethod);
        }

        if (!HaveClearedAllHoney())
        {
            return false;
        }

        // Even with all honey gone, only Item or PuzzleItem pops qualify, and never the method
        // stored by the last Pop.
        return base.CanPop(popMethod) && IsItemOrPuzzleItem(popMethod) && !IsPopedByPopMethod(popMethod);
    }
    private bool IsItemOrPuzzleItem(PuzzlePoppingMethod popMethod)
    {
        return popMethod.PoppingType == PuzzlePoppingMethod.ElimitateType.Item
            || popMethod.PoppingType == PuzzlePoppingMethod.ElimitateType.PuzzleItem;
    }

    private bool IsPopedByPopMethod(PuzzlePoppingMethod popMethod)
    {
        return popMethod != null && (object)popMethod == (object)mCurrentPopMethod;
    }

    public override UnityEngine.Vector3 GetPuzzleItemHitPoint()
    {
        if(HaveHoney())
        {
            return base.GetPuzzleItemHitPoint();
        }

        // Shifts half a block width right of the anchor's local position, then converts it through
        // the parent to world space. With a block width of 1 the point lands 0.5 right, which is
        // the column boundary between the anchor and its right sub-node.
        return StayingBlock.SceneBlock.transform.parent.TransformPoint(StayingBlock.SceneBlock.transform.localPosition + new UnityEngine.Vector3(0.5f * GameMain.Instance.GetBlockSize(0).x, 0, 0));
    }

    /// <summary>
    /// True only when neither the balloon nor any of its three sub-nodes has honey.
    /// </summary>
    public override bool HaveClearedAllHoney()
    {
        if (HaveHoney())
        {
            return false;
        }

        for (int i = 0; i < mSubNodes.Count; i++ )
        {
            if(mSubNodes[i].HaveHoney())
            {
                return false;
            }

        }

        return true;
    }
}
