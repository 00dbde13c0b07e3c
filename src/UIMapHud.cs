/*
 * Runs the map's bottom HUD: buttons that open menu views, a stamina readout refreshed every
 * second, badges for new achievements and mail, gem reward animations and a collapsible button
 * strip. On start it greys out and disables the planet and skin buttons until the tutor levels are
 * cleared. It also shows the claw machine once a configured level is passed. While enabled it
 * listens for overlay, achievement, mail, map-ad and map-video events, and the overlay count those
 * events adjust gates the sparkle effects. Reward animations only create gem objects and raise
 * PlayMapGiftGainingEvent, so any movement after that is up to that event's handlers.
 */
using UnityEngine;
using DG.Tweening;
using PelviRio;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Raised with no payload after a map video is watched; the HUD reruns its map-ad setup when it
/// arrives.
/// </summary>
public class MapAdsUpdateEvent : CitrusGameEvent
{
}

/// <summary>
/// Carries a signed change to the number of overlays open over the map; State names -1 and 1, but
/// the constructor accepts any int.
/// </summary>
public class OverlayUpdateEvent : CitrusGameEvent
{
    public enum State
    {
        Decrease = -1,
        Increase = 1,
    }

    public int change;

    public OverlayUpdateEvent(int update)
    {
        change = update;
    }
}

/// <summary>
/// 地圖上最下層UI。
/// </summary>
public class UIMapHud : MonoBehaviour
{
    /// <summary>
    /// Inspector-set bounds, in seconds, for a random wait.
    /// </summary>
    [System.Serializable]
    public class RandomRange
    {
        public float min;
        public float max;
    }

    public Transform staminaText;
    public Text staminaInfo;

    // 移到左側展開才出現的按鈕們。
    public GridLayoutGroup expandGrid;
    public RectTransform expandBg;

    public List<RectTransform> locators;

    public GameObject downGroup;
    public GameObject StaminaEffect;
    public GameObject DiamondEffect;
    public GameObject AddStaminaPlus;
    public Button StaminaButton;

    // FB粉專
    public GameObject FacebookFriendButton;

    // 新項目提示
    public GameObject AchievementNew;
    public GameObject MailNew;

    public UIMapAd mapAd;

    // 收到禮物用的。
    public GameObject mapGain;

    // 收到禮物　大數字。
    public GameObject mapBulkGain;
    
    public Image plusImage;

    public Material blackAndWhite;
    public Button planetButton;
    public Button skinButton;

    public UIResourceTopMenu topMenu;

    // 娃娃機門鎖
    public GameObject ClawMachine;

    public RandomRange StaminaEffectTime;
    public RandomRange DiamondEffectTime;

    /// <summary>
    /// Both are read once in Start from game config and used by every stamina pass.
    /// </summary>
    private int maxStamina;
    private int staminaRecover;

    /// <summary>
    /// Running sum of OverlayUpdateEvent changes; zero means nothing is layered over the map.
    /// </summary>
    private int overlayCount = 0;

	// Use this for initialization
	void Start ()
    {
        // 關卡進度未達N-1則無法進入星球地圖及皮膚
        bool bInTutorGate = UserStatusManager.Instance.GetClearedLevel() < GameLevelManager.Instance.GetTutorLevelCount();
        // The black-and-white material marks the locked buttons, and disabling the Button
        // components stops their clicks; a null material restores the normal look.
        if (bInTutorGate)
        {
            planetButton.targetGraphic.material = blackAndWhite;
            skinButton.targetGraphic.material = blackAndWhite;
        }
        else
        {
            planetButton.targetGraphic.material = null;
            skinButton.targetGraphic.material = null;
        }
        planetButton.enabled = !bInTutorGate;
        skinButton.enabled = !bInTutorGate;

        // 倒數體力時間。
        maxStamina = GameValueManager.Instance.GetValue((int)GameValueEnum.StaminaMax).Value;
        staminaRecover = GameValueManager.Instance.GetValue((int)GameValueEnum.StaminaRecoverySecond).Value;
        // Must follow reading the two config values, because the first pass uses them straight
        // away.
        StartCoroutine(UpdateStamina());

        // 成就動畫
        SetUpAchievementEffect();

        // 信件動畫
        SetUpMailNew();
        SetUpMapAd();

        // 已破指定關卡開啟 娃娃機
        bool bShowClaw = UserStatusManager.Instance.GetClearedLevel() >= GameValueManager.Instance.GetValue((int)GameValueEnum.ClawMachineGateLv).Value;
        ClawMachine.SetActive(bShowClaw);
    }

    // Update is called once per frame
    void Update () {
		
	}

