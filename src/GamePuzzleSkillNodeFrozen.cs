/*
 * An empty GamePuzzleNode subclass with no members of its own.
 */
using UnityEngine;

public class GamePuzzleSkillNodeFrozen : GamePuzzleNode 
{
}
