/*
 * Puzzle node type that adds no behaviour to GamePuzzleNode.
 */
using UnityEngine;

public class GamePuzzleNodeIceHole : GamePuzzleNode
{
}
