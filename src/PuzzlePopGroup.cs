/*
 * Base for one pop action on the board. It holds a trigger node and its block, a primary list of
 * nodes to pop, and a secondary list of neighbours pulled in by those pops. All of them share one
 * lazily created popping method. A scene flood fill feeds blocks through Add; InitExtraPopList
 * then derives the secondary list. Pop removes primary nodes, then secondary ones, then reports
 * the group to GameMain. Subclasses supply Setup, CreatePoppingMethod and the CanPop gate, which
 * returns false here so the base never pops.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class PuzzlePopGroup
{
    protected PuzzleNodeInstance mTrigger;                        // 消除触发器 在消除完成后 发送通知
    protected PuzzleBlockInstance mTriggerBlock;                  // trigger所在的 block
    protected PuzzlePoppingMethod mPoppingMethod;                  //消除方式

    protected abstract void Setup();                                        //初始化
    protected abstract PuzzlePoppingMethod CreatePoppingMethod();          //初始化 消除方式

    protected List<PuzzleNodeInstance> mPopList = new List<PuzzleNodeInstance>();       // 第一批消除 可以点击的组
    protected List<PuzzleNodeInstance> mExtraPopList = new List<PuzzleNodeInstance>();  // 第二批消除 因附近的消除而连锁附带的方块


    public PuzzlePopGroup() { }

    public PuzzlePopGroup(PuzzleNodeInstance trigger)
    {
        if (trigger != null)
        {
            mTrigger = trigger;
            mTriggerBlock = trigger.StayingBlock;

            // This calls the abstract CreatePoppingMethod from the base constructor, before any
            // subclass constructor body runs. Fields that a subclass sets there are not yet
            // assigned when the override executes.
            GetPoppingMethod();                           //根据trigger的类型生成popmethod
        }
    }

    public virtual bool CanPop() { return false; }                      //监测 动画或者其他消除是否冲突（影响消除）

    public bool CheckContinuous(PuzzleBlock b1, PuzzleBlock b2)
    {
        // Both blocks must hold nodes and pass the subclass block test, and the second node must
        // report ContinuousTo the first. A null neighbour at a board edge simply fails.
        return b1 != null
            && b2 != null
                && b1.StayingNode != null
                && b2.StayingNode != null
                && IsContinuousBlock(b1, b2)
                && b2.StayingNode.ContinuousTo(b1.StayingNode);
    }

    public virtual bool IsContinuousBlock(PuzzleBlock b1, PuzzleBlock b2)          //判断2个方块是否相连
    {
        return true;
    }

    public virtual bool IsMergeToItem() { return false; }

    public virtual bool IsCombo() { return false; }

    public void Add(PuzzleBlock block)
    {
        // Duplicates are skipped by node, so a node already in the primary list is not inserted
        // twice.
        if (!mPopList.Contains(block.StayingNode))
        {
            AddNodeToList(block, mPopList);         //根据方块的坐标 添加到list中
        }
    }

    public virtual PuzzlePoppingMethod GetPoppingMethod()
    {
        if (mPoppingMethod == null)
        {
            mPoppingMethod = CreatePoppingMethod();
        }
        return mPoppingMethod;
    }

    protected void PopExtra()
    {
        foreach (PuzzleNodeInstance node in mExtraPopList)
        {
            PuzzlePoppingMethod poppingMethod = GetPoppingMethod();
            // Secondary nodes are checked at pop time. They pop only if they accept the method and
            // still sit on a block.
            if (node.CanPop(poppingMethod) && node.StayingBlock != null)
            {
                node.Pop(poppingMethod);
            }
        }
    }

    public virtual void Pop(bool delay = true)
    {
        if (CanPop())
        {
            foreach (PuzzleNodeInstance node in mPopList)
            {
                PuzzlePoppingMethod poppingMethod = GetPoppingMethod();
                if (node.StayingBlock != null )
                {
                    node.Pop(poppingMethod);
                }
            }

            PopExtra();

            PostPop();
        }
    }

    public virtual int GetPopScore()
    {
        int groupSize = this.PopList.Count;
        int extraPopSize = 0;

        int score = 0;
        PuzzlePoppingMethod.ElimitateType type = this.GetPoppingMethod().PoppingType;
        // Item, skill and self pops score a flat 200 per node. Click and chain pops score
        // 50·n·(n+1), so 3 nodes give 600 and a single node gives 0. extraPopSize stays 0, so
        // secondary nodes add nothing, and other types such as GameStart score 0.
        if (type == PuzzlePoppingMethod.ElimitateType.Item || type == PuzzlePoppingMethod.ElimitateType.PuzzleItem || type == PuzzlePoppingMethod.ElimitateType.Skill || type == PuzzlePoppingMethod.ElimitateType.SelfPop)
        {
            score = groupSize * 200 + extraPopSize * 200;
        }
        else if (type == PuzzlePoppingMethod.ElimitateType.PlayerClick || type == PuzzlePoppingMethod.ElimitateType.Chain)
        {
            score = groupSize <= 1 ? 0 : 50 * groupSize * (groupSize + 1) + 200 * extraPopSize;
        }

        return score;
    }

    protected virtual void PostPop()
    {
        GameMain.Instance.OnNodeListPopped(this.TriggerBlock, this);
    }

    public int NodeCount()
    {
        return this.mPopList.Count;
    }

    protected void AddNodeToList(PuzzleBlock block, List<PuzzleNodeInstance> list)        //每次添加方块时把方块加入到Pop_node_list中合适的位置上
    {
        if (block.StayingNode != null)
        {
            int i = 0;
            for (; i < list.Count; ++i)
            {
                // Inserts before the first entry in a lower row or a column further right. Adding
                // (2,0) to [(0,0)] appends; adding (1,2) goes to the front.
                if (block.Coord.y > list[i].StayingBlock.Coord.y || block.Coord.x < list[i].StayingBlock.Coord.x)
                {
                    break;
                }
            }
            list.Insert(i, block.StayingNode);
        }
    }

    protected void InitExtraPopList()                                       // 判断第二批待消除的方块
    {
        foreach (PuzzleNodeInstance puzzle_node in mPopList)
        {
            PuzzleBlockInstance block = puzzle_node.StayingBlock;
            PuzzlePoppingMethod pop_method = GetPoppingMethod();
            // NeighbourPopNode is set to the source node while its side neighbours are tested,
            // then reset to null.
            if (block.CanPopNeighbour(pop_method))
            {
                pop_method.NeighbourPopNode = puzzle_node;
                // Covers only Down, Left, Up and Right, since Count is 4 and the diagonals come
                // after it.
                for (int dir = 0; dir < (int)PuzzleScene.PuzzleDir.Count; ++dir)
                {
                    // extra_block是被mPopList中的方块所影响的方块
                    PuzzleBlock extra_block = block.GetCoordNeighbour((PuzzleScene.PuzzleDir)dir);
                    if (extra_block != null
                        && extra_block != null
                        && !mPopList.Contains(extra_block.StayingNode)
                        && !mExtraPopList.Contains(extra_block.StayingNode)
                        && extra_block.CanPopNodeByNeighbour(pop_method))
                    {
                        AddNodeToList(extra_block, mExtraPopList);
                    }
                }
                pop_method.NeighbourPopNode = null;
            }
        }
    }

    public int GetDelay(PuzzleNodeInstance node)
    {
        int pop_node_index = mPopList.FindIndex(b => b == node);
        // The delay is the node's index in the primary list, or else its index in the secondary
        // list. The first secondary node therefore shares delay 0 with the first primary one, and
        // -1 means the node is in neither list.
        return pop_node_index < 0 ? mExtraPopList.FindIndex(b => b == node) : pop_node_index;
    }
    public int GetIndexInSameType(PuzzleNodeInstance node)
    {
        List<PuzzleNodeInstance> lst = mPopList.FindAll(n => n.Type == node.Type);
        lst.AddRange(mExtraPopList.FindAll(en => en.Type == node.Type));
        // Gives the node's position among same-type nodes, primary ones first. An absent node gets
        // 0, the same as the first match.
        return lst.Contains(node) ? lst.IndexOf(node) : 0;
    }
    public virtual float GetPopDelay() { return 0; }
    public PuzzleNodeInstance Trigger
    {
        get { return mTrigger; }
    }
    public PuzzleBlockInstance TriggerBlock
    {
        get { return mTriggerBlock; }
    }

    public List<PuzzleNodeInstance> PopList
    {
        get { return this.mPopList; }
    }

    public List<PuzzleNodeInstance> ExtraPopList
    {
        get { return this.mExtraPopList; }
    }
}
