/*
 * Runs the level-failed popup. Show fills the level labels, uses CanWatchAd to choose between the
 * normal and ad-offer layouts, records fail statistics and spawns a pack offer under bottomAnchor,
 * with buttons left off until MoveInComplete. Starting again goes through OnStartLevel and
 * TryStartLevel. These retry when enough lives or tickets exist; otherwise they open the
 * restore-life view, and bPendingStart makes the return from that view retry once. WatchAd and
 * OnFreeCoin show rewarded ads and turn buttons back on after a two-second timer. Close and Retry
 * both end in base.Close plus a GameMain coroutine.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using PelviRio;

public class UIFailView : UIMoveAnimationView {

	public List<Sprite> TipSprites;
	public Image TipImage;

	public Text Message;

	[SerializeField] Text LoseComment;
	[SerializeField]
	Text LoseCommentAd;
	public GameObject normalGroup;
	public GameObject adGroup;
	public GameObject freeCoinGroup;
	public GameObject bottomGroup;

	/// <summary>
	/// Show instantiates one copy of packPrefab as a child of bottomAnchor on every call.
	/// </summary>
	public GameObject packPrefab;
	public Transform bottomAnchor;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

	}

	/// <summary>
	/// Listeners are added here and removed in OnDisable as a pair, so only an enabled view reacts
	/// to restore-life and extra-hammer events.
	/// </summary>
	void OnEnable()
	{
		CitrusEventManager.instance.AddListener<RestoreLifePostCloseEvent>(this.OnRestoreLifePostCloseEvent);
        CitrusEventManager.instance.AddListener<AdExtraHammerFinishEvent>(this.OnAdExtraHammerFinishEvent);
    }

	void OnDisable()
	{
		CitrusEventManager.instance.RemoveListener<RestoreLifePostCloseEvent>(this.OnRestoreLifePostCloseEvent);
        CitrusEventManager.instance.RemoveListener<AdExtraHammerFinishEvent>(this.OnAdExtraHammerFinishEvent);
    }

	/// <summary>
	/// Set by OnStartLevel when the start was refused and the restore-life view was opened;
	/// consumed by OnRestoreLifePostCloseEvent.
	/// </summary>
	bool bPendingStart = false;
	private void OnRestoreLifePostCloseEvent(RestoreLifePostCloseEvent e)
	{
		if (bPendingStart)
			TryStartLevel ();
		// Cleared even when the retry fails, so a second refusal leaves the player on this view
		// instead of looping back into the restore-life view.
		bPendingStart = false;
	}

	/// <summary>
	/// When GameLevelManager.FreeHammer is set, the close waits for the FreeHammer confirmation and
	/// runs only from its callback; otherwise it closes at once.
	/// </summary>
	public override void Close()
	{
		if (GameLevelManager.Instance.FreeHammer)
		{
			CitrusEventManager.instance.Raise(new ShowConfirmationEvent(string.Empty, delegate () {
                DidClose();
            }, UIConfirmation.Type.FreeHammer));
		}
		else
		{
			DidClose();
		}
		
	}


    private void DidClose()
    {
        // Buttons go off first so nothing can be pressed during the close animation or the return
        // to loading.
        ToggleButtonActive(false);
        CitrusEventManager.instance.Raise (new PuzzleOverlayShowEvent (false, true, true, false));
        GameTutorialMain.Instance.RemoveAllOveride();

        base.Close ();
        // The coroutine runs on GameMain rather than on this view, so it does not depend on this
        // view's object staying active after base.Close.
        GameMain.Instance.StartCoroutine (GameMain.Instance.crReturnToLoading ());
    }

	public override void Show()
	{
		Singleton<AdsUtility>.Instance.HideBanner ();
		// Shows the next unplayed level, e.g. a cleared level of 12 gives "Level 13"; both labels
		// get the same text.
		LoseComment.text = "Level " + (UserStatusManager.Instance.GetClearedLevel () + 1).ToString ();
		LoseCommentAd.text = "Level " + (UserStatusManager.Instance.GetClearedLevel () + 1).ToString ();

		bool adGroupState = CanWatchAd ();
		normalGroup.SetActive (!adGroupState);
		adGroup.SetActive (adGroupState);

		freeCoinGroup.SetActive (UIDiamondView.CanWatchAd ());

		// The coin_empty pre-watch hit is logged only when the free-coin offer is visible in the
		// normal layout, not in the ad layout.
		if (normalGroup.activeSelf && freeCoinGroup.activeSelf) {
			Singleton<BIUtility>.Instance.PreWatchAd ("coin_empty");
		}

		base.Show ();

		ToggleButtonActive(false);



		// Both fail counters rise once per Show, so every display of this view counts as one
		// failure.
		UserStatusManager.Instance.SetTotalFailTime(UserStatusManager.Instance.GetTotalFailTime() + 1);
		UserStatusManager.Instance.IncreaseFailTime ();
		Singleton<BIUtility>.Instance.LevelLifeTime();
		Singleton<BIUtility>.Instance.UpdateProfile ();
        if (UserItemManager.Instance.GetCount((int)TYPEITEM.Life) <= 0)
        {
            UserStatusManager.Instance.SetOutOfLifeTime(UserStatusManager.Instance.GetOutOfLifeTime() + 1);
            Singleton<BIUtility>.Instance.OutOfLife();
        }

		int index = UserStatusManager.Instance.FindNextValidPack ();
		GameObject result = GameObject.Instantiate (packPrefab, bottomAnchor, false) as GameObject;
		UIPackCell cell = result.GetComponent<UIPackCell> ();
		cell.Setup (index);
		cell.ResetNoAds ();
		UIImageUpdate update = cell.GetComponent<UIImageUpdate> ();
		if (cell != null && cell.GetPackIndex() < 6)
		{
			// när pack ska se ut som i special
			update.UpdateSpecialImage(0);
		}
		else
		{
			update.UpdateImage (0);
		}

	}

	/// <summary>
	/// Turns back on the buttons that Show left disabled and reveals bottomGroup.
	/// </summary>
	public void MoveInComplete()
	{
		GameMain.Instance.PlayLoseSound ();
		ToggleButtonActive(true);
		bottomGroup.SetActive (true);
	}

	/// <summary>
	/// Calls base.Close directly so a retry never passes through this class's FreeHammer
	/// confirmation, then restarts the level through GameMain's crRetryLevel coroutine.
	/// </summary>
	public void Retry()
	{
		Singleton<AdsUtility>.Instance.UpdateBannerInfo ();
		CitrusEventManager.instance.Raise (new PuzzleOverlayShowEvent (false, true, true, false));
		ToggleButtonActive(false);
        GameTutorialMain.Instance.RemoveAllOveride();

        base.Close(); // inte close() 

		GameMain.Instance.StartCoroutine(GameMain.Instance.crRetryLevel());
	}


	public bool IsActive()
	{
		return Mask.activeInHierarchy;
	}

	public void UpdateUI(int index)
	{

	}


    // Revive

    public void OnStartLevel()
	{
		// A refused start remembers the request and opens the restore-life view; that view's close
		// event then calls TryStartLevel once more.
		if (TryStartLevel () == false) {

			bPendingStart = true;
			GameMain.Instance.ShowRestoreLifeView (null);
		}


	}

	bool TryStartLevel()
	{
		int cost = GameValueManager.Instance.GetValue (34).Value;

		bool bCanStart = false;
		// A SpecialLevel above 0 needs at least one ticket. Normal levels need unlimited stamina
		// or a life count of at least cost (game value 34), e.g. cost 1 with 0 lives refuses.
		// Nothing is deducted here.
		if (GameLevelManager.Instance.SpecialLevel > 0)
		{
			bCanStart = UserStatusManager.Instance.GetChristmasTicket() > 0; 
		}
		else
		{
			bCanStart = UserStatusManager.Instance.HaveUnlimitedStamina() || UserItemManager.Instance.GetCount ((int)TYPEITEM.Life) >= cost;
		}

		if (bCanStart) {
			Retry ();
			Singleton<BIUtility>.Instance.StartGame (2);
		}

		return bCanStart;
	}
    public void WatchAd()
    {
        if (!Singleton<AdsUtility>.Instance.HaveRewarded())
        {
			CitrusEventManager.instance.Raise(new ShowMessageEvent("Internet_Unconnect_Des"));
            return;
        }
        // The watch count and local-clock tick stored here feed the watchLimit and oneAdLimit
        // checks in CanWatchAd.
        UserStatusManager.Instance.SetAdFreeHammerTime(UserStatusManager.Instance.GetAdFreeHammerTime() + 1);
        UserStatusManager.Instance.SetAdFreeHammerTick(System.DateTime.Now.Ticks);
        Singleton<AdsUtility>.Instance.ShowRewarded(AdsUtility.AdLocation.FailPass);
        Singleton<GameSoundManager>.Instance.PlaySFX(Singleton<GameSoundManager>.Instance.defaultButtonSoundName);
        ToggleButtonActive(false);
        // After two seconds the normal layout is forced on and the ad and free-coin offers are
        // hidden, whatever the ad outcome.
        UnityTimer.Start(this,2,
            delegate()
            {
                normalGroup.SetActive(true);
                freeCoinGroup.SetActive(false);
                adGroup.SetActive(false);
                ToggleButtonActive(true);
            });
        
    }

    public void OnFreeCoin()
    {
        freeCoinGroup.SetActive(false);

        if (!Singleton<AdsUtility>.Instance.HaveRewarded())
        {
			CitrusEventManager.instance.Raise(new ShowMessageEvent("Internet_Unconnect_Des"));
            return;
        }
        UserStatusManager.Instance.SetAdCoinShopTime(UserStatusManager.Instance.GetAdCoinShopTime() + 1);
        UserStatusManager.Instance.SetAdCoinShopTick(System.DateTime.Now.Ticks);
        Singleton<AdsUtility>.Instance.ShowRewarded(AdsUtility.AdLocation.CoinShop);
        Singleton<GameSoundManager>.Instance.PlaySFX(Singleton<GameSoundManager>.Instance.defaultButtonSoundName);
        ToggleButtonActive(false);
        UnityTimer.Start(this, 2,
            delegate()
            {
                ToggleButtonActive(true);
            }
            );
    }

    /// <summary>
    /// Checks in order: ad loaded, then item 401 count, then limits from game values 92 to 96 when
    /// the IAP count is zero and 97 to 101 otherwise. The first failing check returns false, and
    /// the pre-watch hit is logged only when all checks pass.
    /// </summary>
    bool CanWatchAd()
    {
        if (!Singleton<AdsUtility>.Instance.HaveRewarded())
        {
            // Ad not ready
            return false;
        }

        if (UserItemManager.Instance.GetCount(401) > 3)
        {
            // already having more than 3 hammers
            return false;
        }

        int iapLimit;
        int levelLimit;
        int loginLimit;
        int watchLimit;
        int oneAdLimit;
        if (UserStatusManager.Instance.GetIAPCount() == 0)
        {
            iapLimit = GameValueManager.Instance.GetValue(92).Value;
            levelLimit = GameValueManager.Instance.GetValue(93).Value;
            loginLimit = GameValueManager.Instance.GetValue(94).Value;
            watchLimit = GameValueManager.Instance.GetValue(95).Value;
            oneAdLimit = GameValueManager.Instance.GetValue(96).Value;
        }
        else
        {
            iapLimit = GameValueManager.Instance.GetValue(97).Value;
            levelLimit = GameValueManager.Instance.GetValue(98).Value;
            loginLimit = GameValueManager.Instance.GetValue(99).Value;
            watchLimit = GameValueManager.Instance.GetValue(100).Value;
            oneAdLimit = GameValueManager.Instance.GetValue(101).Value;
        }

        if (UserStatusManager.Instance.GetIAPValue() > iapLimit)
        {
            return false;
        }

        if (UserStatusManager.Instance.GetClearedLevel() < levelLimit)
        {
            return false;
        }

        if (UserStatusManager.Instance.GetAccumulateLogin() < loginLimit)
        {
            return false;
        }

        // watchLimit counts WatchAd calls, e.g. 3 watches against a limit of 3 disables the offer.
        if (UserStatusManager.Instance.GetAdFreeHammerTime() >= watchLimit)
        {
            return false;
        }

        // Even values of AdsUtility.totalFailTime, not the UserStatusManager counter, block the
        // offer.
        if (Singleton<AdsUtility>.Instance.totalFailTime % 2 == 0)
        {
            return false;
        }

        System.DateTime sender;
        // Cooldown: the stored tick plus oneAdLimit minutes must not lie in the future, e.g. a
        // watch at 10:00 with 30 minutes blocks until 10:30.
        sender = System.DateTime.MinValue.AddTicks(UserStatusManager.Instance.GetAdFreeHammerTick()).AddMinutes(oneAdLimit);
        if (sender.CompareTo(System.DateTime.Now) > 0)
        {
            return false;
        }
        Singleton<BIUtility>.Instance.PreWatchAd("level_fail");
        return true;
    }
    private void OnAdExtraHammerFinishEvent(AdExtraHammerFinishEvent e)
    {
        OnStartLevel();
    }
}
