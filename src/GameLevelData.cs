/*
 * A ScriptableObject that holds a flat list of per-level configuration records (LevelTag). Callers
 * fill the list through AddTag, which builds each record from a long positional argument list and
 * skips entries it already holds. Reset empties the list so it can be rebuilt from scratch.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameLevelData : ScriptableObject
{
    [System.Serializable]
    public class LevelTag
    {
        public string LevelName = string.Empty;
        public int LevelId = -1;
        public int LevelSubId = -1;
        public int Move;
        public List<int> Star1Reward = new List<int>();
        public List<int> Star2Reward = new List<int>();
        public List<int> Star3Reward = new List<int>();
        public List<int> RepeatReward = new List<int>();
        public List<int> Star1Count = new List<int>();
        public List<int> Star2Count = new List<int>();
        public List<int> Star3Count = new List<int>();
        public List<int> RepeatCount = new List<int>();
        public int Star1;
        public int Star2;
        public int Star3;

        public int HardLv;
        public int FullMp;
        public List<int> TempSkin = new List<int>();
        public int MainTime;
        public int MainTimeB;
        public List<int> MoveList = new List<int>();

        /// <summary>
        /// The lists are stored as passed, not copied, so later changes the caller makes to those
        /// lists show in the tag; subId comes last in the parameters although it is stored right
        /// after id.
        /// </summary>
        public LevelTag(string name, int id, int move, int star1, int star2, int star3,
            List<int> star1Reward, List<int> star1Count,
            List<int> star2Reward, List<int> star2Count,
            List<int> star3Reward, List<int> star3Count,
            List<int> repeatReward, List<int> repeatCount,
            int hardLv, int fullMp, List<int> tempSkin, int mainTime, int mainTimeB, List<int> moveList, int subId)
        {
            LevelName = name;
            LevelId = id;
            LevelSubId = subId;
            Move = move;
            Star1 = star1;
            Star2 = star2;
            Star3 = star3;

            Star1Reward = star1Reward;
            Star2Reward = star2Reward;
            Star3Reward = star3Reward;
            RepeatReward = repeatReward;

            Star1Count = star1Count;
            Star2Count = star2Count;
            Star3Count = star3Count;
            RepeatCount = repeatCount;

            HardLv = hardLv;
            FullMp = fullMp;
            TempSkin = tempSkin;

            MainTime = mainTime;
            MainTimeB = mainTimeB;
            MoveList = moveList;
        }
    }
    public List<LevelTag> GameLevelTags = new List<LevelTag>();

    public GameLevelData()
    {
    }

    public void Reset()
    {
        // Only the tag list is emptied; the asset itself and any lists the removed tags referenced
        // are left as they are.
        GameLevelTags.Clear();
    }

    public void AddTag(int id, string name, int move, int star1, int star2, int star3,
        List<int> star1Reward, List<int> star1Count,
        List<int> star2Reward, List<int> star2Count,
        List<int> star3Reward, List<int> star3Count,
        List<int> repeatReward, List<int> repeatCount,
        int hardLv, int fullMp, List<int> tempSkin, int mainTime, int mainTimeB, List<int> moveList, int subId)
    {
        // A linear scan that treats an entry as a duplicate when LevelId and LevelName both match;
        // subId and every other value are ignored, so adding id 5 "A" with subId 1 and then id 5
        // "A" with subId 2 keeps only the first.
        var inList = GameLevelTags.Find((LevelTag k) =>
        {
            return k.LevelId == id && k.LevelName == name;
        });

        if (null != inList)
        {
            return;
        }

        // AddTag takes id before name, but the LevelTag constructor takes name before id, so the
        // first two arguments are swapped here on purpose.
        GameLevelTags.Add(new LevelTag(name, id, move, star1, star2, star3,
            star1Reward, star1Count, star2Reward, star2Count,
            star3Reward, star3Count, repeatReward, repeatCount, hardLv, fullMp, tempSkin, mainTime, mainTimeB, moveList, subId));
    }
}
