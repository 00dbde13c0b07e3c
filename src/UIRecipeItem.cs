/*
 * Recipe entry in the kitchen list. Set stores a recipe and shows its target item, and the item's
 * button passes the recipe to the active kitchen. Its help button shows the description of the
 * item whose id matches the recipe's id.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using PelviRio;

public class UIRecipeItem : MonoBehaviourEx
{
    [SerializeField]
    private UIItem TargetItem;

    public Transform lockCondition;

    public Transform unlockCondition;

    [SerializeField]
    private GameObject LockedView;

    [SerializeField]
    private GameObject UnlockedView;

    public Image CostItem;

    public GameDataFoodRecipe Recipe;

    private void Awake()
    {
        // Set must run before either button is used, since both handlers read Recipe.
        TargetItem.SetSelfButton(OnButton);
        TargetItem.SetHelpBtn(OnHelpButton);
    }

    private void Start()
    {
    }

    private void Update()
    {
    }

    protected void OnButton()
    {
        GameKitchenMain.Instance.ActiveKitchen.OnRecipeSelected(Recipe);
    }

    public void Set(GameDataFoodRecipe recipe)
    {
        Recipe = recipe;
        TargetItem.SetItem(recipe.Target.Id, false);
    }

    public void OnHelpButton( Transform t ) 
    {
        GameDataItem itemRecipe = GameItemManager.Instance.GetItem(Recipe.Id);
        GameKitchenMain.Instance.ShowRecipeHelp(this.transform, itemRecipe.Desc);
    }
}
