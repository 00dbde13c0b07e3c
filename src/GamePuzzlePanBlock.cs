using UnityEngine;

/// <summary>
/// Board-background tile under one cell. It shows only under playable cells; a playable cell
/// with a side off the board is an edge tile, which the scene hilites around skill picks.
/// </summary>
public class GamePuzzlePanBlock : MonoBehaviourEx
{
    public void Setup(PuzzleBlockInstance block)
    {
        gameObject.SetActive(block.ValidBlock());
        if (!block.ValidBlock())
        {
            return;
        }

        for (int i = 0; i < (int)PuzzleScene.PuzzleDir.Count; i++)
        {
            PuzzleBlock neighbour = block.GetCoordNeighbour((PuzzleScene.PuzzleDir)i);
            if (neighbour == null || !neighbour.ValidBlock())
            {
                block.SceneInstance.EdgePans.Add(this);
                break;
            }
        }
    }
}