    void OnEnable()
    {
        // Every listener added here is removed in OnDisable, so a disabled HUD receives none of
        // these events.
        CitrusEventManager.instance.AddListener<OverlayUpdateEvent>(OnOverlayUpdateEvent);
        CitrusEventManager.instance.AddListener<AchievementUpdateEvent>(OnAchievementUpdateEvent);
        CitrusEventManager.instance.AddListener<UpdateMailEvent>(OnUpdateMailEvent);
        CitrusEventManager.instance.AddListener<MapAdsUpdateEvent>(OnMapAdsUpdateEvent);
        CitrusEventManager.instance.AddListener<MapVideoEvent>(OnMapVideoEvent);
    }

    void OnDisable()
    {
        CitrusEventManager.instance.RemoveListener<OverlayUpdateEvent>(OnOverlayUpdateEvent);
        CitrusEventManager.instance.RemoveListener<AchievementUpdateEvent>(OnAchievementUpdateEvent);
        CitrusEventManager.instance.RemoveListener<UpdateMailEvent>(OnUpdateMailEvent);
        CitrusEventManager.instance.RemoveListener<MapAdsUpdateEvent>(OnMapAdsUpdateEvent);
        CitrusEventManager.instance.RemoveListener<MapVideoEvent>(OnMapVideoEvent);
    }

    public float PlayFacebookRewardAnimation()
    {
        // Five gems leave from the Facebook button 0.1 s apart; the returned 1.0 s (0.5 + 5 × 0.1)
        // tells the caller when the burst is over.
        float delay = 0.1f;
        float duration = 0.5f;
        float jump = -500f;
        int times = 5;

        Singleton<GameSoundManager>.Instance.PlaySFX(Singleton<GameSoundManager>.Instance.earnDiamondSoundName);

        for (int i = 0; i < times; i++)
        {
            // Each call is delayed by its index times 0.1 s, so the gems appear one after another
            // rather than together.
            StartCoroutine(GameMenuMain.Instance.mapHud.PlayMapAnimation(i * delay, duration, 1, 0, FacebookFriendButton.transform.position, Vector3.one, jump, Ease.OutQuad));
        }
        return duration + times * delay;
    }

    public float PlayRatingRewardAnimation()
    {
        // A single gem from this HUD's own position; the returned time is 0.8 + 1 × 0.1 = 0.9 s.
        float delay = 0.1f;
        float duration = 0.8f;
        float jump = -500f;
        int times = 1;

        Singleton<GameSoundManager>.Instance.PlaySFX(Singleton<GameSoundManager>.Instance.earnDiamondSoundName);
        for (int i = 0; i < times; i++)
        {
            StartCoroutine(GameMenuMain.Instance.mapHud.PlayMapAnimation(i * delay, duration, 1, 0, transform.position, Vector3.one, jump, Ease.OutQuad));
        }
        return duration + times * delay;
    }

    void OnMapVideoEvent(MapVideoEvent e)
    {
        // The diamond amount comes from game config, not from the event.
        int diamond = GameValueManager.Instance.GetValue((int)GameValueEnum.MapAdDiamond).Value;

        // 音效。
        Singleton<GameSoundManager>.Instance.PlaySFX(Singleton<GameSoundManager>.Instance.earnDiamondSoundName);

        // 解鎖畫面。
        GameMenuMain.Instance.bLockScreen = false;

        // 加上資源。
        UserItemManager.Instance.AddItem((int)ItemEnum.Diamond, diamond);

        // 資料上傳及畫面。
        Singleton<NetworkHost>.Instance.UploadAllUserData();
        // Raised after the diamonds are added and the data uploaded, so listeners that redraw
        // resources read the new count.
        CitrusEventManager.instance.Raise(new ResourceUpdateEvent());
        CitrusEventManager.instance.Raise(new ShowRewardEvent((int)ItemEnum.Diamond, diamond));
    }

    /// <summary>
    /// 寶石。
    /// </summary>
    /// <param name="id"></param>
    /// <param name="count"></param>
    public IEnumerator PlayMapAnimation(float delay, float duration, int id, int count, Vector3 position, Vector3 scale, float jump, Ease type = Ease.OutQuad)
    {
        // The wait lets several calls started in the same frame release their gems one after
        // another.
        yield return new WaitForSeconds(delay);

        GameObject gain = GameObject.Instantiate(mapGain);
        // Parented to this HUD first, and the world position and scale are then set on the new
        // object.
        gain.transform.SetParent(transform);
        gain.transform.position = position;
        gain.transform.localScale = scale;
        gain.GetComponent<UIMapGain>().SetImage(id);

        // The new object is handed over in the event, and this method keeps no reference to it.
        CitrusEventManager.instance.Raise(new PlayMapGiftGainingEvent(gain, id, duration, count, jump, type));
    }

