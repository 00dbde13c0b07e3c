/*
 * Lazily created singleton that registers the team-reward table with GameDataManager on first
 * access, keeps its map and caches the row count.
 */
using System.Collections.Generic;
using PelviRio;
using GameDataEditor;

public class GameTeamManager
{
    private static GameTeamManager sSelf;
    private static string SchemaTeam = "TeamReward";
    public Dictionary<int, GameDataManager.IDataWrapper> RewardDic;

	private int count = 0;

    public static GameTeamManager Instance
    {
        get
        {
            if (sSelf == null)
            {
                sSelf = new GameTeamManager();
                sSelf.Init();

            }
            return sSelf;
        }
    }

    private void Init()
    {
        GameDataManager.Instance.AddDataMap<GDETeamRewardData, GameDataTeam>(SchemaTeam);
        RewardDic = GameDataManager.Instance.GetDataMap(SchemaTeam);

		// Counted once here, so any later change to the public RewardDic does not show in
		// GetTotalRewardCount.
		count = RewardDic.Count;
    }

	public int GetTotalRewardCount()
	{
		return count;
	}
}
