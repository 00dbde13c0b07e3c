/*
 * Loads the Shop table into a lazily created single instance and looks up shop entries by id. Init
 * registers the table with GameDataManager before reading it, and GetShopItem logs an error and
 * returns null for an unknown id instead of throwing.
 */
using UnityEngine;
using System.Collections.Generic;
using GameDataEditor;
using JsonFx.Json;

public class GameShopManager
{
    private static GameShopManager sSelf = null;
    private static string SchemaItem = "Shop";

    public Dictionary<int, GameDataManager.IDataWrapper> ItemDic;

    protected void Init()
    {
        GameDataManager.Instance.AddDataMap<GDEShopData, GameDataShop>(SchemaItem);
        ItemDic = GameDataManager.Instance.GetDataMap(SchemaItem);
    }

    public GameDataShop GetShopItem(int id)
    {
        if(ItemDic.ContainsKey(id))
            return ItemDic[id] as GameDataShop;

        Debug.LogError("error GetShopItem: " + id);
        return null;
    }

    public static GameShopManager Instance
    {
        get
        {
            if(sSelf == null)
            {
                sSelf = new GameShopManager();
                sSelf.Init();
            }
            return sSelf;
        }
    }
}
