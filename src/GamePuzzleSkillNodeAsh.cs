/*
 * An empty GamePuzzleNode subclass that adds no fields or behavior of its own.
 */
using UnityEngine;

public class GamePuzzleSkillNodeAsh : GamePuzzleNode 
{
}
