/*
 * Skill act that calls AddMoveStep with the negated first Damage value. For example, Damage[0] = 3
 * gives AddMoveStep(-3).
 */
using UnityEngine;
using PelviRio;

/// <summary>
/// 移動恢復 
/// </summary>
public class PuzzleSkillActRecovering : PuzzleSkillAct
{
    public PuzzleSkillActRecovering(GameDataSkill.SkillActData data) : base(data)
    {

    }
    public override void UseFromBlock(PuzzleBlockInstance trigger)
    {
        base.UseFromBlock(trigger);

        int amount = mData.Damage[0];
        GameMain.Instance.AddMoveStep(-amount);
    }
}
