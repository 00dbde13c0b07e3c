/*
 * Lazily builds one instance that registers the Group schema and finds a group's value by name. It
 * returns -1 when no group has that name.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameGroupManager
{
    private static string SchemaValue = "Group";

    private static GameGroupManager sSelf = null;
    public static GameGroupManager Instance
    {
        get
        {
            if (sSelf == null)
            {
                sSelf = new GameGroupManager();
                sSelf.Init();
            }
            return sSelf;
        }
    }

    public Dictionary<int, GameDataManager.IDataWrapper> ValueDic;
    protected void Init()
    {
        GameDataManager.Instance.AddDataMap<GameDataEditor.GDEGroupData, GameDataGroup>(SchemaValue);
        // AddDataMap has just registered the schema, so this lookup always succeeds.
        GameDataManager.Instance.TryGetDataMap(SchemaValue, out ValueDic);
    }

    public int TryGetGroupValue(string groupName)
    {
        foreach(var p in ValueDic)
        {
            GameDataGroup gvw = (GameDataGroup)p.Value;
            if (gvw.Name == groupName)
            { 
                return gvw.Value; 
            }
        }
        return -1;
    }
}
