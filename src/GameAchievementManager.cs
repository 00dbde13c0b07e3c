/*
 * Lazily creates one shared manager. On first use it registers the "Achievement" schema with
 * GameDataManager, mapping GDEAchievementData rows to GameDataAchievement wrappers, and keeps the
 * resulting id-keyed map.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameAchievementManager
{
    public enum AchievementType
    {
        Normal = 0,
    }

    private static string SchemaAchievement = "Achievement";            //插入在表中的字段名

    public Dictionary<int, GameDataManager.IDataWrapper> AchievementDic;
    private static GameAchievementManager sSelf;

    public GameAchievementManager() { }

    public static GameAchievementManager Instance
    {
        get
        {
            if (sSelf == null)
            {
                sSelf = new GameAchievementManager();
                // Init runs only on the first read of Instance. An object made with the public
                // constructor keeps AchievementDic null.
                sSelf.Init();
            }
            return sSelf;
        }
    }

    private void Init()
    {
        // Registration must come before GetDataMap, which reads the map by the same schema name.
        GameDataManager.Instance.AddDataMap<GameDataEditor.GDEAchievementData, GameDataAchievement>(GameAchievementManager.SchemaAchievement);
        AchievementDic = GameDataManager.Instance.GetDataMap(GameAchievementManager.SchemaAchievement);
    }
}
