/*
 * Loads the Item table into a lazily created single instance and answers lookups by item id: the
 * record, its icon sprite, and whether its type is Food. Init registers the table with
 * GameDataManager before reading it back, then preloads the icons of ids 0, 1 and 4. GetItemSprite
 * returns those three cached sprites and calls Resources.Load again on every call for any other
 * id.
 */
using UnityEngine;
using System.Collections.Generic;
using GameDataEditor;
using JsonFx.Json;

public class GameItemManager
{
    private static GameItemManager sSelf = null;
    private static string SchemaItem = "Item";

    private Sprite GoldSprite;
    private Sprite DiamondSprite;
    private Sprite StaminaSprite;
    public Dictionary<int, GameDataManager.IDataWrapper> ItemDic;
    public const int PetPieceMinId = 1000;

    public enum ItemType
    {
        None = 0,
        Coin = 1,
        RawFood = 2,
        Recipe = 3,
        Food = 4,
        GameTool = 5,
        MagicTool = 6,

        /// <summary>
        /// Count follows the last real type, so it equals the number of entries including None,
        /// here 7.
        /// </summary>
        Count
    }

    public static GameItemManager Instance
    {
        get
        {
            if(sSelf == null)
            {
                sSelf = new GameItemManager();
                sSelf.Init();
            }
            return sSelf;
        }
    }

    protected void Init()
    {
        GameDataManager.Instance.AddDataMap<GDEItemData, GameDataItem>(SchemaItem);
        ItemDic = GameDataManager.Instance.GetDataMap(SchemaItem);

        // Ids 0, 1 and 4 must exist in the table, because their Icon is read straight from the
        // GetItem result.
        GoldSprite = Resources.Load<Sprite>(GetItem(0).Icon);
        DiamondSprite = Resources.Load<Sprite>(GetItem(1).Icon);
        StaminaSprite = Resources.Load<Sprite>(GetItem(4).Icon);
    }

    public Sprite GetItemSprite(int id)
    {
        if(id == 0)
            return GoldSprite;
        else if(id == 1)
            return DiamondSprite;
        else if(id == 4)
            return StaminaSprite;

        return Resources.Load<Sprite>(GetItem(id).Icon);
    }

    /// <summary>
    /// A missing id logs an error and returns null instead of throwing.
    /// </summary>
    public GameDataItem GetItem(int id)
    {
        if(ItemDic.ContainsKey(id))
            return ItemDic[id] as GameDataItem;

        Debug.LogError("error GetItem: " + id);
        return null;
    }

    public bool IsFood(int id)
    {
        var item = GetItem(id);

        var type = item.Type;
        return type == (int)ItemType.Food;
    }

    public bool CanUse(int id)
    {
        return true;
    }

    /// <summary>
    /// The item's own id serves as the result for Food items, and -1 marks every other item.
    /// </summary>
    public int TryToGetFoodRecipe(int id)
    {
        if(IsFood(id))
            return id;
        return -1;
    }
}
