/*
 * Decides, on each generation request, which level-configured spawner entries should queue a drop
 * prop, and returns the queued props one at a time. The constructor sorts the level's spawner
 * entries into cap entries (template 3) and generation entries, and maps template IDs 1 to 4 to
 * judge methods. TryGenerateNodeFromSpawner runs each generation entry's judge plus a random rate
 * roll. It drops any prop whose type and value a cap entry flags, appends the rest to a
 * first-in-first-out wait list, then returns the oldest waiting prop.
 */
using System.Collections.Generic;
using System;
using JsonFx.Json;
using PelviRio;
using System.Linq;
using UnityEngine;

public class PuzzleGameSpawner
{
    /// <summary>
    /// Set after the first generation pass; until ResetTurn clears it, only template IDs listed in
    /// mSingleJudgers are judged again.
    /// </summary>
    bool spawned = false;
    delegate bool Judger(LevelData.SpawnerProp prop, int idx);
    /// <summary>
    /// Props accepted but not yet returned; ExistMaxJudger counts these toward a cap.
    /// </summary>
    List<LevelData.DropProp> mWaitProps = new List<LevelData.DropProp>();
    Dictionary<int, Judger> Judgers;
    List<LevelData.DropProp> mInvalidProps = new List<LevelData.DropProp>();
    List<int> mSingleJudgers = new List<int>();
    /// <summary>
    /// Keyed by index into mGeneration; holds the normal-node counter value at which that entry
    /// last fired.
    /// </summary>
    Dictionary<int, int> mSingleGenerateFlag = new Dictionary<int, int>();
    List<LevelData.SpawnerProp> mLimition = new List<LevelData.SpawnerProp>();
    List<LevelData.SpawnerProp> mGeneration = new List<LevelData.SpawnerProp>();

    public PuzzleGameSpawner()
    {
        Judgers = new Dictionary<int, Judger>();
        Judgers.Add(1, RoundJudger);
        Judgers.Add(2, ExistLtJudger);
        Judgers.Add(3, ExistMaxJudger);
        Judgers.Add(4, SingleJudger);

        {
            var props = GameMain.Instance.Level.LData.SpawnerProps;
            for (int i = 0; i < props.Count; i++)
            {
                if (props[i].TemplateID == 3)
                {
                    mLimition.Add(props[i]);
                }
                else
                {
                    mGeneration.Add(props[i]);
                }

            }
        }


        mSingleJudgers.Add(4);
    }

    bool SingleJudger(LevelData.SpawnerProp prop, int idx)
    {
        var normalCounter = GameMain.Instance.Level.NormalNodeGenerateCounter;
        if (normalCounter <= 0)
        {
            return false;
        }

        // Blocks a second fire while the counter has not changed, even if generation is requested
        // repeatedly.
        if (mSingleGenerateFlag.ContainsKey(idx) && mSingleGenerateFlag[idx] == normalCounter)
        {
            return false;
        }

        // Fires on multiples of the first argument, e.g. argument 5 fires at counts 5, 10 and 15.
        if (normalCounter % prop.TemplateArg[0] != 0)
        {
            return false;
        }

        if (!mSingleGenerateFlag.ContainsKey(idx))
        {
            mSingleGenerateFlag.Add(idx, normalCounter);
        }
        else
        {
            mSingleGenerateFlag[idx] = normalCounter;
        }

        return true;
        
    }

    bool ExistMaxJudger(LevelData.SpawnerProp prop, int idx)
    {
        var existBlocks = GameMain.Instance.GetScene().GetBlocksByNodeType(prop).Count;
        // With 2 matching blocks in the scene, 1 matching prop waiting and a cap of 3, the cap
        // counts as reached.
        var waitBlocksCount = mWaitProps.FindAll(d => d.Prop.Type == prop.Prop.Prop.Type && d.Prop.Value == prop.Prop.Prop.Value).Count;
        var existMax = existBlocks + waitBlocksCount >= prop.TemplateArg[0];
        return existMax;
    }

    bool RoundJudger(LevelData.SpawnerProp prop, int idx)
    {
        var round = GameMain.Instance.Level.PlayerRoundCounter;
        // Round 0 also passes, since 0 modulo any nonzero argument is 0.
        var arrived = round % prop.TemplateArg[0] == 0;
        return arrived;
    }

