/*
 * Lazily creates one instance on first access, which registers the Challenge and ChallengeQuest
 * schemas with GameDataManager and keeps both id-to-wrapper maps. The getters index these maps
 * directly, so an unknown id throws KeyNotFoundException, and a wrapper of another type yields
 * null through the as cast.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameChallengeManager
{
    private static string SchemaChallenge = "Challenge";
    private static string SchemaChallengeQuest = "ChallengeQuest";

    private static GameChallengeManager sSelf = null;
    public static GameChallengeManager Instance
    {
        get
        {
            if (sSelf == null)
            {
                sSelf = new GameChallengeManager();
                sSelf.Init();
            }
            return sSelf;
        }
    }

    /// <summary>
    /// These are the same dictionary objects that GameDataManager stores, not copies.
    /// </summary>
    public Dictionary<int, GameDataManager.IDataWrapper> ChallengeDic;
    public Dictionary<int, GameDataManager.IDataWrapper> ChallengeQuestDic;

    private void Init()
    {
        GameDataManager.Instance.AddDataMap<GameDataEditor.GDEChallengeData, GameDataChallenge>(SchemaChallenge);
        this.ChallengeDic = GameDataManager.Instance.GetDataMap(SchemaChallenge);

        GameDataManager.Instance.AddDataMap<GameDataEditor.GDEChallengeQuestData, GameDataChallengeQuest>(SchemaChallengeQuest);
        this.ChallengeQuestDic= GameDataManager.Instance.GetDataMap(SchemaChallengeQuest);
    }


    public GameDataChallenge GetChallenge(int id)
    {
        return this.ChallengeDic[id] as GameDataChallenge;
    }

    public GameDataChallengeQuest GetChallengeQuest(int id)
    {
        return this.ChallengeQuestDic[id] as GameDataChallengeQuest;
    }
}