    public void PlayBulkDiamondAnimation(Vector3 position)
    {
        GameObject bulk = GameObject.Instantiate(mapBulkGain);
        bulk.transform.SetParent(transform);
        bulk.transform.position = position;
        bulk.transform.localScale = Vector3.one;
        // Enabling the Animator starts the bulk-gain animation; unlike PlayMapAnimation, no event
        // is raised.
        bulk.GetComponent<Animator>().enabled = true;
    }

    void OnAchievementUpdateEvent(AchievementUpdateEvent e)
    {
        SetUpAchievementEffect();
    }

    void SetUpAchievementEffect()
    {
        bool haveAchievement = UIAchievement.HaveCollectable();
        AchievementNew.SetActive(haveAchievement);
    }

    void OnUpdateMailEvent(UpdateMailEvent e)
    {
        SetUpMailNew();
    }

    void SetUpMailNew()
    {
        // The badge follows the same request list the mail view shows, so it lights whenever any
        // request is pending.
        bool haveMail = UserSocialManager.Instance.SocialSave.RequestsList.Count > 0;
        MailNew.SetActive(haveMail);
    }

    void OnMapAdsUpdateEvent(MapAdsUpdateEvent e)
    {
        SetUpMapAd();
    }

    /// <summary>
    /// Hides the map ad button on every call, so start, each MapAdsUpdateEvent and each resume all
    /// leave it hidden.
    /// </summary>
    void SetUpMapAd()
    {
        // 關閉地圖廣告按鈕。
        mapAd.gameObject.SetActive(false);
    }
    
    void OnOverlayUpdateEvent(OverlayUpdateEvent e)
    {
        // Changes accumulate, so matching +1 and -1 events bring the count back to zero; while it
        // is positive, both sparkle effects are switched off.
        overlayCount += e.change;
        if (overlayCount > 0)
        {
            StaminaEffect.SetActive(false);
            DiamondEffect.SetActive(false);
        }
    }

    IEnumerator UpdateStamina()
    {
        // The add-stamina buttons are greyed and disabled when stamina is full or unlimited, since
        // there is nothing to restore.
        bool bHideButton = false;

        // 更新體力倒數計時等等。
        float countScale = 1f;

        if (!UserStatusManager.Instance.HaveUnlimitedStamina())
        {
            int staminaCount = UserItemManager.Instance.GetCount((int)ItemEnum.Stamina);
            UIUtility.SetText(staminaText, staminaCount.ToString());

            // 倒數。
            if (staminaCount >= maxStamina)
            {
                // At or above the configured maximum the label reads Full instead of a recovery
                // time.
                bHideButton = true;
                staminaInfo.text = "Full";
            }
            else
            {
                staminaInfo.text = UserStatusManager.Instance.GetNextStaminaTime(maxStamina, staminaRecover);
            }
        }
        else
        {
            bHideButton = true;
            UIUtility.SetText(staminaText, " ∞");
            // The infinity sign is drawn at 1.6 times the normal scale.
            countScale = 1.6f;
            
            System.TimeSpan span;
            System.DateTime nextTime = System.DateTime.MinValue;
            // The stored ticks rebuild the end time of unlimited stamina; for example, 2 h 5 min
            // left shows 02:05, and TotalHours keeps spans over a day in the hour field.
            nextTime = nextTime.AddTicks(UserStatusManager.Instance.GetUnlimitedStaminaTicks());
            span = nextTime - UnbiasedTime.Instance.Now();

            staminaInfo.text = string.Format("{0:00}", (int)span.TotalHours) + ":" + string.Format("{0:00}", span.Minutes);
        }

        staminaText.localScale = new Vector3(countScale, countScale, countScale);

        if (bHideButton)
        {
            plusImage.material = blackAndWhite;
        }
        else
        {
            plusImage.material = null;
        }
        StaminaButton.enabled = !bHideButton;
        AddStaminaPlus.GetComponent<Button>().enabled = !bHideButton;

        yield return new WaitForSeconds(1);

        // Each pass starts the next one and ends, so no chain of nested calls builds up.
        StartCoroutine(UpdateStamina());
    }

    IEnumerator PlayStaminaEffect()
    {
        // Each pass waits a random time within the range, then restarts the effect by turning it
        // off and on, but only while no overlay is open.
        yield return new WaitForSeconds(Random.Range(StaminaEffectTime.min, StaminaEffectTime.max));
        if (overlayCount == 0)
        {
            StaminaEffect.SetActive(false);
            StaminaEffect.SetActive(true);
        }
        yield return StartCoroutine(PlayStaminaEffect());
    }

