/*
 * Lazily builds one instance that registers the Diamond schema and finds a diamond product by its
 * purchase id.
 */
using System.Collections.Generic;
using UnityEngine;
using GameDataEditor;

public class GameDiamondManager
{
    private static string SchemaDiamond = "Diamond";

    public static int DiamondProductCount = 6;

    private static GameDiamondManager sSelf = null;
    public static GameDiamondManager Instance
    {
        get
        {
            if (sSelf == null)
            {
                sSelf = new GameDiamondManager();
                sSelf.Init();
            }
            return sSelf;
        }
    }

    public Dictionary<int, GameDataManager.IDataWrapper> DiamondProductDic;

    private void Init()
    {
        GameDataManager.Instance.AddDataMap<GameDataEditor.GDEDiamondData, GameDataDiamond>(SchemaDiamond);
        this.DiamondProductDic = GameDataManager.Instance.GetDataMap(SchemaDiamond);
    }

    public GameDataDiamond GetDiamondDataByItemId(string ItemId)
    {
        GameDataDiamond DiamondData = null;
        // Looks up keys 0 through Count-1 in order, so it expects product ids numbered from zero
        // without gaps. A missing key throws KeyNotFoundException.
        for (int i = 0; i < DiamondProductDic.Count; i++)
        {
            DiamondData = DiamondProductDic[i] as GameDataDiamond;
            if (DiamondData.diamondInformation.PurchaseId == ItemId)
            {
                return DiamondData;
            }
        }

        // No product whose PurchaseId matches ItemId.
        return null;
    }
}
