/*
 * Loads the MapReward table on first use and finds which reward entry holds a given piece.
 * FindPieceLevel scans the entries in dictionary order and returns the key of the first one whose
 * mapReward.Content starts with the piece id, or -1 if none does.
 */
using System.Collections.Generic;
using GameDataEditor;
using UnityEngine;

public class GameMapRewardManager
{
    private static GameMapRewardManager sSelf = null;
    private static string SchemaReward = "MapReward";
    public Dictionary<int, GameDataManager.IDataWrapper> MapRewardDic;

    public static GameMapRewardManager Instance
    {
        get
        {
            if(sSelf == null)
            {
                sSelf = new GameMapRewardManager();
                sSelf.Init();
            }
            return sSelf;
        }
    }

    private void Init()
    {
        GameDataManager.Instance.AddDataMap<GDEMapRewardData, GameDataMapReward>(SchemaReward);
        MapRewardDic = GameDataManager.Instance.GetDataMap(SchemaReward);
    }

    public int FindPieceLevel(int pieceId)
    {
        foreach(var p in MapRewardDic)
        {
            if((p.Value as GameDataMapReward).mapReward.Content[0] == pieceId)
            {
                return p.Key;
            }
        }

        return -1;
    }
}
