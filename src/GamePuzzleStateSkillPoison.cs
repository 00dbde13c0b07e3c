/*
 * Shows the poison skill's remaining count as "Poi N" text each frame.
 */
using UnityEngine;

public class GamePuzzleStateSkillPoison : GamePuzzleStateSkill
{
    protected override void Update()
    {
        UIUtility.SetText(transform, "Poi " + SkillState.Remaining().ToString());
        base.Update();
    }
}
