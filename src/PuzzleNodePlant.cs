/*
 * A Plant node covers four blocks in a line: its own block plus three invisible sub nodes that the
 * constructor places step by step in the growth direction. HitPoint starts at 4 and counts down.
 * GetIndexFromHitPoint turns it into the 1-based position of the block that can currently be hit,
 * and GetAffectIndexFromPoint and GetEffectiveNode turn it into an index into mSubNodes. Honey on
 * the root or on any sub node blocks the normal pops until all of it is cleared.
 * bHavePoppedThisTurn allows one pop per turn and is reset only in OnPuzzleEnd.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class PuzzleNodePlant : PuzzleNodeInstance
{
    /// <summary>
    /// Set by a successful Pop, by PopFromSubNode and by TogglePopFlag, and cleared only in
    /// OnPuzzleEnd; while it is set, the pop paths without honey return early.
    /// </summary>
    private bool bHavePoppedThisTurn = false;
    /// <summary>
    /// The plant covers this many blocks, so the constructor loop adds PlantLenght - 1 = 3 sub
    /// nodes.
    /// </summary>
    private const int PlantLenght = 4;
    private ItemType type = ItemType.V1;
	/// <summary>
	/// Decides which end of the plant counts as position 1 in the index helpers; it defaults to the
	/// growth direction.
	/// </summary>
	public PuzzleScene.PuzzleDir dir = PuzzleScene.PuzzleDir.None;
    /// <summary>
    /// Filled in walk order: [0] is next to the root and [2] is the farthest block in the growth
    /// direction.
    /// </summary>
    private List<PuzzleSubNode> mSubNodes = new List<PuzzleSubNode>();
    public PuzzleNodePlant(NodeKey key, PuzzleBlock block, List<PuzzleBlock> subBlocks) : base(key, block, subBlocks)
    {
        // Fixed at four whatever the prop says; the prop's HitPoint is used only to choose dir.
        HitPoint = 4;
        // H1 plants grow to the left of the root; every other item type grows upward.
        PuzzleScene.PuzzleDir growDir;
        if (key.Prop.Item == ItemType.H1)
            growDir = PuzzleScene.PuzzleDir.Left;
        else
            growDir = PuzzleScene.PuzzleDir.Up;
        dir = growDir;
        // A prop HitPoint of 0 to 3 is cast straight to a PuzzleDir and overrides dir; 4 or more
        // keeps the growth direction.
        if (key.Prop.HitPoint < 4)
            dir = (PuzzleScene.PuzzleDir) key.Prop.HitPoint;
        type = key.Prop.Item;

        // The walk starts at the root's neighbour, because the root block already holds this node.
        PuzzleBlock x = block.GetCoordNeighbour(growDir);
        for (int i = 1; i < PlantLenght; ++i)
        {
            NodeKey xkey = new NodeKey();
            xkey.Prop.Type = NodeType.Invisible;
            PuzzleNodeInstance xNode = new PuzzleNodeInvisible(xkey, x, this, i);
            var sceneNode = GameMain.Instance.LoadNode(xkey.Prop).GetComponent<GamePuzzleNode>();
            xNode.SceneNode = sceneNode;
            sceneNode.NodeInstance = xNode;
            sceneNode.transform.SetParent(x.SceneBlock.transform);
            sceneNode.Reset();
            // When the root starts with honey, each sub block also gets a one-level honey state,
            // so HaveClearedAllHoney stays false until every part is cleared.
            if (HaveHoney())
            {
                PuzzleStateHoney stateHoney = new PuzzleStateHoney(xNode, NodeState.Honey, 1);
                xNode.PuzzleStatus.Add(stateHoney);                
                (x as PuzzleBlockInstance).AddGameState(stateHoney, sceneNode.transform);
            }
            // The sub node is bound to block x and made to stay on it before the walk moves to the
            // next neighbour.
            x.BindNode(xNode);
            x.Stay(xNode);
            mSubNodes.Add(xNode as PuzzleNodeInvisible);
            x = x.GetCoordNeighbour(growDir);
        }
    }

    /// <summary>
    /// The checks run in order: honey on the root goes to the base rules, honey left on any sub
    /// node refuses the pop, a PuzzleItem ignores position, and any other method only passes when
    /// the active position is 1.
    /// </summary>
    public override bool CanPop(PuzzlePoppingMethod popMethod)
    {
        if(HaveHoney())
            return base.CanPop(popMethod);
        if (!HaveClearedAllHoney())
            return false;
        if(popMethod.PoppingType == PuzzlePoppingMethod.ElimitateType.PuzzleItem)
            return base.CanPop(popMethod);
        return GetIndexFromHitPoint() == 1 && base.CanPop(popMethod);
    }

    /// <summary>
    /// The sub-node index is 0-based and the active position is 1-based, so sub index i may pop
    /// only when GetIndexFromHitPoint() == i + 1, unless the method is a PuzzleItem.
    /// </summary>
    public override bool CanPopFromSubNode(PuzzlePoppingMethod popMethod, int index)
    {
        if (popMethod.PoppingType == PuzzlePoppingMethod.ElimitateType.PuzzleItem)
            return base.CanPop(popMethod);
        return GetIndexFromHitPoint() == index+1 && base.CanPop(popMethod);
    }

    public override void Die() { base.Die(); }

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
    /// Without honey, the plant counts as poppable only on its last hit point.
    /// </summary>
    public override bool CanBePopped() { 
        if(HaveHoney())
            return base.CanBePopped();
        return base.CanBePopped() && HitPoint == 1; }

    public override void Pop(PuzzlePoppingMethod popMethod)
    {
        // While the root has honey, the pop goes straight to the base and still uses up this
        // turn's pop.
        if (HaveHoney())
        {
            base.Pop(popMethod);
            bHavePoppedThisTurn = true;
            return;
        }
        if (bHavePoppedThisTurn)
            return;
        if (!HaveClearedAllHoney())
            return;
        // Records whether this pop reached the block that is currently active.
        bool tManuMatch = false;
        // Position 1 means the root end is active, so any pop that reaches this method counts.
        if (GetIndexFromHitPoint() == 1)
        {
            tManuMatch = true;
        }
        else if (popMethod.PoppingType == PuzzlePoppingMethod.ElimitateType.Item)
        {
            // For Item pops the active block is found first. Example: V1 with dir Up at HitPoint 3
            // gives GetAffectIndexFromPoint() = 0, so the center is mSubNodes[0], next to the
            // root.
            PuzzleNodeInstance tCenter = this;

            if (HitPoint > 1)
            {
                tCenter = mSubNodes[GetAffectIndexFromPoint()];
            }

            // The pop counts if any node in the popping group stands on the same coordinate as the
            // active block.
            for (int i = 0; i < popMethod.PoppingGroup.PopList.Count; i++)
            {
                var node = popMethod.PoppingGroup.PopList[i];
                if (node.StayingBlock != null && node.StayingBlock.Coord.x == tCenter.StayingBlock.Coord.x &&
                    node.StayingBlock.Coord.y == tCenter.StayingBlock.Coord.y)
                {
                    tManuMatch = true;
                }
            }
        }
        if (tManuMatch)
        {
            // On the last hit point each sub node is released from its owner and popped with a
            // one-damage None method, then the root itself pops.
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
            bHavePoppedThisTurn = true;
        }
    }

    /// <summary>
    /// Pops the root for a sub node, but only when that sub node's index + 1 is the active
    /// position, all honey is gone and the turn's pop is still unused.
    /// </summary>
    public override void PopFromSubNode(PuzzlePoppingMethod popMethod, int index)
    {
        if (!HaveClearedAllHoney())
            return;
        if (GetIndexFromHitPoint() != index + 1)
            return;
        if (bHavePoppedThisTurn)
            return;
        if (HitPoint == 1)
        {
            foreach (var subNode in mSubNodes)
            {
                subNode.RemoveOwner();
                subNode.Pop(new PuzzlePoppingMethod(1, NodeValue.None, NodeType.None,
                    PuzzlePoppingMethod.ElimitateType.None));
            }
        }
        // The flag is set before base.Pop here and after it in Pop; either way a second pop in the
        // same turn is ignored.
        bHavePoppedThisTurn = true;
        base.Pop(popMethod);
    }

    /// <summary>
    /// Only the coordinate along the growth axis is read: 0 returns the root, and 1 to 3 return
    /// mSubNodes[0] to mSubNodes[2]. Any item type other than H1 uses y.
    /// </summary>
    public override PuzzleNodeInstance GetTouchPuzzleNode(int x, int y)
    {
        if (x == 0 && type == ItemType.H1) return this;
        if (y == 0 && type == ItemType.V1) return this;
        if (type == ItemType.H1) return mSubNodes[x - 1];
        return mSubNodes[y - 1];
    }

    /// <summary>
    /// Example for V1 with dir Up: HitPoint 4 gives index 2 (the farthest sub node), 3 gives 1, 2
    /// gives 0, and 1 gives -1, which returns the root. With any other dir the formula is 3 -
    /// HitPoint, so HitPoint 4 gives the root.
    /// </summary>
    public override PuzzleNode GetEffectiveNode()
    {
        if (HaveHoney())
            return base.GetEffectiveNode();
        int index = 0;
        if (Item == ItemType.V1)
        {
            index = dir == PuzzleScene.PuzzleDir.Up ? HitPoint - 2 : 3 - HitPoint;
        }
        else
        {
            index = dir == PuzzleScene.PuzzleDir.Right ? HitPoint - 2 : 3 - HitPoint;
        }

        // A negative index means the root is the effective node.
        if (index < 0 || index > mSubNodes.Count) return this;
        return mSubNodes[index];
    }

    /// <summary>
    /// Only the part whose 0-based index equals HitPoint - 1 counts as occupied.
    /// </summary>
    public override bool IsOccupiedNode(int index = 0)
    {
        return HitPoint == index + 1;
    }

    public override void OnPuzzleEnd()
    {
        base.OnPuzzleEnd();
        bHavePoppedThisTurn = false;
    }

    /// <summary>
    /// Checks the root first and then every sub node; a single honey anywhere returns false.
    /// </summary>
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

    /// <summary>
    /// Offsets are added to the root block's local position and turned into world space through the
    /// block's parent. For V1 with p = 1 the point is half a block above the root, and with p = 4
    /// it is 2.5 blocks below. Other items shift (p - 1) block widths in x and half a block up in
    /// y.
    /// </summary>
    public override Vector3 GetPuzzleItemHitPoint()
    {
        if (HaveHoney())
            return base.GetPuzzleItemHitPoint();
        int p = GetIndexFromHitPoint();
        var blockSize = GameMain.Instance.GetBlockSize(0);
        if (Item == ItemType.V1)
        {
            return
                StayingBlock.SceneBlock.transform.parent.TransformPoint(StayingBlock.SceneBlock.transform.localPosition +
                                                                        new Vector3(0,
                                                                            0.5f * blockSize.y -
                                                                            ((p - 1) * blockSize.y), 0));
        }

        return
            StayingBlock.SceneBlock.transform.parent.TransformPoint(StayingBlock.SceneBlock.transform.localPosition +
                                                                    new Vector3((p - 1) * blockSize.x,
                                                                        0.5f * blockSize.y, 0));
    }

    /// <summary>
    /// Returns the 0-based mSubNodes index that Pop uses as its center. For V1 with dir Up it is 3
    /// - HitPoint (HitPoint 3 gives 0, 1 gives 2); otherwise it is HitPoint - 2 (4 gives 2, 2 gives
    /// 0).
    /// </summary>
    public int GetAffectIndexFromPoint()
    {
        if (Item == ItemType.V1)
            return dir != PuzzleScene.PuzzleDir.Up ? HitPoint - 2 : 3 - HitPoint;
        else
            return dir != PuzzleScene.PuzzleDir.Right ? HitPoint - 2 : 3 - HitPoint;
    }
    /// <summary>
    /// Returns the 1-based position of the active block. V1 with dir Up and others with dir Left
    /// use 5 - HitPoint (HitPoint 4 gives 1, 1 gives 4); every other case returns HitPoint itself.
    /// </summary>
    public int GetIndexFromHitPoint()
    {
        if (Item == ItemType.V1)
            return dir != PuzzleScene.PuzzleDir.Up ? HitPoint : 5 - HitPoint;
        else
            return dir != PuzzleScene.PuzzleDir.Left ? HitPoint : 5 - HitPoint;
    }
    /// <summary>
    /// True at HitPoint 1, except for V1 with dir Up and for other items with dir Right, where it
    /// is true at HitPoint 4.
    /// </summary>
    public bool IsSubNode()
    {
        if (Item == ItemType.V1)
            return dir != PuzzleScene.PuzzleDir.Up ? HitPoint == 1 : HitPoint == 4;
        else
            return dir != PuzzleScene.PuzzleDir.Right ? HitPoint == 1 : HitPoint == 4;
    }

    /// <summary>
    /// Marks the turn's pop as used without popping, so later Pop and PopFromSubNode calls in this
    /// turn do nothing until OnPuzzleEnd.
    /// </summary>
    public override void TogglePopFlag()
    {
        bHavePoppedThisTurn = true;
    }
    public List<PuzzleSubNode> SubNodes
    {
        get { return mSubNodes; }
    }
}
