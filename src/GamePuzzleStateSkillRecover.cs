/*
 * Skill view that adds nothing beyond the base per-frame dead check.
 */
using UnityEngine;

public class GamePuzzleStateSkillRecover : GamePuzzleStateSkill
{
    protected override void Update()
    {
        base.Update();
    }
}
