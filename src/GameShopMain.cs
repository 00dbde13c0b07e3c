/*
 * Shop scene controller. Init builds every shop row into its tab's grid, and the tab buttons keep
 * one of three views visible. Buying runs through a count picker whose confirm callback charges
 * the cost item, grants the row's items and records the purchase. The row being bought is held by
 * id between opening the picker and its confirm.
 */
using PelviRio;
using UnityEngine;
using UnityEngine.UI;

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
    /// <summary>
    /// Id of the row whose picker is open; -1 until a row is chosen.
    /// </summary>
    private int activeCollectId = -1;

    /// <summary>
    /// How many of each shop row the player has bought, against the rows' limits.
    /// </summary>
    public UserShop UserShops { get; private set; }

    private void Start()
    {
        Init();
        ShowShopView(viewType);
    }

    /// <summary>
    /// Each shop row goes to the grid of the tab its type names, built from that tab's cell.
    /// </summary>
    public void Init()
    {
        UserShops = new UserShop(UserStatusManager.Instance.GetCurrentUser());
        Transform[] grids = { giftsGrid, itemsGrid, payGrid };
        GameObject[] prefabs = { giftPrefab, itemPrefab, payPrefab };
        foreach (var pair in GameShopManager.Instance.ItemDic)
        {
            var shop = pair.Value as GameDataShop;
            // Type indexes both arrays, with 0 for gifts, 1 for items and 2 for pay, so any other
            // type is out of range.
            Instantiate(prefabs[shop.Type], grids[shop.Type], false).GetComponent<UIShopItem>().SetShopItem(shop);
        }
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
        // Rows in the pay tab never open the picker.
        if (viewType == ShopViewType.Pay)
        {
            return;
        }

        var sd = ui.shopData;
        activeCollectId = sd.Id;

        var cv = collectView.GetComponent<UICollectView>();
        int disCount = sd.CostCount;
        // A Discount of zero or more replaces the cost; with CostCount 100, a Discount of 80 shows
        // 80, and a Discount of -1 keeps 100.
        if (sd.Discount >= 0)
        {
            disCount = sd.Discount;
        }
        cv.Show(sd.CostId, disCount, ui.GetLeftLimite(), 1, 1, GameFormulaManager.FormulaName.None);
        cv.SetConfirm(OnCollectItemCount);
    }

    /// <summary>
    /// Pays the picked count at the price the picker showed, gives the row's items that many times
    /// and counts the purchase against the row's limit.
    /// </summary>
    public void OnCollectItemCount(int count)
    {
        var sd = GameShopManager.Instance.GetShopItem(activeCollectId);
        // Same price rule as the picker; with price 80 and count 3, 240 of the cost item are
        // taken, and nothing is granted or recorded when that fails.
        int price = sd.Discount >= 0 ? sd.Discount : sd.CostCount;
        if (!UserItemManager.Instance.TryRemoveItem(sd.CostId, price * count))
        {
            UIPopupPanel.Show("You need more sources.");
            return;
        }
        for (int i = 0; i < sd.Item_Id.Count; i++)
        {
            // Each item's count is multiplied by the bought count.
            UserItemManager.Instance.AddItem(sd.Item_Id[i], sd.Item_count[i] * count);
        }
        UserShops.AddShopItem(sd.Id, count);
        UserShops.Save();
        // Cells are matched by reference to the same row object, so only the bought row's cells
        // redraw.
        foreach (var cell in GetComponentsInChildren<UIShopItem>())
        {
            if (cell.shopData == sd)
            {
                cell.SetShopItem(sd);
            }
        }
        PurchaseFinished();
    }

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