    IEnumerator PlayDiamondEffect()
    {
        yield return new WaitForSeconds(Random.Range(DiamondEffectTime.min, DiamondEffectTime.max));
        if (overlayCount == 0)
        {
            DiamondEffect.SetActive(false);
            DiamondEffect.SetActive(true);
        }
        yield return StartCoroutine(PlayDiamondEffect());
    }
    
    // Button.
    public void LoadKitchen()
    {
        // Most Load handlers open their view through GameMenuMain and then report the press to the
        // tutorial with the Kitchen button id; the skin, planet, setting and mail handlers skip
        // that report.
        GameMenuMain.Instance.LoadKitchen();

        // 教學。
        GameTutorialMain.Instance.CheckIsTutorialBtn((int)GameTutorialMain.TutorPageSysBtn.Kitchen);
    }

    public void LoadItem()
    {
        GameMenuMain.Instance.LoadItem();

        // 教學。
        GameTutorialMain.Instance.CheckIsTutorialBtn((int)GameTutorialMain.TutorPageSysBtn.Kitchen);
    }

    public void LoadQuest()
    {
        GameMenuMain.Instance.LoadQuest();
       
        // 教學。
        GameTutorialMain.Instance.CheckIsTutorialBtn((int)GameTutorialMain.TutorPageSysBtn.Kitchen);
    }

    public void LoadPetView()
    {
        GameMenuMain.Instance.LoadPetView();

        // 教學。
        GameTutorialMain.Instance.CheckIsTutorialBtn((int)GameTutorialMain.TutorPageSysBtn.Kitchen);
    }

    public void LoadChallengeView()
    {
        GameMenuMain.Instance.LoadChallengeView();

        // 教學。
        GameTutorialMain.Instance.CheckIsTutorialBtn((int)GameTutorialMain.TutorPageSysBtn.Kitchen);
    }

    public void LoadShop()
    {
        GameMenuMain.Instance.LoadShop();

        // 教學。
        GameTutorialMain.Instance.CheckIsTutorialBtn((int)GameTutorialMain.TutorPageSysBtn.Kitchen);
    }

    public void LoadFriend()
    {
        // Without a Facebook login the trigger view is shown in place of the invite view.
        if (!Facebook.Unity.FB.IsLoggedIn)
        {
            GameMenuMain.Instance.ShowFacebookTriggerView();
        }
        else
        {
            GameMenuMain.Instance.ShowInviteFriendView();
        }

        // 教學。
        GameTutorialMain.Instance.CheckIsTutorialBtn((int)GameTutorialMain.TutorPageSysBtn.Kitchen);
    }

    public void LoadSkinChoose()
    {
        GameMenuMain.Instance.ShowSkinChooseOnMap();
    }

    public void LoadPlanet()
    {
        GameMenuMain.Instance.GoToPlanetIndex();
    }

    public void LoadSetting()
    {
        GameMenuMain.Instance.ShowSettingView();
    }

    public void LoadMail()
    {
        GameMenuMain.Instance.ShowMailView();
    }

    public void LoadAchievement()
    {
        GameMenuMain.Instance.ShowAchievementView();

        // 教學。
        GameTutorialMain.Instance.CheckIsTutorialBtn((int)GameTutorialMain.TutorPageSysBtn.Kitchen);
    }

    public void LoadEmail()
    {
        GameMenuMain.Instance.LoadEmail();

        // 教學。
        GameTutorialMain.Instance.CheckIsTutorialBtn((int)GameTutorialMain.TutorPageSysBtn.Kitchen);
    }

    public void LoadChapter()
    {
        GameMenuMain.Instance.LoadChapter();

        // 教學。
        GameTutorialMain.Instance.CheckIsTutorialBtn((int)GameTutorialMain.TutorPageSysBtn.Kitchen);
    }

    /// <summary>
    /// Opens no view; it only passes the level-entry step to the tutorial and reports the press.
    /// </summary>
    public void LoadTreasureBox()
    {
        // 教學。
        GameTutorialMain.Instance.CheckTutorialToggleEnterLevel(GameTutorialMain.TutorPageLevel.LevelMax);

        // 教學。
        GameTutorialMain.Instance.CheckIsTutorialBtn((int)GameTutorialMain.TutorPageSysBtn.Kitchen);
    }

    public void HideDownGroup()
    {
        downGroup.SetActive(false);
    }

    public void ShowDownGroup()
    {
        downGroup.SetActive(true);
    }

