/// <summary>
/// 关卡数据类，主要主存储玩家达成情况
/// </summary>
using System;
using System.Collections.Generic;

public class UserLevelData : UserData
{
    /// <summary>
    /// Best star count per level index; when a later index is stored, any gap below it is filled
    /// with 0.
    /// </summary>
    private List<int> UserLevelStarNums = new List<int>(); //星星数量
    /// <summary>
    /// Claim flag per chapter reward: 1 claimed, 0 not yet; only entries already in the list can be
    /// claimed.
    /// </summary>
    private List<int> UserChapterStarRewards = new List<int>();// 星星奖励
    /// <summary>
    /// Best score per level index, padded like the star list.
    /// </summary>
    private List<int> UserLevelScores = new List<int>();
    /// <summary>
    /// Challenge scores; only indices already present can be updated.
    /// </summary>
    private List<int> UserChallengeLevelScores = new List<int>();
    //Tag
    protected string mLevelStarName = "LevelStars";
    protected string mStarRewardName = "ChapterStarRewards";
    private string mLevelScoresName = "LevelScores";
    private string mCLevelScoresName = "ChallengeLevelScores";
    //saveName
    public static string SaveName = "UserLevelData";
    public UserLevelData(int id) : base(id) { }

    /// <summary>
    /// Each list is replaced only when its tag exists, with no length checks, so an absent tag
    /// leaves the current list.
    /// </summary>
    public override void Read(ES2Reader reader)
    {
        if (TagExists(mLevelStarName))
        {
            UserLevelStarNums = reader.ReadList<int>(TagWithId(mLevelStarName));
        }
        if (TagExists(mStarRewardName))
        {
            UserChapterStarRewards = reader.ReadList<int>(TagWithId(mStarRewardName));
        }
        if (TagExists(mLevelScoresName))
        {
            UserLevelScores = reader.ReadList<int>(TagWithId(mLevelScoresName));
        }
        if (TagExists(mCLevelScoresName))
        {
            UserChallengeLevelScores = reader.ReadList<int>(TagWithId(mCLevelScoresName));
        }
    }

    public override void Write(ES2Writer writer)
    {
        writer.Write<int>(UserLevelStarNums, TagWithId(mLevelStarName));
        writer.Write<int>(UserChapterStarRewards, TagWithId(mStarRewardName));
        writer.Write<int>(UserLevelScores, TagWithId(mLevelScoresName));
        writer.Write<int>(UserChallengeLevelScores, TagWithId(mCLevelScoresName));
    }

    protected override string GetFileName()
    {
        return SaveName;
    }

    /// <summary>
    /// Clears all four lists.
    /// </summary>
    public override void Reset()
    {
        base.Reset();
        UserLevelStarNums.Clear();
        UserChapterStarRewards.Clear();
        UserLevelScores.Clear();
        UserChallengeLevelScores.Clear();
    }

    /// <summary>
    /// 储存关卡星星情况
    /// </summary>
    /// <param name="index">关卡序数</param>
    /// <param name="starNum">星星</param>
    public void SetLevelStarNum(int index, int starNum)
    {
        // Keeps the highest value per index and pads any gap, e.g. with a count of 2, index 5 and
        // starNum 3, zeros go in at indices 2, 3 and 4, then 3 at index 5; Save runs even when
        // nothing changed.
        if (index < UserLevelStarNums.Count)
        {
            if (starNum > UserLevelStarNums[index])
            {
                UserLevelStarNums[index] = starNum;
            }
        }
        else
        {
            for (int i = UserLevelStarNums.Count; i < index; i++)
            {
                UserLevelStarNums.Add(0);
            }
            UserLevelStarNums.Add(starNum);
        }
        Save();
        UserStatusManager.Instance.TryToSetUpdateTicks();
    }

    /// <summary>
    /// 查询关卡星星情况
    /// </summary>
    /// <param name="index">关卡序数</param>
    /// <returns>星星数量</returns>
    public int GetLevelStarNum(int index)
    {

        // Indices past the end read as 0; a negative index throws ArgumentOutOfRangeException.
        if (index >= UserLevelStarNums.Count)
        {
            return 0;
        }
        return UserLevelStarNums[index];
    }

    /// <summary>
    /// Returns the live list.
    /// </summary>
    public List<int> GetLevelStarNums()
    {
        return UserLevelStarNums;
    }

    public int GetLevelStarTotal()
    {
        int total = 0;
        for (int i = 0; i < UserLevelStarNums.Count; i++)
        {
            total += UserLevelStarNums[i];
        }
        return total;
    }

