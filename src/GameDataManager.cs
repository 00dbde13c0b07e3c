/*
 * Keeps every registered schema as a map from id to data wrapper, so each typed manager can
 * register and share it. The first access to Instance loads the game data, unless the active scene
 * is "GameLoading". AddDataMap must run for a schema before GetDataMap is called for it.
 */
using System.Collections.Generic;
using GameDataEditor;
using UnityEngine.SceneManagement;

public partial class GameDataManager
{
    #region Methods
    private static GameDataManager sSelf = null;
    public static GameDataManager Instance
    {
        get
        {
            if (sSelf == null)
            {
                sSelf = new GameDataManager();
                sSelf.Init();
            }
            return sSelf;
        }
    }

    /// <summary>
    /// Maps a schema name to a map from record Id to wrapper.
    /// </summary>
    protected Dictionary<string, Dictionary<int, IDataWrapper>> GameDataMap = new Dictionary<string, Dictionary<int, IDataWrapper>>();

    protected void Init()
    {
        // In the "GameLoading" scene the data is not loaded here, because Init runs only once.
        if (SceneManager.GetActiveScene().name != "GameLoading")
        {
            GDEDataManagerEx.InitData("assets/abbundlesource/gde_data");
        }
    }

    /// <summary>
    /// Appends a new wrapper for each record of the schema to the caller's list, without
    /// registering anything in GameDataMap.
    /// </summary>
    public void GetData<TData, TWrapper>(string schemaName, List<TWrapper> list) where TData : IGDEData, new() where TWrapper : GDEDataWrapper<TData>, new()
    {
        List<string> keys = new List<string>();
        GDEDataManager.GetAllDataKeysBySchema(schemaName, out keys);
        keys.ForEach(key =>
        {
            TData data;
            GDEDataManager.DataDictionary.TryGetCustom(key, out data);
            var wrapper = new TWrapper();
            wrapper.SetData(data);
            list.Add(wrapper);
        });
    }

    public void AddDataMap<TData, TWrapper>(string schemaName) where TData : IGDEData, new()
                                               where TWrapper : GDEDataWrapper<TData>, new()
    {
        // Registering a schema a second time is ignored, so several managers may call this for the
        // same schema.
        if(this.GameDataMap.ContainsKey(schemaName))
        {
            return;
        }

        List<TWrapper> list = new List<TWrapper>();
        List<string> keys = new List<string>();
        GDEDataManager.GetAllDataKeysBySchema(schemaName, out keys);
		keys.ForEach(key =>
        {
            TData data;
            GDEDataManager.DataDictionary.TryGetCustom(key, out data);
            var wrapper = new TWrapper();
            wrapper.SetData(data);
            list.Add(wrapper);
        });

        Dictionary<int, IDataWrapper> map = new Dictionary<int, IDataWrapper>();
        foreach(TWrapper wrapper in list)
        { 
            // Dictionary.Add throws ArgumentException if two records share an Id.
            map.Add(wrapper.Id, wrapper);
        }

        this.GameDataMap.Add(schemaName, map);
    }

    public Dictionary<int, IDataWrapper> GetDataMap(string name)
    {
        // Throws KeyNotFoundException if the schema was never registered; TryGetDataMap below
        // avoids that.
        return this.GameDataMap[name];
    }

    public bool TryGetDataMap(string name, out Dictionary<int, IDataWrapper> value)
    {
        if(this.GameDataMap.ContainsKey(name))
        {
            value = this.GameDataMap[name];
            return true;
        }
        value = null;
        return false;
    }
    #endregion
}
