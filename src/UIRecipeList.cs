/*
 * Builds one UIRecipeItem per entry of GameFoodManager's RecipeDic under the grid when the object
 * first wakes. It then filters those items by recipe id into a recipe tab or a gem tab. Show opens
 * the panel on the recipe tab. Update rewrites the count text of item 2 every frame, so the label
 * follows changes without any event.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;

public class UIRecipeList : MonoBehaviourEx
{
    public enum RecipeItemType
    {
        None = -1,
        Recipe = 0,
        Gem,
    }
    [SerializeField]
    private GridLayoutGroup Grid;
    [SerializeField]
    private UIRecipeItem UIItem;

    public UIKitchen Kitchen;

    public Transform magicText;
    public Transform loveText;

    public UIButtonImagesSwap menuBtn;
    public UIButtonImagesSwap materialBtn;

    void Awake()
    {

        // Runs once per component; the shown code never removes items, so the grid keeps one child
        // per dictionary entry and ShowItemType only toggles their visibility.
        foreach(KeyValuePair<int, GameDataManager.IDataWrapper> kvp in GameFoodManager.Instance.RecipeDic)
        {
            UIRecipeItem obj = UIRecipeItem.Instantiate(UIItem);
            obj.Set(kvp.Value as GameDataFoodRecipe);

            // Passing false keeps the prefab's local values, so the GridLayoutGroup positions the
            // item instead of its world placement being preserved.
            obj.transform.SetParent(Grid.transform, false);
        }
    }

    void Update()
    {
        UIUtility.SetText(loveText, UserItemManager.Instance.GetCount(2).ToString());

    }
    
    /// <summary>
    /// Always lands on the recipe tab, whatever tab was shown before it closed.
    /// </summary>
    public void Show(UserKitchen kitchen = null)
    {
        gameObject.SetActive(true);
        ShowRecipeList();
    }

    public void ShowItemType(RecipeItemType type)
    {
        for (int i = 0; i < Grid.transform.childCount; i++)
        {
            UIRecipeItem item = Grid.transform.GetChild(i).GetComponent<UIRecipeItem>();
            bool b = false;
            // Ids below 400 are recipes and ids above 600 are gems. Ids 400 to 600, and the None
            // type, stay hidden in both tabs. For example, Id 650 shows only under Gem.
            switch (type)
            {
                case RecipeItemType.Recipe:
                    b = item.Recipe.Id < 400;
                    break;
                case RecipeItemType.Gem:
                    b = item.Recipe.Id > 600;
                    break;
               
            }
            item.gameObject.SetActive(b);
           
        }
    }

    public void ShowRecipeList()
    {
        ShowItemType(RecipeItemType.Recipe);
        // Switching tabs resets the other tab's button to its normal sprite.
        materialBtn.ShowNormalSprite();
    }

    public void ShowGemList()
    {
        ShowItemType(RecipeItemType.Gem);
        menuBtn.ShowNormalSprite();
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    public void AddMagic()
    {
        // Both add buttons grant a fixed 30 per press.
        UserItemManager.Instance.TryToAddMagic(30);
    }
    public void AddLove()
    {
        UserItemManager.Instance.AddItem((int)eItemID.Love, 30);
    }
}
