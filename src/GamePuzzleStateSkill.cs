/*
 * Abstract base for skill views that exposes State cast to PuzzleStateSkill, which is null when
 * the cast fails.
 */
using UnityEngine;

public abstract class GamePuzzleStateSkill : GamePuzzleState
{
    public PuzzleStateSkill SkillState { get { return State as PuzzleStateSkill; } }
}
