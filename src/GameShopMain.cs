using PelviRio;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shop screen: switches between gift, item and pay tabs and opens the quantity picker for an item.
/// </summary>
public class GameShopMain : MonoBehaviour
{
    enum ShopViewType
    {
        Gift,
        Item,
        Pay,
    };

    private static GameShopMain sSelf = null;
    public static GameShopMain Instance
    {
        get
        {
            if (sSelf == null)
            {
                sSelf = FindObjectOfType<GameShopMain>();
            }
            return sSelf;
        }
    }

    public Transform giftsGrid;
    public Transform itemsGrid;
    public Transform payGrid;

    public GameObject giftPrefab;
    public GameObject itemPrefab;
    public GameObject payPrefab;

    public GameObject giftsView;
    public GameObject itemsView;
    public GameObject payView;

    public GameObject collectView;

    private ShopViewType viewType = ShopViewType.Gift;
    private int activeCollectId = -1;

    private void Start()
    {
        Init();
        // Opens on the gift tab, the initial viewType.
        ShowShopView(viewType);
    }

    public void Init()
    {
    }
    
    private void Update ()
    {
	}

    #region UI Events
    public void OnShowGiftView()
    {
        ShowShopView(ShopViewType.Gift);
    }

    public void OnShowItemView()
    {
        ShowShopView(ShopViewType.Item);
    }

    public void OnShowPayView()
    {
        ShowShopView(ShopViewType.Pay);
    }

    private void ShowShopView(ShopViewType type)
    {
        viewType = type;
        giftsView.SetActive(viewType == ShopViewType.Gift);
        itemsView.SetActive(viewType == ShopViewType.Item);
        payView.SetActive(viewType == ShopViewType.Pay);
    }

    public void ShowBuyItemsView(UIShopItem ui)
    {
        // Items on the pay tab do not open the quantity picker.
        if (viewType == ShopViewType.Pay)
        {
            return;
        }

        var sd = ui.shopData;
        activeCollectId = sd.Id;

        var cv = collectView.GetComponent<UICollectView>();
        // A Discount of zero or more replaces the normal cost; a negative Discount keeps
        // CostCount.
        int disCount = sd.CostCount;
        if (sd.Discount >= 0)
        {
            disCount = sd.Discount;
        }
        // The player can pick from one up to the item's remaining limit, starting at one.
        cv.Show(sd.CostId, disCount, ui.GetLeftLimite(), 1, 1, GameFormulaManager.FormulaName.None);
        cv.SetConfirm(OnCollectItemCount);
    }

    public void OnCollectItemCount(int count)
    {

    }

    /// <summary>
    /// Pushes saved data upload right away after a purchase.
    /// </summary>
    public void PurchaseFinished()
    {
        GameUpdateMain.Instance.UploadDatasImmediately();
    }

    #endregion

    public void GotoMainMenu()
    {
        UILoadLevelManager.LoadMainMenu(true, null);
    }
}
