using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Root of the board: builds one GamePuzzleBlock per LevelData cell, owns the logic scene built
/// over them and drives it every frame. Level data lists its rows from the top, while the scene
/// counts y from the bottom row. It steps after the pieces' own Update, so what a between-turn step
/// sets on a piece this frame (a mole's act) reaches its animator before the piece writes again.
/// </summary>
[DefaultExecutionOrder(100)]
public class GamePuzzleScene : MonoBehaviourEx
{
    /// <summary>
    /// Cell size in local units; block overlays are laid out for a 116 x 110 cell.
    /// </summary>
    public Vector2 BlockSize = new Vector2(116f, 110f);

    [SerializeField]
    private GameObject BlockPrefab;
    [SerializeField]
    private GameObject MoleHoleBlockPrefab;

    private List<GamePuzzleBlock> mBlocks = new List<GamePuzzleBlock>();
    private PuzzleSceneInstance mScene;
    private int mWidth;
    private int mHeight;

    public PuzzleSceneInstance SceneInstance
    {
        get
        {
            return mScene;
        }
    }

    /// <summary>
    /// Builds the board of data. Called again for the next stage of a series, it reuses the
    /// cells, which InitScene resets, and lets the pieces of the previous board die.
    /// </summary>
    public void Build(LevelData data)
    {
        if (mScene != null)
        {
            foreach (PuzzleBlock block in mScene.PuzzleBlocks)
            {
                PuzzleNodeInstance node = block.StayingNode;
                if (node != null && node.SceneNode != null)
                {
                    GameMain.Instance.TryAddTargetCounter(node, -1);
                }
                if (node != null)
                {
                    node.Die();
                }
            }
            foreach (GamePuzzlePanBlock pan in GameMain.Instance.PanLayer.GetComponentsInChildren<GamePuzzlePanBlock>(true))
            {
                GameMain.UnloadObject(pan.gameObject);
            }
        }

        if (data.Width != mWidth || data.Height != mHeight)
        {
            foreach (GamePuzzleBlock block in mBlocks)
            {
                Destroy(block.gameObject);
            }
            mBlocks.Clear();
            mWidth = data.Width;
            mHeight = data.Height;
        }

        // Nodes are parented to the row of NodeMask that matches their cell's y.
        Transform rows = GameMain.Instance.NodeMask.transform;
        for (int y = rows.childCount; y < mHeight; y++)
        {
            GameObject row = new GameObject("Row" + y, typeof(RectTransform));
            row.transform.SetParent(rows, false);
        }

        for (int y = 0; y < mHeight; y++)
        {
            for (int x = 0; x < mWidth; x++)
            {
                LevelData.BlockData blockData = data.PuzzleBlocks[(mHeight - 1 - y) * mWidth + x];
                int index = y * mWidth + x;
                GamePuzzleBlock block = index < mBlocks.Count ? mBlocks[index] : null;
                // A cell keeps its view unless the new data turns it into, or out of, a mole hole.
                if (block != null && (block is GamePuzzleBlockMoleHole) != blockData.MoleHole)
                {
                    Destroy(block.gameObject);
                    block = null;
                }
                if (block == null)
                {
                    block = CreateBlock(x, y, blockData.MoleHole);
                    if (index < mBlocks.Count)
                    {
                        mBlocks[index] = block;
                    }
                    else
                    {
                        mBlocks.Add(block);
                    }
                }
                block.ResetWithData(blockData);
            }
        }

        mScene = new PuzzleSceneInstance(mWidth, mHeight, this);
        mScene.InitScene();
    }

    GamePuzzleBlock CreateBlock(int x, int y, bool moleHole)
    {
        GameObject go = Instantiate(moleHole ? MoleHoleBlockPrefab : BlockPrefab, transform, false) as GameObject;
        go.name = "Block_" + x + "_" + y;
        RectTransform tr = go.transform as RectTransform;
        tr.sizeDelta = BlockSize;
        // The board is centred on this object.
        tr.anchoredPosition = new Vector2((x - (mWidth - 1) * 0.5f) * BlockSize.x, (y - (mHeight - 1) * 0.5f) * BlockSize.y);
        return go.GetComponent<GamePuzzleBlock>();
    }

    public GamePuzzleBlock GetGameBlock(int x, int y)
    {
        return mBlocks[y * mWidth + x];
    }

    /// <summary>
    /// The block's cell, x to the right and y up; the playable area inside the invalid border
    /// runs from 1.
    /// </summary>
    public Vector2 GetPivotedBlockCoord(PuzzleBlockInstance block)
    {
        return new Vector2(block.Coord.x, block.Coord.y);
    }

    void Update()
    {
        if (mScene != null && GameMain.Instance.CanUpdateScene())
        {
            mScene.Update(Time.deltaTime);
        }
    }
}
