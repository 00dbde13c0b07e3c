/*
 * Skill act that shuffles the board around a picked node. OnPickNode stores and locks the node and
 * starts the cast. CastingSkill waits 0.7 seconds, plays the sound and calls UseFromBlock.
 * UseFromBlock unlocks the node and swaps randomly paired shuffleable blocks from the whole
 * pattern group.
 */
using UnityEngine;
using System.Collections.Generic;
using PelviRio;

public class PuzzleSkillActShuffling : PuzzleSkillAct
{
    public PuzzleSkillActShuffling(GameDataSkill.SkillActData data) : base(data)
    {

    }
    public override void UseFromBlock(PuzzleBlockInstance trigger)
    {
        base.UseFromBlock(trigger);
        GameMain.Instance.DitherPan();
        mPickNode.UnLock();
        mPickNode.SceneNode.FSM.DoIdle();

        // Pattern.All gathers the blocks that the swaps draw from. Every draw below removes a
        // block from this list, so the loops always end.
        PuzzlePatternGroup group = new PuzzlePatternGroup(trigger, PuzzlePatternGroup.Pattern.All, null, null, PuzzleNodeInstance.NodeValue.None);

        // Each block takes part in at most one swap. With five shuffleable blocks, two pairs swap
        // and one block stays put.
        while (group.BlockList.Count > 1)
        {
            PuzzleBlockInstance blockA = null;
            PuzzleBlockInstance blockB = null;

            // This loop stops once one block remains, so the last block can only ever be drawn as
            // blockB.
            while (group.BlockList.Count > 1)
            {
                blockA = group.BlockList[UnityEngine.Random.Range(0, group.BlockList.Count)];
                group.BlockList.Remove(blockA);

                if (blockA.StayingNode != null && blockA.StayingNode.CanBeShuffled())
                {
                    break;
                }
                else
                {
                    // Resetting to null keeps a non-shuffleable draw out of the swap if the list
                    // runs out.
                    blockA = null;
                }
            }

            while (group.BlockList.Count > 0)
            {
                blockB = group.BlockList[UnityEngine.Random.Range(0, group.BlockList.Count)];
                group.BlockList.Remove(blockB);
                if (blockB.StayingNode != null && blockB.StayingNode.CanBeShuffled())
                {
                    break;
                }
                else
                {
                    blockB = null;
                }
            }

            // The swap is skipped when either search ran out of shuffleable blocks. The blocks
            // drawn on the way are already removed from the list.
            if (blockA != null && blockB != null)
            {
                blockA.SwitchNodeToBlock(blockB);
            }
        }
    }

    public override bool OnPickNode(PuzzleNodeInstance node)
    {
        base.OnPickNode(node);
        mPickNode = node;
        mPickNode.Lock();

        Vector2 pos = node.StayingBlock.PuzzleCoreScene.GameScene.GetPivotedBlockCoord(node.StayingBlock);
        pos.x = (pos.x - 1) / 4 - 1;
        pos.y = (pos.y - 1) / 4 - 1;

        GameMain.Instance.OnPetSkillCasting(pos.x, pos.y);
        GameMain.Instance.EndPicking(this);

        return true;
    }

    /// <summary>
    /// 施放技能
    /// </summary>
    public override void CastingSkill(CharacterAnimControll.CastSkillDoneEvent e)
    {
        // The sound and the shuffle start together, 0.7 s after the cast is done.
        UnityTimer.Start(GameMain.Instance, 0.7f, () =>
        {
            GameSoundManager.Instance.Play(e.SFX, 0.1f, true, GameSoundManager.SFXPriority.Kickable, GameSoundManager.SFXSourceType.Basic);
            UseFromBlock(mPickNode.StayingBlock);
        });
    }


}
