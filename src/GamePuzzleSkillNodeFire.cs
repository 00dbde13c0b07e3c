/*
 * An empty GamePuzzleNode subclass that keeps all base node behavior unchanged.
 */
using UnityEngine;

public class GamePuzzleSkillNodeFire : GamePuzzleNode 
{
}
