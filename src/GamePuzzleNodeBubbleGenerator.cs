/*
 * When this node pops, it marks its own block and the up to eight blocks around it as dirty,
 * skipping blocks that do not exist.
 */
using UnityEngine;
using UnityEngine.UI;

// 蛋糕无敌制造机
public class GamePuzzleNodeBubbleGenerator : GamePuzzleNode
{
    public override void DoPop()
    {
        // The block is read before base.DoPop runs, and every later step uses this reference.
        PuzzleBlockInstance myBlock = NodeInstance.StayingBlock;

        base.DoPop();

        myBlock.SceneBlock.CreateDirty();

        // The up-left and up-right blocks are reached only through the up neighbour, so they are
        // skipped when no up block exists, even if they exist themselves.
        var block = myBlock.GetCoordNeighbour(PuzzleScene.PuzzleDir.Up) as PuzzleBlockInstance;

        if (block != null)
        {
            block.SceneBlock.CreateDirty();

            var b = block.GetCoordNeighbour(PuzzleScene.PuzzleDir.Left) as PuzzleBlockInstance;

            if (b != null)
            {
                b.SceneBlock.CreateDirty();
            }

            var b2 = block.GetCoordNeighbour(PuzzleScene.PuzzleDir.Right) as PuzzleBlockInstance;

            if (b2 != null)
            {
                b2.SceneBlock.CreateDirty();
            }
        }

        block = myBlock.GetCoordNeighbour(PuzzleScene.PuzzleDir.Left) as PuzzleBlockInstance;
        if (block != null)
        {
            block.SceneBlock.CreateDirty();
        }

        block = myBlock.GetCoordNeighbour(PuzzleScene.PuzzleDir.Right) as PuzzleBlockInstance;
        if (block != null)
        {
            block.SceneBlock.CreateDirty();
        }

        // The down row works the same way: down-left and down-right are reached only through the
        // down neighbour.
        block = myBlock.GetCoordNeighbour(PuzzleScene.PuzzleDir.Down) as PuzzleBlockInstance;

        if (block != null)
        {
            block.SceneBlock.CreateDirty();

            var b = block.GetCoordNeighbour(PuzzleScene.PuzzleDir.Left) as PuzzleBlockInstance;

            if (b != null)
            {
                b.SceneBlock.CreateDirty();
            }

            var b2 = block.GetCoordNeighbour(PuzzleScene.PuzzleDir.Right) as PuzzleBlockInstance;

            if (b2 != null)
            {
                b2.SceneBlock.CreateDirty();
            }
        }
    }
}
