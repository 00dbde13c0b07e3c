/*
 * Runs one frame of block updates for a scene, calling UpdateBlock on each block and passing
 * itself along. The base pass uses the bottom-left sweep; the other sweeps visit the same blocks
 * in other orders. DroppingPriority holds only Up.
 */
using DG.Tweening;
using ES2Internal;
public class PuzzleSceneUpdatePass
{
    protected PuzzleScene mScene;
    public PuzzleScene.PuzzleDir[] DroppingPriority = {
        PuzzleScene.PuzzleDir.Up
    };

    public PuzzleSceneUpdatePass(PuzzleScene scene) { mScene = scene; }
    /// <summary>
    /// Index order runs row by row from the bottom row, left to right.
    /// </summary>
    protected void UpdateFromLowerLeft()                                                // 从左下角调用更新
    {
        for (int i = 0; i < mScene.PuzzleBlocks.Count; ++i)
        {
            mScene.PuzzleBlocks[i].UpdateBlock(0, this);
        }
    }

    protected void UpdateFromTopRight()                                                 //从右上角调用更新
    {
        for (int i = mScene.PuzzleBlocks.Count - 1; i >= 0  ; --i)
        {
            mScene.PuzzleBlocks[i].UpdateBlock(0, this);
        }
    }

    protected void UpdateFromLowerRight()                                               //从右下角调用更新
    {
        // Goes column by column from the rightmost, each bottom to top.
        for (int x = mScene.Width - 1; x >= 0; --x)
        {
            for (int row = 0; row < mScene.Height; ++row)
            {
                mScene.PuzzleBlocks[row * mScene.Width + x].UpdateBlock(0, this);
            }
        }
    }

    protected void UpdateFromTopLeft()                                                  //左上角调用更新
    {
        for (int x = 0; x < mScene.Width; ++x)
        {
            // Goes column by column from the leftmost, each top to bottom.
            for (int row = mScene.Height - 1; row >= 0; --row)
            {
                mScene.PuzzleBlocks[row * mScene.Width + x].UpdateBlock(0, this);
            }
        }
    }

    public virtual void UpdateNodes(float deltaTime)
    {
        UpdateFromLowerLeft();
    }
}
