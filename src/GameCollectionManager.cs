/*
 * Lazily builds one instance that registers the PuzzleCollection schema and keeps its
 * id-to-wrapper map. GetCollection throws KeyNotFoundException for an unknown id.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameCollectionManager
{
    private static string SchemaCollection = "PuzzleCollection";

    private static GameCollectionManager sSelf = null;
    public static GameCollectionManager Instance
    {
        get
        {
            if (sSelf == null)
            {
                sSelf = new GameCollectionManager();
                sSelf.Init();
            }
            return sSelf;
        }
    }

    public Dictionary<int, GameDataManager.IDataWrapper> Collections;

    protected void Init()
    {
        GameDataManager.Instance.AddDataMap<GameDataEditor.GDEPuzzleCollectionData, GameDataPuzzleCollection>(SchemaCollection);
        this.Collections = GameDataManager.Instance.GetDataMap(SchemaCollection);
    }

    public GameDataPuzzleCollection GetCollection(int id)
    {
        return this.Collections[id] as GameDataPuzzleCollection;
    }
}
