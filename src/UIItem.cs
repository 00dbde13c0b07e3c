/*
 * An item tile with a check mark, a help button and a bottom count label. Update rewrites the
 * label every frame from the display mode and counts that SetItem stores.
 */
using UnityEngine;
using UnityEngine.UI;
using PelviRio;
using System.Collections.Generic;

public class UIItem : UIObject
{
    public Image checkImg;
    public Image deleteImg;
    public Button helpBtn;

    private int mInputCount;
    private bool canFirstRed;
    public List<Sprite> itemSprites = new List<Sprite>();

    private bool isChecked;
    private CountDisplayType mCountForDisplay;

    public enum CountDisplayType
    {
        None = 0,
        InputCount,
        ItemCount,
        InputCountAndItemCount,
    }

    public bool IsChecked { get { return isChecked; } }

    void Start()
    {
        if (checkImg)
        {
            checkImg.gameObject.SetActive(isChecked);
        }
    }

    void Update()
    {
        switch (mCountForDisplay)
        {
            case CountDisplayType.None:
                SetBottomText(string.Empty);
                break;
            case CountDisplayType.InputCount:
                SetBottomText("x" + mInputCount);
                break;
            case CountDisplayType.ItemCount:
                SetBottomText(UserItemManager.Instance.GetCount(Id).ToString());
                break;
            case CountDisplayType.InputCountAndItemCount:
                // Shows owned over required through GetFractionText, for example 3 owned against 5
                // required. The text is empty when the required count is 0.
                SetBottomText(mInputCount != 0 ? (UIUtility.GetFractionText(UserItemManager.Instance.GetCount(Id), mInputCount, canFirstRed)) : string.Empty);
                break;
        }
    }

    public void ShowCheckPic()
    {
        // Toggles on each call, so two calls bring it back to unchecked.
        isChecked = !isChecked;
        checkImg.gameObject.SetActive(isChecked);
        checkImg.sprite = UIUtilityManager.GetUICheckImage(isChecked);
    }

    /// <summary>
    /// This is the only overload that sets canFirstRed; the others keep whatever value it last had.
    /// </summary>
    public void SetItem(int id, int requiredCount, bool canFirstRed)
    {
        this.canFirstRed = canFirstRed;
        SetItem(id, requiredCount, CountDisplayType.InputCountAndItemCount, true);
    }

    public void SetItem(int id, int inputCount = 0, CountDisplayType displayType = CountDisplayType.InputCountAndItemCount, bool isShowName = true)
    {
        // Ids past the end of the list fall back to the first sprite.
        var newSprite = (itemSprites.Count <= id) ? itemSprites[0] : itemSprites[id];
        SetUIObject(id, newSprite, string.Empty);
        mInputCount = inputCount;
        mCountForDisplay = displayType;
    }

    public void SetItem(int id, bool isShowName)
    {
        SetItem(id, 0, CountDisplayType.InputCountAndItemCount, isShowName);
    }

    public void SetHelpBtn(PelviRio.Callback<Transform> cb)
    {
        helpBtn.gameObject.SetActive(true);
        // Replaces earlier listeners, so a click calls only cb, passing this item's transform.
        helpBtn.onClick.RemoveAllListeners();
        helpBtn.onClick.AddListener(delegate
        {
            cb(transform);
        });
    }
}
