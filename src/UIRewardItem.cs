/*
 * Fills one reward slot: UpdateInformation writes the count text and picks which icons show from
 * the item id and its looked-up type, and in preview mode it stores a lottery reward that ShowDesc
 * later opens in a popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIRewardItem : MonoBehaviour
{
    public Image CharImage;
    public Image ItemImage;
    public Image DiamondImage;
    public Image PackageImage;
    public Text RewardNumber;

    public Button DescButton; // Enabled only in preview

    private bool bInPreview;
    private GameDataLottory lottoryReward;

	void Start ()
    {
	    
	}
	
	void Update ()
    {
	    
	}

    public void UpdateInformation(int itemId, int count, int index = -1, GameDataLottory reward = null)
    {
        // A non-negative index means preview mode, so with the default -1 the description button
        // stays disabled.
        bInPreview = (index >= 0);
        lottoryReward = reward;
        DescButton.enabled = bInPreview;
        if (RewardNumber != null)
        {
            RewardNumber.text = count.ToString();
        }

        // The diamond icon depends only on id 1, not on the looked-up type, so it can show beside
        // the item or character icon.
        bool showDiamond = itemId == 1;
        bool isItem = false;
        bool isChar = false;

        // Negative ids skip the lookup, and only -1 shows the package icon.
        if (itemId >= 0)
        {
            GameDataItem gdt = GameItemManager.Instance.GetItem(itemId);

            isItem = gdt.Type == (int)ItemType.ItemType_Item;
            isChar = gdt.Type == (int)ItemType.ItemType_Char;
        }

        CharImage.gameObject.SetActive(isChar);
        ItemImage.gameObject.SetActive(isItem);
        DiamondImage.gameObject.SetActive(showDiamond);
        PackageImage.gameObject.SetActive(itemId == -1);
    }

    public void ShowDesc()
    {
        // Does nothing until UpdateInformation has stored a reward.
        if (lottoryReward != null)
        {
            UnityScene.GetCurrentSceneWithCommonPopups().ShowLottoryReward(lottoryReward);
        }
    }
}
