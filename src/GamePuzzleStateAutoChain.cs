/*
 * An empty GamePuzzleState subclass; all base per-frame and pop behavior is unchanged.
 */
using UnityEngine;

public class GamePuzzleStateAutoChain : GamePuzzleState
{
}
