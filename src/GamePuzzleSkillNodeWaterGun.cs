/*
 * An empty GamePuzzleNode subclass that inherits everything from GamePuzzleNode unchanged.
 */
using UnityEngine;

public class GamePuzzleSkillNodeWaterGun : GamePuzzleNode 
{
}
