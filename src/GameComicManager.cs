/*
 * Lazily builds one instance that registers the Comic schema with GameDataManager and serves
 * comics by id, or by level and location.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameComicManager
{
    private static string SchemaComic = "Comic";

    private static GameComicManager sSelf = null;
    public static GameComicManager Instance
    {
        get
        {
            if (sSelf == null)
            {
                sSelf = new GameComicManager();
                sSelf.Init();
            }
            return sSelf;
        }
    }

    public Dictionary<int, GameDataManager.IDataWrapper> ComicDic;

    private void Init()
    {        
        // 解析所有数据，并生成对应的类的实例
        GameDataManager.Instance.AddDataMap<GameDataEditor.GDEComicData, GameDataComic>(SchemaComic);
        this.ComicDic = GameDataManager.Instance.GetDataMap(SchemaComic);
    }

    public GameDataComic GetComicById(int id)
    {
        // An unknown id returns null instead of throwing.
        if(this.ComicDic.ContainsKey(id))
        {
            return this.ComicDic[id] as GameDataComic;
        }
        return null;
    }

    /// <summary>
    /// Scans every comic and returns the first that matches both fields, in dictionary enumeration
    /// order; it returns null if none match.
    /// </summary>
    public GameDataComic GetComicByLevelAndLocation(int level, string location)
    {
        foreach(var item in ComicDic)
        {
            GameDataComic comic = item.Value as GameDataComic;
            if(comic.Level == level && comic.Location == location)
            {
                return comic;
            }
        }

        return null;
    }
}