    bool ExistLtJudger(LevelData.SpawnerProp prop, int idx)
    {
        if (prop.TemplateArg.Count != prop.Rate.Count)
        {
            Debug.LogError("Spawner Data Not Correct !");
            return false;
        }

        var existBlocks = GameMain.Instance.GetScene().GetBlocksByNodeType(prop).Count;
        // Only the last threshold decides here; earlier thresholds only pick the rate in
        // RateJudge.
        var existLt = existBlocks < prop.TemplateArg.Last();
        return existLt;
    }

    /// <returns>The generate node from spawner.</returns>
    public LevelData.DropProp TryGenerateNodeFromSpawner()
    {
        if (GameMain.Instance.Level.PlayerRoundCounter == -1)
        {
            return null;
        }
        for (int i = 0; i < mGeneration.Count; i++)
        {
            var prop = mGeneration[i];
            // Template 4 entries are judged on every pass; all others only on the first pass after
            // a reset.
            bool judge = mSingleJudgers.Contains(prop.TemplateID) || !spawned;

            if (judge)
            {
                var judger = Judgers.ContainsKey(prop.TemplateID) ? Judgers[prop.TemplateID] : null;
                GameDebug.Assert(judger != null, string.Format("The Judger For Template ID : {0} Is Not Exist !!", prop.TemplateID));

                // 先遍历数量限制条件
                for (int j = 0; j < mLimition.Count; j++)
                {
                    var limitDetect = Judgers.ContainsKey(mLimition[j].TemplateID) ? Judgers[mLimition[j].TemplateID] : null;
                    // Each cap entry whose cap is reached and whose roll passes marks its prop as
                    // blocked for this generation entry.
                    var mayExceedLimit = limitDetect(mLimition[j], i) && RateJudge(mLimition[j]);
                    if (mayExceedLimit)
                    {
                        mInvalidProps.Add(mLimition[j].Prop);
                    }
                }

                if (judger(prop, i) && RateJudge(prop) && !mInvalidProps.Exists(d => prop.Prop.Prop.Type == d.Prop.Type && prop.Prop.Prop.Value == d.Prop.Value))
                {
                    mWaitProps.Add(prop.Prop);
                }
                // Cleared after each generation entry, so the cap entries are re-evaluated for the
                // next one.
                mInvalidProps.Clear();
            }
        }
        if (!spawned)
        {
            spawned = true;
        }
        return TryFetchNodeFromSpawner();
    }

    private LevelData.DropProp TryFetchNodeFromSpawner()
    {
        if (mWaitProps.Count == 0)
        {
            return null;
        }
        else
        {
            var back = mWaitProps[0];
            mWaitProps.RemoveAt(0);
            return back;
        }
    }

    private bool RateJudge(LevelData.SpawnerProp prop)
    {
        if (prop.TemplateArg.Count != prop.Rate.Count)
        {
            Debug.LogError("Spawner Data Not Correct !");
            return false;
        }

        float rate = 0f;

        switch (prop.TemplateID)
        {
            case 1:
                rate = prop.Rate[0];
                break;
            case 2:
                var existBlocks = GameMain.Instance.GetScene().GetBlocksByNodeType(prop).Count;
                // The rate comes from the first threshold above the block count. With thresholds
                // [2,5], rates [0.8,0.3] and 3 blocks, the rate is 0.3; at 5 or more blocks it
                // stays 0.
                for (int i = 0; i < prop.TemplateArg.Count; i++)
                {
                    if (existBlocks < prop.TemplateArg[i])
                    {
                        rate = prop.Rate[i];
                        break;
                    }
                }
                break;
            case 3:
                rate = 1f;
                break;
            default:
                rate = prop.Rate[0];
                break;
        }

        // The roll is an integer from 0 to 99, so a rate of 0.3 passes on rolls below 30, and a
        // rate of 1 always passes.
        return UnityEngine.Random.Range(0, 100) < rate * 100f;
    }

    public void ResetTurn()
    {
        // Re-enables judging of all entries on the next pass; already waiting props stay queued.
        spawned = false;
        mInvalidProps.Clear();
    }
}
