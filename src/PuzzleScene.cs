/*
 * Grid of puzzle blocks stored row by row from the bottom at index y * width + x. It offers
 * neighbour lookups, a recursive flood fill that builds pop groups, and per-cell drop lock
 * counters. Each Update clears every block's DropDependency flag and then runs a freshly built
 * update pass; subclasses can swap the pass by overriding CreateScenePass. GetBlock reads the list
 * by position, so blocks must be added through AddBlock in index order. The override direction
 * rotates through the four side directions.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class PuzzleScene : CJObject
{
    public enum PuzzleDir
    {
        Down = 0,
        Left = 1,
        Up = 2,
        Right = 3,
        /// <summary>
        /// Count sits at 4, so loops from 0 to Count cover only the four sides; diagonals and None
        /// lie beyond it.
        /// </summary>
        Count = 4,
        DownLeft = 5,
        DownRight = 6,
        UpLeft = 7,
        UpRight = 8,
        None = 9,
    };

    public PuzzleScene.PuzzleDir SceneOverrideDir;

    protected int mWidth;
    protected int mHeight;
    public int DropLock = 0;
    protected List<PuzzleBlock> mPuzzleBlocks = new List<PuzzleBlock>();

    protected List<int> mDropLocks = new List<int>();
    public PuzzleScene(int width, int height)
    {
        SetResolution(width, height);

        for (int i = 0; i < width * height; ++i)
        {
            mDropLocks.Add(0);
        }
    }

    public void TurnDroppingLeft()
    {
        // Steps Right, Up, Left, Down, wrapping from Down to Right. From a diagonal it just
        // subtracts, so DownLeft (5) gives Count (4).
        if (SceneOverrideDir == PuzzleDir.Down)
        {
            SceneOverrideDir = PuzzleDir.Right;
        }
        else
            SceneOverrideDir = (PuzzleDir)(SceneOverrideDir - 1);
    }

    public void TurnDroppingRight()
    {
        // Steps Down, Left, Up, Right, wrapping from Right back to Down.
        if (SceneOverrideDir == PuzzleDir.Right)
        {
            SceneOverrideDir = PuzzleDir.Down;
        }
        else
            SceneOverrideDir = (PuzzleDir)(SceneOverrideDir + 1);
    }

    public void SetResolution(int width, int height)
    {
        mWidth = width;
        mHeight = height;
    }

    public virtual void AddBlock(PuzzleBlock block)
    {
        this.mPuzzleBlocks.Add(block);
    }

    protected PuzzleBlock GetBlock(int x, int y)
    {
        // There is no bounds check here; the side getters guard the edges. For width 8, (3, 2) is
        // index 19.
        return this.mPuzzleBlocks[y * mWidth + x];
    }

    protected PuzzleBlock GetBlockDownSide(PuzzleBlock current)
    {
        return (current == null || current.Coord.y == 0) ? null : GetBlock(current.Coord.x, current.Coord.y - 1);
    }

    protected PuzzleBlock GetBlockUpSide(PuzzleBlock current)
    {
        return (current == null || current.Coord.y == this.Height - 1) ? null : GetBlock(current.Coord.x, current.Coord.y + 1);
    }

    protected PuzzleBlock GetBlockLeft(PuzzleBlock current)
    {
        return (current == null || current.Coord.x == 0) ? null : this.GetBlock(current.Coord.x - 1, current.Coord.y);
    }

    protected PuzzleBlock GetBlockRight(PuzzleBlock current)
    {
        return (current == null || current.Coord.x == this.Width - 1) ? null : this.GetBlock(current.Coord.x + 1, current.Coord.y);
    }

    public PuzzleBlock GetCoordNeighbour(PuzzleBlock current, PuzzleDir dir)
    {
        if (current == null)
        {
            return null;
        }

        switch (dir)
        {
            case PuzzleDir.Down:
                return GetBlockDownSide(current);
            case PuzzleDir.Left:
                return GetBlockLeft(current);
            case PuzzleDir.Right:
                return GetBlockRight(current);
            case PuzzleDir.Up:
                return GetBlockUpSide(current);
            case PuzzleDir.UpLeft:
                // Diagonals step up or down first, then sideways. If the first step leaves the
                // board, the null passes through and the result is null.
                return GetBlockLeft(GetBlockUpSide(current));
            case PuzzleDir.UpRight:
                return GetBlockRight(GetBlockUpSide(current));
            case PuzzleDir.DownLeft:
                return GetBlockLeft(GetBlockDownSide(current));
            case PuzzleDir.DownRight:
                return GetBlockRight(GetBlockDownSide(current));
            default:
                return null;
        }
    }

    public override void Update(float deltaTime)
    {
        for (int i = 0; i < mPuzzleBlocks.Count; ++i)
        {
            // Flags are reset for all blocks before the pass runs.
            mPuzzleBlocks[i].DropDependency = false;
        }
        PuzzleSceneUpdatePass update_pass = CreateScenePass();
        update_pass.UpdateNodes(deltaTime);
    }

    protected virtual PuzzleSceneUpdatePass CreateScenePass()
    {
        return new PuzzleSceneUpdatePass(this);
    }

    public void GetContinuousBlocks(PuzzleBlock block, PuzzlePopGroup group, bool[,] visited)
    {
        if (block == null)
        {
            return;
        }
        //visited 用来确定已经访问过的方块  visited[.,.] == true 表示已经访问过
        if (visited[block.Coord.x, block.Coord.y])
        {
            return;
        }

        visited[block.Coord.x, block.Coord.y] = true;
        // The starting block is added without any continuity check.
        group.Add(block);

        PuzzleBlock cur_node;
        // Explores Up, Down, Left, Right depth first, following only neighbours that
        // CheckContinuous accepts.
        cur_node = GetBlockUpSide(block);                                //上
        if (group.CheckContinuous(block, cur_node))               
        {
            GetContinuousBlocks(cur_node, group, visited);        //相连则补充新方块 一直递归直到周围不再有相同类型的方块
        }
        cur_node = GetBlockDownSide(block);                              //下
        if (group.CheckContinuous(block, cur_node))
        {
            GetContinuousBlocks(cur_node, group, visited);
        }
        cur_node = GetBlockLeft(block);                                  //左
        if (group.CheckContinuous(block, cur_node))
        {
            GetContinuousBlocks(cur_node, group, visited);
        }
        cur_node = GetBlockRight(block);                                 //右
        if (group.CheckContinuous(block, cur_node))
        {
            GetContinuousBlocks(cur_node, group, visited);
        }
    }

    public List<PuzzleBlock> GetBlocksByNodeType(LevelData.SpawnerProp prop)
    {
        List<PuzzleBlock> lst = new List<PuzzleBlock>();
        for (int i = 0; i < PuzzleBlocks.Count; ++i)
        {
            PuzzleNodeInstance node = PuzzleBlocks[i].StayingNode;
            // Matches both the type and the value of the spawner prop's node; blocks without a
            // node are skipped.
            if (node != null && node.Type == prop.Prop.Prop.Type && node.Value == prop.Prop.Prop.Value)
            {
                lst.Add(PuzzleBlocks[i]);
            }
        }
        return lst;
    }

    public List<PuzzleBlock> PuzzleBlocks
    {
        get { return mPuzzleBlocks; }
    }

    public int Width
    {
        get { return mWidth; }
    }

    public int Height
    {
        get { return mHeight; }
    }

    /// <summary>
    /// Locks are counters: each true adds 1 and each false subtracts 1. Locking twice and unlocking
    /// once leaves the cell locked. Of the lock setters, only SetLock checks the index range.
    /// </summary>
    public void SetLock(int x, int y, bool val) { int pos = y * Width + x; if (pos >= 0 && pos < mDropLocks.Count) mDropLocks[y * Width + x] += val ? 1 : -1; }
    public void SetLockRow(int row, bool val)
    {
        int pos = row * Width;
        for (int i = 0; i < Width; ++i)
        {
            mDropLocks[pos + i] += val ? 1 : -1;
        }
    }

    public void SetLockColume(int colume, bool val)
    {
        for (int i = 0; i < Height; ++i)
        {
            // colume is an x index, stepped by Width for each row.
            mDropLocks[i * Width + colume] += val ? 1 : -1;
        }
    }

    public void SetLockAll(bool val)//锁定 不能下跌
    {
        for (int i = 0; i < mDropLocks.Count; ++i)
        {
            mDropLocks[i] += val ? 1 : -1;
        }
    }

    /// <summary>
    /// A cell is locked only when its count is above zero; a count pushed below zero reads as
    /// unlocked.
    /// </summary>
    public bool IsLocked(int x, int y) { return mDropLocks[y * Width + x] > 0; }
}
