/*
 * An empty GamePuzzleNode subclass; it behaves exactly like its base node.
 */
using UnityEngine;

public class GamePuzzleSkillNodeBlocker : GamePuzzleNode 
{
}
