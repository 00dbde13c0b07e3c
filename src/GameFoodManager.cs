/*
 * Lazily builds one instance that registers the FoodRecipe schema and uses UserItemManager to
 * check and remove a recipe's source items and to add cooked food.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameFoodManager
{
    private static string SchemaRecipe = "FoodRecipe";

    private static GameFoodManager sSelf = null;
    public static GameFoodManager Instance
    {
        get
        {
            if (sSelf == null)
            {
                sSelf = new GameFoodManager();
                sSelf.Init();
            }
            return sSelf;
        }
    }

    public Dictionary<int, GameDataManager.IDataWrapper> RecipeDic;

    private void Init()
    {
        // 解析所有数据，并生成对应的类的实例
        GameDataManager.Instance.AddDataMap<GameDataEditor.GDEFoodRecipeData, GameDataFoodRecipe>(SchemaRecipe);
        this.RecipeDic = GameDataManager.Instance.GetDataMap(SchemaRecipe);
    }


    public GameDataFoodRecipe GetRecipe(int id)
    {
        return this.RecipeDic[id] as GameDataFoodRecipe;
    }

    public GameDataItem GetFood(int id)
    {
        return GameItemManager.Instance.GetItem(id);
    }

    public bool CanCook(GameDataFoodRecipe recipe)
    {
        // Cooking needs at least Source.Count of the item with Source.Id.
        return UserItemManager.Instance.HasEnoughItem(recipe.Source.Id, recipe.Source.Count);
    }

    public void StartCooking(GameDataFoodRecipe recipe)
    {
        // A failed removal shows a popup and takes no items.
        if(!UserItemManager.Instance.TryRemoveItem(recipe.Source.Id, recipe.Source.Count))
        {
            UIPopupPanel.Show("Havn't enough MagicValue!");
        }
    }

    /// <summary>
    /// Adds each entry's value as a count to the item with that key id.
    /// </summary>
    public void OnReceiveFood(Dictionary<int, int> foods)
    {
        foreach(var p in foods)
        {
            UserItemManager.Instance.AddItem(p.Key, p.Value);
        }
    }

    public bool TryCooking(GameDataFoodRecipe recipe)
    {
        // Returns true once the item check passes; the removal in StartCooking reports its own
        // result only through the popup.
        if (CanCook(recipe))
        {
            StartCooking(recipe);
            return true;
        }
        else
        {
            return false;
        }
    }
}
