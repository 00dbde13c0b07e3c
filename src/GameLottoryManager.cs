/*
 * Draws lottery rewards from the Treasures table in two weighted steps. Init builds one
 * GameLottoryGroup per LottoryType and sorts every record into its group by LottoryType, then into
 * a bucket by RewardType. Only after all records are placed does it fill each group's type weights
 * from the first record of each bucket. StartLottory first picks a bucket by those type weights,
 * then a record inside it by the records' RewardProb. The static claw-machine helpers check the
 * remaining free count, the cooldown since the stored last use, and whether a rewarded ad is
 * available.
 */
using System.Collections.Generic;
using PelviRio;
using GameDataEditor;
using UnityEngine;

public class GameLottoryGroup
{
    /// <summary>
    /// Bucket k holds the records with RewardType k + 1, and DataProb[k] holds their weights in the
    /// same order.
    /// </summary>
    private List<List<GameDataLottory>> DataList = new List<List<GameDataLottory>>();
    private List<int> TypeProb = new List<int>();
    private List<List<int>> DataProb = new List<List<int>>();

    /// <summary>
    /// Appends count empty buckets to both lists, so the group accepts RewardType values 1 through
    /// count.
    /// </summary>
    public void InitWithType(GameLottoryManager.LottoryType type, int count)
    {
        for(int i = 0; i < count; i ++)
        {
            List<GameDataLottory> list = new List<GameDataLottory>();
            DataList.Add(list);

            List<int> IntList = new List<int>();
            DataProb.Add(IntList);
        }
    }

    public void UpdateData(GameDataLottory data)
    {
        // RewardType is one-based; 0 or a value above the bucket count throws
        // ArgumentOutOfRangeException.
        DataList[data.RewardType - 1].Add(data);
        DataProb[data.RewardType - 1].Add(data.RewardProb);
    }

    public void UpdateTypeProb(int count)
    {
        for(int i = 0; i < count; i ++)
        {
            // Only the first record's RewardTypeProb sets the weight of the whole bucket, and an
            // empty bucket throws here.
            TypeProb.Add(DataList[i][0].RewardTypeProb);
        }
    }

    public GameDataLottory StartLottory(bool bShowLog = true)
    {
        //First start
        int index = GameUtility.GetRandomIndexFromList(TypeProb);
        if(bShowLog)
        {
            GameDebug.Log("First Step ------ The ratio is " + ListToString(TypeProb) +" The random selected index is " + index);
        }

        // The second draw uses DataProb[index], which UpdateData keeps parallel to
        // DataList[index].
        GameDataLottory ret = GameUtility.RandomFromList<GameDataLottory>(DataList[index], DataProb[index]);

        if(bShowLog)
        {
            GameDebug.Log("Second Step ------ The ratio is " + ListToString(DataProb[index]) + " The random selected reward is " + ret.RewardDesc);
        }

        return ret;
    }

    private string ListToString(List<int> list)
    {
        string ret = " ";
        for(int i = 0; i < list.Count; i ++)
        {
            ret += (list[i].ToString() + " ");
        }

        return ret;
    }
}

public class GameLottoryManager
{
    private static GameLottoryManager sSelf = null;
    private static string SchemaLottory = "Treasures";

    public Dictionary<int, GameDataManager.IDataWrapper> LottoryDic;
    private Dictionary<string, GameLottoryGroup> LottoryGroupDic = new Dictionary<string, GameLottoryGroup>();

    public enum LottoryType
    {
        Free,
        Paid,
    }

    /// <summary>
    /// The number of RewardType buckets in each group, used both at setup and in UpdateTypeProb.
    /// </summary>
    private const int TypeCount = 5;

    public static GameLottoryManager Instance
    {
        get
        {
            if(sSelf == null)
            {
                sSelf = new GameLottoryManager();
                sSelf.Init();
            }
            return sSelf;
        }
    }

    private void Init()
    {
        GameDataManager.Instance.AddDataMap<GDETreasuresData, GameDataLottory>(SchemaLottory);
        LottoryDic = GameDataManager.Instance.GetDataMap(SchemaLottory);

        GameLottoryGroup paidGroup = new GameLottoryGroup();
        paidGroup.InitWithType(LottoryType.Paid, TypeCount);

        GameLottoryGroup freeGroup = new GameLottoryGroup();
        freeGroup.InitWithType(LottoryType.Free, TypeCount);

        LottoryGroupDic.Add(LottoryType.Paid.ToString(), paidGroup);
        LottoryGroupDic.Add(LottoryType.Free.ToString(), freeGroup);

        foreach(KeyValuePair<int, GameDataManager.IDataWrapper> keyValue in LottoryDic)
        {
            GameDataLottory data = keyValue.Value as GameDataLottory;
            // The key is the string form of the record's LottoryType and must equal "Free" or
            // "Paid", the names the groups are stored under.
            GameLottoryGroup group = LottoryGroupDic[data.LottoryType.ToString()];
            group.UpdateData(data);
        }

        // Type weights are read only after every record is placed, because they come from each
        // bucket's first record.
        paidGroup.UpdateTypeProb(TypeCount);
        freeGroup.UpdateTypeProb(TypeCount);
    }

    public GameDataLottory StartLottory(LottoryType type, bool bShowLog = true)
    {
        if(bShowLog)
        {
            GameDebug.Log("The Lottory Type is " + type.ToString());
        }
        if(LottoryGroupDic.ContainsKey(type.ToString()))
        {
            return LottoryGroupDic[type.ToString()].StartLottory(bShowLog);
        }
        // Null is returned only for a type with no group.
        return null;
    }

	public static System.DateTime NextClawMachineSeconds()
	{
		long lastClaw = UserStatusManager.Instance.GetClawMachineTicks();
		// Adding the stored ticks to DateTime's zero value rebuilds the last-use moment, and the
		// configured duration is then added as minutes, so a last use at 10:00 with 30 gives
		// 10:30.
		System.DateTime nextClaw = new System.DateTime();
		nextClaw = nextClaw.AddTicks(lastClaw);
		nextClaw = nextClaw.AddMinutes(GameValueManager.Instance.GetValue((int)GameValueType.ClawMachineFreeDuration).Value);
		
		return nextClaw;
	}
	
	public static int ClawMachineLeft()
	{
		// The configured free count minus the count already used; a result of zero or less means
		// none are left.
		return GameValueManager.Instance.GetValue((int)GameValueType.ClawMachiineFreeTime).Value - UserStatusManager.Instance.GetFreeClawCount();
	}
	
	public static bool HaveFreeClawChance()
	{
		
		if(ClawMachineLeft() <= 0)
		{
			return false;
		}
		
		// A next-free time later than now means the cooldown is still running.
		if(NextClawMachineSeconds().CompareTo(UnbiasedTime.Instance.Now()) > 0)
		{
			return false;
		}
		
		if(!PelviRio.Singleton<AdsUtility>.Instance.HaveRewarded())
		{
			return false;
		}
		
		return true;
	}
}
