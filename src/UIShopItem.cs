/*
 * One shop row. SetShopItem copies a GameDataShop row into its images and texts and works out how
 * many more can be bought, and OnShowDetail passes the row to GameShopMain's buy view.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIShopItem : MonoBehaviourEx
{
    public Image icon;
    public Image bgImg;
    public Image tipLeftImg;
    public Image tipRightImg;
    public Image costImg;

    public Transform itemGrid;
    public Transform nameText;
    public Transform costText;
    public Transform itemCountText;
    public Transform discountText;
    public GameObject discountGroup;

    private int id;
    /// <summary>
    /// The row's limit less what the player has bought of it.
    /// </summary>
    private int leftLimite = 0;

    public GameDataShop shopData;

    public int GetLeftLimite()
    {
        return leftLimite;
    }

    public void SetShopItem(GameDataShop shop)
    {
        shopData = shop;
        // e.g. a limit of 5 with 2 already bought leaves 3; nothing here clamps the result at
        // zero.
        leftLimite = shop.Limite - GameShopMain.Instance.UserShops.GetUserShopItemNumber(shop.Id);
        icon.sprite = GameAssetManager.LoadSprite(shop.Icon);
        bgImg.sprite = GameAssetManager.LoadSprite(shop.BgPic);
        // Tip sprites are replaced only when a name is given, so an empty entry leaves the
        // previous sprite in place.
        if (!string.IsNullOrEmpty(shop.LeftTipPic))
        {
            tipLeftImg.sprite = GameAssetManager.LoadSprite(shop.LeftTipPic);
        }
        if (!string.IsNullOrEmpty(shop.RightTipPic))
        {
            tipRightImg.sprite = GameAssetManager.LoadSprite(shop.RightTipPic);
        }

        UIUtility.SetText(nameText, shop.Name);
        UIUtility.SetText(costText, shop.CostCount);
        // Only the first Item_count entry is shown.
        UIUtility.SetText(itemCountText, shop.Item_count[0]);

        // A discount of zero or more shows the discount group, and a negative value hides it.
        if (shop.Discount >= 0)
        {
            discountGroup.SetActive(true);
            UIUtility.SetText(discountText, shop.Discount);
        }
        else
        {
            discountGroup.SetActive(false);
        }
    }

    public void OnShowDetail()
    {
        GameShopMain.Instance.ShowBuyItemsView(this);
    }
}
