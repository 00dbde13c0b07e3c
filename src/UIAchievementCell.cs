/*
 * One row of the achievement list. UpdateInformation fills the name, description, progress bar and
 * reward icon from an AchievementComponent and the user's current tier index, and stores the ids
 * PressDoneButton needs. PressDoneButton acts only for a finished entry. It calls
 * BIUtility.GetAchievementRewards, raises FireWorkEvent, and either grants a skin or starts the
 * reward coroutine. It then moves the stored tier up by one, raises AchievementUpdateEvent so the
 * list refreshes, and uploads user data.
 */
using PelviRio;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIAchievementCell : MonoBehaviour {
    public Text Name;
    public Text Desc;
    public Text Count;
    public Text DiamondCount;

    public GameObject Diamond;

    public List<Sprite> imageSprites;
    public Image achievementImage;
    public List<Sprite> charSprites;
    public List<Sprite> battleItemSprites;
    public List<Sprite> couponSprites;
    public Image charImage;
    public Image skinCoinImage;
    public Image skinCouponImage;
    public Image battleItemImage;
    /// <summary>
    /// Character id of a skin reward, or -1 when the reward is not a character; PressDoneButton
    /// branches on it.
    /// </summary>
    int charId = -1;
    public RectTransform progressBack;
    public RectTransform progressFront;

    public GameObject normalBg;
    public GameObject specialBg;
    public GameObject clear;


    private int achievementId;
    private int diamondCount;
    private int rewardId;
    private int statusIndex;
    private int current;
    bool bFinished;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void UpdateInformation(UIAchievement.AchievementComponent component)
    {
        achievementId = component.oAchievement.Id;
        bFinished = component.bFinished;
        // Read again from user status; the list builder skips achievements with no next tier, so
        // statusIndex + 1 is a valid StarLevel index here.
        statusIndex = UserStatusManager.Instance.GetAchievements()[achievementId];

        normalBg.SetActive(!component.bFinished);
        specialBg.SetActive(component.bFinished);
        clear.SetActive(component.bFinished);

        rewardId = 1;
        // RewardType falls back to its first entry when it has no entry for the next tier;
        // DiamondLevel has no such fallback.
        if (statusIndex + 1 >= component.oAchievement.Achievement.RewardType.Count)
        {
            rewardId = component.oAchievement.Achievement.RewardType[0];
        }
        else
        {
            rewardId = component.oAchievement.Achievement.RewardType[statusIndex + 1];
        }
        diamondCount = component.oAchievement.Achievement.DiamondLevel[statusIndex + 1];
        // A rewardId of 1 shows the diamond icon and 5 the skin coin; the item's Type selects the
        // character (6), battle item (5) or skin coupon (7) image.
        bool isDiamond = rewardId == 1;
        bool isCoin = rewardId == 5;
        GameDataItem reward = GameItemManager.Instance.GetItem(rewardId);
        bool isChar = reward.Type == 6;
        bool isBattleItem = reward.Type == 5;
        bool isSkinCoupon = reward.Type == 7;
        DiamondCount.gameObject.SetActive(!isChar);
        Diamond.SetActive(isDiamond);
        skinCoinImage.gameObject.SetActive(isCoin);
        charImage.gameObject.SetActive(isChar);
        battleItemImage.gameObject.SetActive(isBattleItem);
        skinCouponImage.gameObject.SetActive(isSkinCoupon);
        if (isChar)
        {
            charId = reward.Value;
            // Reward values start at 1 while the sprite lists start at 0, so value 3 uses
            // charSprites[2].
            charImage.sprite = charSprites[charId - 1];            
        }
        else
        {
            charId = -1;
            if (isBattleItem)
            {
                // The sprite is picked by the last digit of rewardId; 23 gives index 2.
                battleItemImage.sprite = battleItemSprites[rewardId % 10 - 1];
            }
            else if(isSkinCoupon)
            {
                skinCouponImage.sprite = couponSprites[reward.Value - 1];
            }
        }
        // The count text stays visible for every reward except characters.
        DiamondCount.text = "x" + diamondCount.ToString();

        current = component.nCurrentCount;
        int totalCount = component.oAchievement.Achievement.StarLevel[statusIndex + 1];
        Count.text = current.ToString() + "/" + totalCount;
        Name.text = I2.Loc.ScriptLocalization.Get(component.oAchievement.Achievement.Name);
        Name.transform.localScale = Vector3.one * GameUtility.GetFontScaleFactor();
        Desc.text = string.Format(I2.Loc.ScriptLocalization.Get(component.oAchievement.Achievement.Desc),totalCount);

        int imageIndex = component.oAchievement.Achievement.Icon;
        // Icon indices past the end of the list use the last sprite.
        if (imageIndex < imageSprites.Count)
        {
            achievementImage.sprite = imageSprites[imageIndex];
        }
        else
        {
            achievementImage.sprite = imageSprites[imageSprites.Count - 1];
        }
        // Counts are cast before dividing, so 5 of 10 gives 0.5 rather than 0; values above 1,
        // such as 12 of 10, are clamped to a full bar.
        float fillAmount = (float)current / (float)totalCount;
        if(fillAmount > 1f)
        {
            fillAmount = 1f;
        }

        progressFront.GetComponent<Image>().fillAmount = fillAmount;
    }

    public void PressDoneButton()
    {
        // Presses are ignored until the next tier's target is met.
        if (!bFinished) return;
        BIUtility.Instance.GetAchievementRewards(diamondCount,achievementId,statusIndex);
        CitrusEventManager.instance.Raise(new FireWorkEvent());
        if (charId > 0)
        {
            GameSkillManager.Instance.GrantSkinForChar(charId);
            UnityScene.GetCurrentSceneWithCommonPopups().StartCoroutine(UnityScene.GetCurrentSceneWithCommonPopups().crProcessSkinGain(charId));
        }
        else
        {
            GameSoundManager.Instance.PlaySFX(GameSoundManager.Instance.earnDiamondSoundName);
            UnityScene.GetCurrentSceneWithCommonPopups().StartCoroutine(UnityScene.GetCurrentSceneWithCommonPopups().crProcessReward(rewardId, diamondCount));
        }
        // The tier moves up before AchievementUpdateEvent is raised, so the list's refresh reads
        // the new index and shows the following target.
        UserStatusManager.Instance.SetAchievement(achievementId, statusIndex + 1);
        CitrusEventManager.instance.Raise(new AchievementUpdateEvent());
        NetworkHost.Instance.UploadAllUserData(false);
    }
}