    public void ShowExpandView(Button btn)
    {
        // The button stays disabled until the sequence's OnComplete, so a second press cannot
        // start an opposing tween mid-animation.
        btn.enabled = false;

        float moveDuration = 0.7f;
        float otherFadeDuration = 0.3f;

        // The cell height is the strip's unit size, used for both the collapsed overlap and the
        // width of the backing.
        float width = expandGrid.cellSize.y;

        // Spacing decides the direction: zero or more means the strip is open and collapses, while
        // negative means it is closed and opens.
        Sequence mySequence = DOTween.Sequence();

        // 收合回去。
        if (expandGrid.spacing.y >= 0)
        {
            // 移向下面。
            mySequence.Append(DOTween.To(() => expandGrid.spacing, (v2) => { expandGrid.spacing = v2; }, new Vector2(0, -width), moveDuration).SetEase(Ease.InOutElastic));

            // 背板變短。
            mySequence.Insert(0, expandBg.DOSizeDelta(new Vector2(width, expandBg.sizeDelta.y), moveDuration).SetEase(Ease.InOutElastic));

            // 兩個主選單按鈕縮小。
            mySequence.Append(expandGrid.transform.DOScale(0f, otherFadeDuration).SetEase(Ease.InOutQuint));
            // Collapse timing: spacing and backing shrink from 0 to 0.7 s, then the grid and
            // backing scale to zero and the backing rises half a cell from 0.7 to 1.0 s.
            mySequence.Insert(moveDuration, expandBg.transform.DOScale(0f, otherFadeDuration).SetEase(Ease.InOutQuint));

            // 移回位置。
            mySequence.Insert(moveDuration, expandBg.DOLocalMoveY(width / 2f, otherFadeDuration).SetEase(Ease.InOutQuint)).OnComplete(() =>
            {
                // 按鈕重新設置為可以被點擊。
                btn.enabled = true;
            });
        }
        // 展開。
        else
        {
            // 兩個主選單按鈕放大
            mySequence.Append(expandGrid.transform.DOScale(1f, otherFadeDuration).SetEase(Ease.InOutQuint));
            // Opening reverses the order: scale up and re-centre from 0 to 0.3 s, then spacing
            // returns to zero and the backing widens to one cell per child plus 40 (100-unit cells
            // and three children give 340) from 0.3 to 1.0 s.
            mySequence.Insert(0, expandBg.transform.DOScale(1f, otherFadeDuration).SetEase(Ease.InOutQuint));
            mySequence.Insert(0, expandBg.DOLocalMoveY(0f, otherFadeDuration).SetEase(Ease.InOutQuint));

            // 移伸出來。
            mySequence.Append(DOTween.To(() => expandGrid.spacing, (v2) => { expandGrid.spacing = v2; }, Vector2.zero, moveDuration).SetEase(Ease.InOutElastic));

            // 背板張開。
            mySequence.Insert(otherFadeDuration, expandBg.DOSizeDelta(new Vector2(width * expandGrid.transform.childCount + 40, expandBg.sizeDelta.y), moveDuration).SetEase(Ease.InOutElastic)).OnComplete(() =>
            {
                // 按鈕重新設置為可以被點擊。
                btn.enabled = true;
            });
        }

        // 教學。
        GameTutorialMain.Instance.CheckIsTutorialBtn((int)GameTutorialMain.TutorPageSysBtn.Kitchen);
    }

    public void ShowSetupView()
    {
        GameMenuMain.Instance.ShowSetupView();

        // 教學。
        GameTutorialMain.Instance.CheckIsTutorialBtn((int)GameTutorialMain.TutorPageSysBtn.Kitchen);
    }

    public void AddStamina()
    {
        // Compares the live count with the configured maximum read here, not with the maxStamina
        // cached in Start.
        bool bStaminaFull = UserItemManager.Instance.GetCount((int)ItemEnum.Stamina) >= GameValueManager.Instance.GetValue((int)GameValueEnum.StaminaMax).Value;
        if (!bStaminaFull)
        {
            GameMenuMain.Instance.ShowRestoreLifeView();

            // 教學。
            GameTutorialMain.Instance.CheckIsTutorialBtn((int)GameTutorialMain.TutorPageSysBtn.Kitchen);
        }
        else
        {
            CitrusEventManager.instance.Raise(new ShowMessageEvent("Heart_Full_Des"));
        }
    }

    void OnApplicationPause(bool isPause)
    {
        // The map ad setup reruns only on resume, not when the app pauses.
        if (!isPause)
        {
            SetUpMapAd();
        }
    }
}
