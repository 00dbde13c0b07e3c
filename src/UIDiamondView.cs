/*
 * Runs a shop popup that lists diamond products and purchase packs and reacts to purchase, ad and
 * card events. Awake builds every cell once through RefreshGrid. Each CommonPopupShow then shows
 * or hides the weekly-card cell and the front pack, and recomputes the scroll layout from the
 * number of visible rows. Purchase results arrive as events while the view is enabled, and
 * CloseWithMessage plays the reward or message popups in order before closing. CommonPopupClose
 * reports the stay time and purchase flags, which are reset on each show, and CanWatchAd gates the
 * rewarded-ad group.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using PelviRio;
using System;

public class UIDiamondView : UIMoveAnimationView
{
    public enum ViewType
    {
        Diamond,
        Gold,
    }
    
    public GameObject grid;
    public GameObject cellPrefab;
    public GameObject packGrid;
    public GameObject packPrefab;
    public RectTransform content;
    public GameObject adGroup;

	public UIDiamondCell CardCell;
	public UIDiamondCell NoAdsCell;
    public GameObject CardPackInfo;
    public Text CardDays;

	public RectTransform rect;
	public RectTransform line;

	public GameObject restoreGroup;

	/// <summary>
	/// Set on each show from UnbiasedTime and subtracted at close to get the seconds passed to
	/// ShopStayEvent.
	/// </summary>
	private System.DateTime openTime;
	/// <summary>
	/// Both flags are cleared on every show and set by the purchase start and finish events, so the
	/// close report covers only the current visit.
	/// </summary>
	private bool bPressPurchase = false;
	private bool bFinishPurchase = false;

    /// <summary>
    /// RefreshGrid reads this during Awake, so it must be set before the object activates; only
    /// Diamond fills the product cells with data and adds their buttons.
    /// </summary>
    public ViewType currentType = ViewType.Diamond;

	void Awake()
	{
		RefreshGrid();
	}
	
	// Use this for initialization
	void Start ()
    {
		restoreGroup.SetActive(false);
	}
	
	// Update is called once per frame
	void Update ()
    {
	}

    /// <summary>
    /// Each listener added here is removed in OnDisable with the same handler; keep the two lists
    /// matched so a disabled view receives no events.
    /// </summary>
    void OnEnable()
    {
        CitrusEventManager.instance.AddListener<DiamondPurchaseSucceedEvent>(OnDiamondPurchaseSucceedEvent);
        CitrusEventManager.instance.AddListener<PurchaseDavinciPackEvent>(OnPurchaseDavinciPackEvent);
        CitrusEventManager.instance.AddListener<AdCoinShopFinishEvent>(OnAdCoinShopFinishEvent);
		CitrusEventManager.instance.AddListener<CardRewardPostCloseEvent>(OnCardRewardPostCloseEvent);
		CitrusEventManager.instance.AddListener<CloseUnlimitedViewEvent>(OnCloseUnlimitedViewEvent);
		CitrusEventManager.instance.AddListener<StartPurchaseEvent>(OnStartPurchaseEvent);
		CitrusEventManager.instance.AddListener<FinishPurchaseEvent>(OnFinishPurchaseEvent);
		CitrusEventManager.instance.AddListener<FinishNoAdsPurchaseEvent>(OnFinishNoAdsPurchaseEvent);
    }
    
    void OnDisable()
    {
        CitrusEventManager.instance.RemoveListener<DiamondPurchaseSucceedEvent>(OnDiamondPurchaseSucceedEvent);
        CitrusEventManager.instance.RemoveListener<PurchaseDavinciPackEvent>(OnPurchaseDavinciPackEvent);
        CitrusEventManager.instance.RemoveListener<AdCoinShopFinishEvent>(OnAdCoinShopFinishEvent);
		CitrusEventManager.instance.RemoveListener<CardRewardPostCloseEvent>(OnCardRewardPostCloseEvent);
		CitrusEventManager.instance.RemoveListener<CloseUnlimitedViewEvent>(OnCloseUnlimitedViewEvent);
		CitrusEventManager.instance.RemoveListener<StartPurchaseEvent>(OnStartPurchaseEvent);
		CitrusEventManager.instance.RemoveListener<FinishPurchaseEvent>(OnFinishPurchaseEvent);
		CitrusEventManager.instance.RemoveListener<FinishNoAdsPurchaseEvent>(OnFinishNoAdsPurchaseEvent);
    }

	void OnStartPurchaseEvent(StartPurchaseEvent e)
	{
		bPressPurchase = true;
	}

	void OnFinishPurchaseEvent(FinishPurchaseEvent e)
	{
		bFinishPurchase = true;
	}

    public override void CommonPopupShow(bool bNoFade = false, Callback onClosed = null)
    {
        Singleton<AdsUtility>.Instance.HideBanner();
		openTime = UnbiasedTime.Instance.Now();
		bPressPurchase = false;
		bFinishPurchase = false;

        // Marks the weekly card as opened from the shop only when no other status is set;
        // CommonPopupClose undoes only this shop value.
        if (UserStatusManager.currentWeeklyStatus == UserStatusManager.WeeklyCardStatus.none)
        {
            UserStatusManager.currentWeeklyStatus = UserStatusManager.WeeklyCardStatus.shop;
        }
        
        int cardUnlockLevel = ((GameDataArray)GameArrayManager.Instance.ArrayDic[4]).Value[0];
        long day = GameUtility.CalculateTheDayAfterTick(UserStatusManager.Instance.GetWeeklyCardTick(), UnbiasedTime.Instance.Now());

        // The purchasable card cell shows only when more than seven days have passed since the
        // stored card tick and the IAP controller finds the product for the current card type;
        // otherwise the info panel with the remaining days is shown.
        bool cardSlotActive = day > 7 && Singleton<NetworkHost>.Instance.iapController.GetProductById(UserStatusManager.Instance.GetWeeklyCardType() == 1 ? "com.valvitix.renewweeklycard" : "com.valvitix.weeklycard") != null;

        GridLayoutGroup gridLayout = gridRect.GetComponent<GridLayoutGroup>();

        bool haveUnlockCard = cardUnlockLevel <= UserStatusManager.Instance.GetClearedLevel();
        int row = 6; // init with 3 + pack 3 rows
        
        if (haveUnlockCard)
        {
            CardCell.gameObject.SetActive(cardSlotActive);
            CardPackInfo.SetActive(!cardSlotActive);
            if (!cardSlotActive)
            {
                // Example: day 3 gives 4 days left and day 7 gives 0, while day 0 or any earlier
                // value exceeds 6 and is clamped to 6.
                int remainDay = Mathf.Clamp(7 - (int)day, 0, 6);
                CardDays.text = remainDay.ToString();
            }

            ++row;
        }
        else
        {
            CardCell.gameObject.SetActive(false);
            CardPackInfo.SetActive(false);
        }

        // Child 0 is the pack built with index 6 that RefreshGrid moved to the front; it is shown
        // only while the starter pack time is still 0.
        Transform starterPack0 = packGrid.transform.GetChild(0);
        bool haveStarterPack0 = UserStatusManager.Instance.GetStarterPackTime() == 0;
        starterPack0.gameObject.SetActive(haveStarterPack0);

        if (haveStarterPack0)
        {
            ++row;
        }

		bool showNoAds = false;
		NoAdsCell.gameObject.SetActive(showNoAds);

        content.anchoredPosition = new Vector2(-3f, 559.41f);

        // Each visible row adds 345 units. Example: with the card unlocked and the starter pack
        // shown there are 8 rows, so the top padding is 2960, the line sits at -2828.6 and the
        // content height is 4010.
        gridLayout.padding.top = 200 + row * 345;
        line.anchoredPosition = new Vector2 (0f, -68.6f - (row * 345));
		content.sizeDelta = new Vector2 (982f, 1250 + (row) * (345) + 180 * (showNoAds ? 1 : 0));

        // Kept hidden here; PostShow decides ad visibility after the base post-show runs.
        adGroup.SetActive(false);

	    // The first UIImageUpdate found gets 1 and the rest get 0; packs with an index below 6
	    // take the special image path, and the index 6 pack or any object without a UIPackCell
	    // takes the regular one.
	    UIImageUpdate[] imageUpdate =  packGrid.GetComponentsInChildren<UIImageUpdate>();
        for (int i = 0; i < imageUpdate.Length; ++i)
		{
		    UIPackCell cell = imageUpdate[i].GetComponent<UIPackCell>();
            if (cell != null && cell.GetPackIndex() < 6)
            {
                imageUpdate[i].UpdateSpecialImage(i == 0 ? 1 : 0);
            }
            else
            {
                imageUpdate[i].UpdateImage(i == 0 ? 1 : 0);
            }
		}

		base.CommonPopupShow(bNoFade, onClosed);
	}

	public override void PostShow()
	{
		base.PostShow();

        // Ad gating is checked here and again in OnAdCoinShopFinishEvent, so the group follows the
        // latest count and cooldown.
        bool canWatchAd = CanWatchAd();
        adGroup.SetActive(canWatchAd);
        if (canWatchAd)
        {
            Singleton<BIUtility>.Instance.PreWatchAd("coin_empty");
        }

        // This is the same child 0 pack as in CommonPopupShow; its effect starts only if it is
        // active, and CommonPopupClose stops it under the same check.
        GameObject nonAdsCell = packGrid.transform.GetChild(0).gameObject;
        if (nonAdsCell.activeInHierarchy)
        {
            nonAdsCell.GetComponent<UIPackCell>().ShowEffect(true);
        }
	}
    
    private void OnDiamondPurchaseSucceedEvent(DiamondPurchaseSucceedEvent e)
    {
        StartCoroutine(CloseWithMessage(e.bUnlimited, e.purchasePrice));
    }
    
    /// <summary>
    /// The pack result is fixed: not unlimited, price 135, diamond path and character 3, which
    /// sends CloseWithMessage through its two-item branch and the skin gain step.
    /// </summary>
    private void OnPurchaseDavinciPackEvent(PurchaseDavinciPackEvent e)
    {
        StartCoroutine(CloseWithMessage(false, 135, true, 3));
    }

    public override void Close()
    {
        CommonPopupClose();
    }
    
    /// <summary>
    /// The banner returns only in the puzzle main scene, although CommonPopupShow hides it in every
    /// scene.
    /// </summary>
    public void DiamondViewPostClose()
    {
		CitrusEventManager.instance.Raise(new DiamondViewPostCloseEvent());

        if (UnityScene.GetCurrentScene().CurrentSceneType == UnityScene.SceneType.GamePuzzleMain)
        {
            Singleton<AdsUtility>.Instance.ShowBanner();
        }
    }
    
    public void GoldViewPostClose()
    {
		CitrusEventManager.instance.Raise(new GoldViewPostCloseEvent());
    }

    /// <summary>
    /// Called only from Awake, so the cells are built once; each button created here goes into the
    /// inherited buttons list, and product cell i shows product index i.
    /// </summary>
    private void RefreshGrid()
    {
        int productCount = GameDiamondManager.DiamondProductCount;
        int[] productIndexes = new int[]{0, 1, 2, 3, 4, 5};

        for (int i = 0; i < productCount; ++i)
        {
            GameObject instance = GameObject.Instantiate(cellPrefab) as GameObject;
            instance.transform.SetParent(grid.transform, false);
            UIDiamondCell cell = instance.GetComponent<UIDiamondCell>();

            if (currentType == ViewType.Diamond)
            {
                cell.UpdateInformation(productIndexes[i], this);
                buttons.Add(cell.GetComponent<Button>());
            }
        }

        // Six pack cells take indexes 0 to 5 in creation order.
        for (int i = 0; i < 6; ++i)
        {
            GameObject instance = GameObject.Instantiate(packPrefab) as GameObject;
            instance.transform.SetParent(packGrid.transform, false);
            UIPackCell cell = instance.GetComponent<UIPackCell>();
            cell.Setup(i);

            buttons.Add(instance.GetComponent<Button>());
        }

        {
            // A seventh pack with index 6 is moved to sibling index 0, which makes it the child 0
            // that show, post-show and close look up.
            GameObject instance = GameObject.Instantiate(packPrefab) as GameObject;
            instance.transform.SetParent(packGrid.transform, false);
            instance.transform.SetSiblingIndex(0);
            UIPackCell cell = instance.GetComponent<UIPackCell>();
            cell.Setup(6);

            buttons.Add(instance.GetComponent<Button>());
        }

		CardCell.SetSpecialDiamondCell(this);
		NoAdsCell.SetNoAdsCell(this);
    }

	/// <summary>
	/// Buttons are disabled first so no other purchase or close starts while the sequence plays.
	/// Example: the pack call with charId 3 shows the ally's first piece ×1 plus item 1 ×135, waits
	/// for the messages, then runs the skin gain coroutine before closing.
	/// </summary>
	public IEnumerator CloseWithMessage(bool bWithUnlimitedLife, int price, bool bDiamond = true, int charId = -1)
    {
        ToggleButtonActive(false);

        // With bDiamond and no character, this shows a single reward of item 1 counted by price.
        // With bDiamond false, the coin success message shows the price instead.
        if (bDiamond && charId <= 0)
        {
            CitrusEventManager.instance.Raise(new ShowRewardEvent(1, price));
        }
        else if (bDiamond && charId > 0)
        {
            List<int> itemIds = new List<int>();
            List<int> counts = new List<int>();
            itemIds.Add(GameSkillManager.Instance.LoadAlly(charId).PieceId[0]);
            itemIds.Add(1);
            counts.Add(1);
            counts.Add(price);

            CitrusEventManager.instance.Raise(new ShowRewardEvent(itemIds, counts));
        }
        else
        {
			CitrusEventManager.instance.Raise(new ShowMessageEvent("Purchase_Coins_Success", price.ToString()));
        }

		// Polls each frame until the scene has no open message, so the next popup or the close
		// waits until the current message is dismissed.
		while (UnityScene.GetCurrentSceneWithCommonPopups().HaveMessage())
		{
			yield return null;
		}

		if (bWithUnlimitedLife)
		{
			CitrusEventManager.instance.Raise(new ShowMessageEvent("Unlimited_Life_Notice", null));

			while (UnityScene.GetCurrentSceneWithCommonPopups().HaveMessage())
			{
				yield return null;
			}
		}

		if (charId > 0)
		{
			yield return UnityScene.GetCurrentSceneWithCommonPopups().StartCoroutine(UnityScene.GetCurrentSceneWithCommonPopups().crProcessSkinGain(charId));
		}
        
		CommonPopupClose();
    }

	/// <summary>
	/// Every close path in this class, including the event handlers below, ends here; it logs the
	/// stay time and undoes the statuses set on show.
	/// </summary>
	public override void CommonPopupClose()
	{
		base.CommonPopupClose();

		Singleton<BIUtility>.Instance.ShopStayEvent(bPressPurchase, bFinishPurchase, (int)(UnbiasedTime.Instance.Now() - openTime).TotalSeconds);

		UserStatusManager.currentDiamondStatus = UserStatusManager.DiamondStatus.unknown;
        if (UserStatusManager.currentWeeklyStatus == UserStatusManager.WeeklyCardStatus.shop)
        {
            UserStatusManager.currentWeeklyStatus = UserStatusManager.WeeklyCardStatus.none;
        }

        GameObject nonAdsCell = packGrid.transform.GetChild(0).gameObject;
        if (nonAdsCell.activeInHierarchy)
        {
            nonAdsCell.GetComponent<UIPackCell>().ShowEffect(false);
        }
	}

    /// <summary>
    /// Counts the ad and stamps its time with local DateTime.Now before showing it, the same clock
    /// CanWatchAd compares against. Buttons come back after 2 seconds.
    /// </summary>
    public void WatchAd()
    {
        if (!Singleton<AdsUtility>.Instance.HaveRewarded())
        {
            CitrusEventManager.instance.Raise(new ShowMessageEvent("Internet_Unconnect_Des", null));
            return;
        }

        UserStatusManager.Instance.SetAdCoinShopTime(UserStatusManager.Instance.GetAdCoinShopTime() + 1);
        UserStatusManager.Instance.SetAdCoinShopTick(System.DateTime.Now.Ticks);

		Singleton<AdsUtility>.Instance.ShowRewarded(AdsUtility.AdLocation.CoinShop);
		Singleton<GameSoundManager>.Instance.PlaySFX(Singleton<GameSoundManager>.Instance.defaultButtonSoundName);

        ToggleButtonActive(false);
		UnityTimer.Start(this, 2.0f, () => ToggleButtonActive(true));
    }

    /// <summary>
    /// Returns false at the first failed gate, in this order: rewarded ad available, IAP value not
    /// above a config value, cleared level and login count at least their config values, ad count
    /// under the limit, and cooldown elapsed.
    /// </summary>
    public static bool CanWatchAd()
    {
        if (!Singleton<AdsUtility>.Instance.HaveRewarded())
        {
            return false;
        }

		if(UserStatusManager.Instance.GetIAPValue() > GameValueManager.Instance.GetValue(77).Value)
		{
			return false;
		}

        if(UserStatusManager.Instance.GetClearedLevel() < GameValueManager.Instance.GetValue(78).Value)
        {
			return false;
        }

		if(UserStatusManager.Instance.GetAccumulateLogin() < GameValueManager.Instance.GetValue(79).Value)
		{
		   return false;
		}

        int adLimit;
        // Players with zero purchases use one config limit and players with purchases use another.
        if (UserStatusManager.Instance.GetIAPCount() == 0)
        {
            adLimit = GameValueManager.Instance.GetValue(80).Value;
        }
        else
        {
            adLimit = GameValueManager.Instance.GetValue(117).Value;
        }

		if (UserStatusManager.Instance.GetAdCoinShopTime() >= adLimit)
		{
			return false;
		}

        // Rebuilds the last ad time from stored ticks; a stored 0 gives the minimum date, so the
        // cooldown has passed. Example: a last ad at 10:00 with a configured 30 minutes gives
        // 10:30, so at 10:20 the check fails.
        DateTime lastAdTime = new DateTime().AddTicks(UserStatusManager.Instance.GetAdCoinShopTick());
        lastAdTime = lastAdTime.AddMinutes(GameValueManager.Instance.GetValue(81).Value);

        if (lastAdTime.CompareTo(System.DateTime.Now) > 0) // still not pass
        {
            return false;
        }
        
        return true;
    }

	/// <summary>
	/// WatchAd changed the count and time, so the ad group is evaluated again when the ad finishes.
	/// </summary>
	void OnAdCoinShopFinishEvent(AdCoinShopFinishEvent e)
	{
		bool canWatchAd = CanWatchAd();
		
		adGroup.SetActive(canWatchAd);
		
		if (canWatchAd)
		{
			Singleton<BIUtility>.Instance.PreWatchAd("coin_empty");
		}
	}

    public void OnPressQuestionMark()
    {
        CitrusEventManager.instance.Raise(new ShowWeeklyCardSaleEvent(UIWeeklyCardSaleView.ViewMode.WeeklyCard));
    }

    /// <summary>
    /// The card reward, unlimited view and no-ads purchase events all end the shop through the same
    /// close path.
    /// </summary>
    private void OnCardRewardPostCloseEvent(CardRewardPostCloseEvent e)
    {
        CommonPopupClose();
    }

    private void OnCloseUnlimitedViewEvent(CloseUnlimitedViewEvent e)
    {
        CommonPopupClose();
    }

    private void OnFinishNoAdsPurchaseEvent(FinishNoAdsPurchaseEvent e)
    {
        CommonPopupClose();
    }

    public void OnRestore()
    {
    }
}