    /// <summary>
    /// Takes each element's n field cast to int; it replaces the list without saving.
    /// </summary>
    public void SetLevelStarList(List<JSONObject> list)
    {
        UserLevelStarNums.Clear();
        for (int i = 0; i < list.Count; i++)
        {
            UserLevelStarNums.Add((int)list[i].n);
        }
    }

    /// <summary>
    /// Sums stars from from through to inclusive, with to capped at GetClearedLevel, e.g. from 0,
    /// to 10 and 4 cleared sums indices 0 to 4; if from is greater than the capped to, the result
    /// is 0.
    /// </summary>
    public int GetLevelStarCount(int from, int to)
    {
        int total = 0;
        if (to > UserStatusManager.Instance.GetClearedLevel())
        {
            to = UserStatusManager.Instance.GetClearedLevel();
        }
        for (int i = from; i <= to; i++)
        {
            total += GetLevelStarNum(i);
        }
        return total;
    }

    /// <summary>
    /// 查询存档中当前奖励是否领取过了
    /// </summary>
    /// <param name="index">奖励序数</param>
    /// <returns></returns>
    public bool IsGainedChapterStarReward(int index)
    {
        // Indices past the end count as unclaimed.
        if (index >= UserChapterStarRewards.Count)
        {
            return false;
        }
        return UserChapterStarRewards[index] == 1;
    }

    /// <summary>
    /// 尝试领取当前奖励
    /// </summary>
    /// <param name="index">奖励序数</param>
    /// <returns>是否成功（错误领取无法成功）</returns>
    public bool TryToGainChapterStarReward(int index)
    {
        // Marks the reward claimed only if its entry exists and is 0; an entry past the end or
        // already 1 returns false without saving.
        if (index < UserChapterStarRewards.Count && UserChapterStarRewards[index] == 0)
        {
            UserChapterStarRewards[index] = 1;
            Save();
            UserStatusManager.Instance.TryToSetUpdateTicks();
            return true;
        }
        return false;//重读了
    }

    /// <summary>
    /// Elements must be boxed longs; the list is replaced without saving.
    /// </summary>
    public void SetLevelStarNums(List<object> list)
    {
        UserLevelStarNums.Clear();
        foreach (long item in list)
        {
            UserLevelStarNums.Add((int)item);
        }
    }

    /// <summary>
    /// Same conversion rule as SetLevelStarNums, applied to the claim flags.
    /// </summary>
    public void SetChapterStarReward(List<object> list)
    {
        UserChapterStarRewards.Clear();
        foreach (long item in list)
        {
            UserChapterStarRewards.Add((int)item);
        }
    }

    public List<int> GetChapterStarReward()
    {
        return UserChapterStarRewards;
    }

    /// <summary>
    /// Same keep-highest and zero-padding rule as SetLevelStarNum, e.g. on an empty list, index 2
    /// with score 50 gives [0,0,50].
    /// </summary>
    public void SetLevelScores(int index, int score)
    {
        if (index < UserLevelScores.Count)
        {
            if (score > UserLevelScores[index])
            {
                UserLevelScores[index] = score;
            }
        }
        else
        {
            for (int i = UserLevelScores.Count; i < index; i++)
            {
                UserLevelScores.Add(0);
            }
            UserLevelScores.Add(score);
        }
        Save();
        UserStatusManager.Instance.TryToSetUpdateTicks();
    }

    public int GetLevelScores(int index)
    {
        if (index < UserLevelScores.Count)
        {
            return UserLevelScores[index];
        }
        return 0;
    }
    public List<int> GetLevelScoreList()
    {
        return UserLevelScores;
    }

    /// <summary>
    /// Takes each element's n field cast to int; it replaces the list without saving.
    /// </summary>
    public void SetLevelScoreList(List<JSONObject> list)
    {
        UserLevelScores.Clear();
        for (int i = 0; i < list.Count; i++)
        {
            UserLevelScores.Add((int)list[i].n);
        }
    }

    /// <summary>
    /// Updates only an existing index, and only with a strictly higher score; unlike SetLevelScores
    /// it never grows the list, so on an empty list every call returns false.
    /// </summary>
    public bool TryToSetChallengeLeverScores(int index, int score)
    {
        if (index < UserChallengeLevelScores.Count && UserChallengeLevelScores[index] < score)
        {
            UserChallengeLevelScores[index] = score;
            Save();
            UserStatusManager.Instance.TryToSetUpdateTicks();
            return true;
        }
        else
        {
            return false;
        }
    }
    /// <summary>
    /// Indices past the end read as 0.
    /// </summary>
    public int GetChallengeLeverScores(int index)
    {
        if (index < UserChallengeLevelScores.Count)
        {
            return UserChallengeLevelScores[index];
        }
        else
        {
            return 0;
        }
    }
}
