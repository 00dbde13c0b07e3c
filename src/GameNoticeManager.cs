/*
 * Loads the Notice table into NoticeDic through GameDataManager the first time the single instance
 * is requested; callers read NoticeDic directly, as the class adds no lookups.
 */
using GameDataEditor;
using System.Collections.Generic;
using UnityEngine;

public class GameNoticeManager
{
    private static GameNoticeManager sSelf = null;
    private static string SchemaNotice = "Notice";

    public Dictionary<int, GameDataManager.IDataWrapper> NoticeDic;

    public static GameNoticeManager Instance
    {
        get
        {
            if(sSelf == null)
            {
                sSelf = new GameNoticeManager();
                sSelf.Init();
            }
            return sSelf;
        }
    }

    private void Init()
    {
        GameDataManager.Instance.AddDataMap<GDENoticeData, GameDataNotice>(SchemaNotice);
        NoticeDic = GameDataManager.Instance.GetDataMap(SchemaNotice);
    }
}
