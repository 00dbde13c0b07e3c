/*
 * Loads the Bonus table into BonusDic through GameDataManager the first time the single instance
 * is requested; the class has no lookups of its own, so callers read BonusDic directly.
 */
using UnityEngine;
using System.Collections.Generic;
using GameDataEditor;
using JsonFx.Json;
using PelviRio;

public class GameLoginBonusManager
{
    private static GameLoginBonusManager sSelf = null;
    private static string SchemaLoginBonus = "Bonus";

    public Dictionary<int, GameDataManager.IDataWrapper> BonusDic;

    public static GameLoginBonusManager Instance
    {
        get
        {
            if(sSelf == null)
            {
                sSelf = new GameLoginBonusManager();
                sSelf.Init();
            }
            return sSelf;
        }
    }

    private void Init()
    {
        GameDataManager.Instance.AddDataMap<GDEBonusData, GameDataLoginBonus>(SchemaLoginBonus);
        BonusDic = GameDataManager.Instance.GetDataMap(SchemaLoginBonus);
    }
}
