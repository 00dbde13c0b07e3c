using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using I2.Loc;

/// <summary>
/// The pooled "CommonPopUpView": a message, or a row of rewards with an optional tip. It closes
/// with CommonPopupClose, which returns it to the pool, so a scene sees it open while the pooled
/// object is active.
/// </summary>
public class UICommonPopup : UIMoveAnimationView
{
    public GameObject textGroup;
    public Text message;

    public GameObject rewardGroup;
    // One slot per reward; slots beyond the rewards given are hidden.
    public List<GameObject> rewardSlots;
    public List<Image> rewardIcons;
    public List<Text> rewardCounts;
    public Text rewardDesc;
    // Indexed by the tip index of ShowReward; tip 0 is the plain reward popup.
    public List<GameObject> tips;

    public Button OkButton;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// message is a localisation term; extra, when given, fills its {0}.
    /// </summary>
    public void ShowText(string message, string extra)
    {
        string text = ScriptLocalization.Get(message);
        if (extra != null)
        {
            text = string.Format(text, extra);
        }

        textGroup.SetActive(true);
        rewardGroup.SetActive(false);
        this.message.text = text;

        Open();
    }

    /// <summary>
    /// ids and counts are read in pairs; id 1001 (unlimited lives) counts hours.
    /// </summary>
    public void ShowReward(List<int> ids, List<int> counts, int tipIndex = 0)
    {
        textGroup.SetActive(false);
        rewardGroup.SetActive(true);
        rewardDesc.gameObject.SetActive(false);
        SetupRewards(ids, counts);

        for (int i = 0; i < tips.Count; i++)
        {
            tips[i].SetActive(i == tipIndex);
        }

        Open();
    }

    /// <summary>
    /// Shows what one claw machine entry gives, with its description.
    /// </summary>
    public void ShowLottoryReward(GameDataLottory reward)
    {
        textGroup.SetActive(false);
        rewardGroup.SetActive(true);
        SetupRewards(reward.RewardContent, reward.RewardNumber);

        rewardDesc.gameObject.SetActive(!string.IsNullOrEmpty(reward.RewardDesc));
        rewardDesc.text = ScriptLocalization.Get(reward.RewardDesc);

        for (int i = 0; i < tips.Count; i++)
        {
            tips[i].SetActive(false);
        }

        Open();
    }

    public void OnOk()
    {
        CommonPopupClose();
    }

    private void SetupRewards(List<int> ids, List<int> counts)
    {
        for (int i = 0; i < rewardSlots.Count; i++)
        {
            bool bShow = i < ids.Count;
            rewardSlots[i].SetActive(bShow);
            if (!bShow)
            {
                continue;
            }

            if (i < rewardIcons.Count)
            {
                rewardIcons[i].sprite = UIUtilityManager.GetItemImage(ids[i]);
            }
            if (i < rewardCounts.Count)
            {
                if (ids[i] == UserItemManager.infiniteId)
                {
                    rewardCounts[i].text = counts[i].ToString() + "h";
                }
                else
                {
                    rewardCounts[i].text = "x" + counts[i].ToString();
                }
            }
        }
    }

    private void Open()
    {
        OkButton.onClick.RemoveAllListeners();
        OkButton.onClick.AddListener(OnOk);

        CommonPopupShow();
    }
}
