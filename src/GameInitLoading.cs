/*
 * Runs the home/loading screen. On the first visit in a run it creates startup prefabs, waits for
 * the asset download, and sets up data, network, pools and event flags. It then shows the home UI
 * and starts crProcessPopups, which shows startup popups one at a time and only then enables the
 * play buttons. Popup views are created lazily by properties that either load an asset path once
 * or spawn from a pool, always parented under root. Other code opens views by raising
 * CitrusEventManager events; OnEnable and OnDisable add and remove those listeners in matching
 * pairs. Shared flags include isFirstTime, bDealingIAPs, bPendingStart and popupLayerCount.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;
using PelviRio;
using Facebook.Unity;

public class GameInitLoading : UnitySceneWithCommonPopups
{
	/// <summary>
	/// Cached instance for Instance; it is filled on the first lookup that finds an object.
	/// </summary>
	private static GameInitLoading mSelf;

	/// <summary>
	/// Looks the object up with FindObjectOfType only while the cache is null, so it returns null
	/// when no GameInitLoading is in the loaded scene.
	/// </summary>
	static public GameInitLoading Instance
	{
		get
		{
			if (mSelf == null)
				mSelf = FindObjectOfType<GameInitLoading>();

			return mSelf;
		}
	}
	[SerializeField]
	private GameObject LoadingAnim;

	[SerializeField]
	private GameObject LoadingInfo;

	[SerializeField]
	private Button JumpToNextScene1;
	[SerializeField]
	private Button JumpToNextScene2;
	/// <summary>
	/// The play button in use: JumpToNextScene1 when no level is cleared, otherwise
	/// JumpToNextScene2. ShowGameStart and UpdatePlayLabel reassign it, and TryStartLevel disables
	/// it.
	/// </summary>
	private Button JumpToNextScene;

	[SerializeField]
	private Button SpecialLevelButton;
	[SerializeField]
	private GameObject SpecialLevelBanner;

	[SerializeField]
	private GameObject Content;

	[SerializeField]
	private GameObject LoadingBar;
	[SerializeField]
	private GameObject LoadingBG;
	[SerializeField]
	private Text LoadingTxt;

	[SerializeField]
	private Text SpecialEventText;
	[SerializeField]
	private GameObject SpecialFinger;

	[SerializeField]
	private RectTransform ShopButton;

	[SerializeField]
	private RectTransform SettingButton;

	[SerializeField]
	private RectTransform TeamButton;

	[SerializeField]
	private GameObject SpinPrefab;

	/// <summary>
	/// Assigned in the inspector. TryStartLevel hides it, and StartToUpdatePackSale starts its
	/// updates once the level threshold is reached.
	/// </summary>
	public UIPackSale PackSaleButton;
    #region ffff
    public Transform root;
    public Transform matchWidthRoot;
	/// <summary>
	/// Instantiated only in Awake on the first visit, so each prefab is created once per run, not
	/// on every return to this scene.
	/// </summary>
	public List<GameObject> prefabs;

	public UILoadingTheme loadingTheme;
	/// <summary>
	/// Set when OnStartLevel could not start a level and opened the restore-life view.
	/// OnRestoreLifePostCloseEvent retries once and then clears it.
	/// </summary>
	private bool bPendingStart;

	/// <summary>
	/// Net count of input-block layers, raised by +1 and -1 UpdatePopupLayerCount events and
	/// clamped at zero. HaveNoPopups and the like-button events read it.
	/// </summary>
	private int popupLayerCount;

	[HideInInspector]
	public bool bDealingIAPs;

	/// <summary>
	/// Seconds into the current loading-dots cycle. Update adds deltaTime to it and resets it after
	/// 1.5 s.
	/// </summary>
	private float mLoadingTxtBarCounter;

	/// <summary>
	/// Copied from the static UserStatusManager.bFirstTimeInLoading in Awake. It gates the
	/// download, initialisation and loading-text paths.
	/// </summary>
	bool isFirstTime = true;

	protected override void Awake()
	{
		// The static flag is cleared right after it is read. Because a static field outlives scene
		// loads, only the first load in a run takes the loading path.
		isFirstTime = UserStatusManager.bFirstTimeInLoading;
		UserStatusManager.bFirstTimeInLoading = false;

		if (isFirstTime == true)
		{
			for (int i = 0; i < prefabs.Count; ++i)
			{
				Instantiate(prefabs[i]);
			}
		}
		else
		{
			// On a return visit nothing is being downloaded, so the loading background is hidden
			// at once.
			LoadingBG.SetActive(false);
		}

        base.Awake();

		// Tall-screen layout. For 2400x1080 the ratio is 2.22, which is above 2.1, so Content
		// shrinks by 100 units, moves down 50 and the three buttons move up to y=150. For
		// 1920x1080 the ratio is 1.78 and nothing changes.
		if ((float)Screen.height / (float)Screen.width > 2.1f)
		{
			RectTransform rect = Content.GetComponent<RectTransform>();
			rect.sizeDelta = new Vector2(0f, -100f);
			rect.anchoredPosition = new Vector2(0f,-50);
			ShopButton.anchoredPosition = new Vector2(0f, 150);
			SettingButton.anchoredPosition = new Vector2(0f, 150);
			TeamButton.anchoredPosition = new Vector2(0f, 150);
		}

		UpdateImageQuality();
	}

	private void Start()
	{
		AdsUtility.Instance.HideBanner();

		RewardUtility.Instance.GetReward();

	    // The bar and download start 2 s after Start and only on the first visit. Update animates
	    // the text only while LoadingBar is active, and UpdateUI waits on IsDownloadEnd in the
	    // meantime.
	    UnityTimer.Start(this, 2f, () =>
	    {
            if (isFirstTime == true)
            {
				LoadingBar.SetActive(true);
				LoadingTxt.gameObject.SetActive(true);
                BIUtility.Instance.StartLoading();
                GameAssetManager.Instance.StartDownloading();
            }
        });


		// Runs on every visit. On return visits it skips straight to the ticket count and the home
		// UI.
		StartCoroutine(UpdateUI());
	}

	private void OnEnable()
	{
        CitrusEventManager.instance.AddListener<FacebookLogInEvent>(OnFacebookLogInEvent);
		CitrusEventManager.instance.AddListener<FacebookLogOutEvent>(OnFacebookLogOutEvent);
		CitrusEventManager.instance.AddListener<ShowRewardEvent>(OnShowRewardEvent);
		CitrusEventManager.instance.AddListener<BlockUserInput>(OnBlockUserInput);
		CitrusEventManager.instance.AddListener<ShowDiamondEvent>(OnShowDiamondEvent);
		CitrusEventManager.instance.AddListener<RestoreLifePostCloseEvent>(OnRestoreLifePostCloseEvent);
		CitrusEventManager.instance.AddListener<ShowMessageEvent>(OnShowMessageEvent);
		CitrusEventManager.instance.AddListener<ShowFeedbackEvent>(OnShowFeedbackEvent);

		CitrusEventManager.instance.AddListener<DiamondPurchaseSucceedEvent>(OnDiamondPurchaseSucceedEvent);

		CitrusEventManager.instance.AddListener<ShowConfirmationEvent>(OnShowConfirmationEvent);
		CitrusEventManager.instance.AddListener<UpdateLevelEvent>(OnUpdateLevelEvent);
		CitrusEventManager.instance.AddListener<ShowWeeklyCardSaleEvent>(OnShowWeeklyCardSaleEvent);
		CitrusEventManager.instance.AddListener<ShowPackSaleEvent>(OnShowPackSaleEvent);


		CitrusEventManager.instance.AddListener<ShowCardRewardEvent>(OnShowCardRewardEvent);
		CitrusEventManager.instance.AddListener<CardRewardPostCloseEvent>(OnCardRewardPostCloseEvent);
		CitrusEventManager.instance.AddListener<FinishNoAdsPurchaseEvent>(OnFinishNoAdsPurchaseEvent);

		CitrusEventManager.instance.AddListener<UpdatePopupLayerCount>(OnUpdatePopupLayerCount);
		CitrusEventManager.instance.AddListener<ShowRewardViewEvent>(OnShowRewardViewEvent);
		CitrusEventManager.instance.AddListener<ShowUnlimitedViewEvent>(OnShowUnlimitedViewEvent);
		CitrusEventManager.instance.AddListener<CloseUnlimitedViewEvent>(OnCloseUnlimitedViewEvent);
		CitrusEventManager.instance.AddListener<UpdateTicketEvent>(OnUpdateTicketEvent);
		CitrusEventManager.instance.AddListener<ShowTermsView>(OnShowTermsView);

		CitrusEventManager.instance.AddListener<ShowInputViewEvent>(OnShowInputView);
        CitrusEventManager.instance.AddListener<ShowTipsViewEvent>(OnShowTipsViewEvent);

		CitrusEventManager.instance.AddListener<UpdatePackSaleEvent>(OnUpdatePackSaleEvent);
	}

	private void OnDisable()
	{
		CitrusEventManager.instance.RemoveListener<FacebookLogInEvent>(OnFacebookLogInEvent);
		CitrusEventManager.instance.RemoveListener<FacebookLogOutEvent>(OnFacebookLogOutEvent);
		CitrusEventManager.instance.RemoveListener<ShowRewardEvent>(OnShowRewardEvent);
		CitrusEventManager.instance.RemoveListener<BlockUserInput>(OnBlockUserInput);
		CitrusEventManager.instance.RemoveListener<ShowDiamondEvent>(OnShowDiamondEvent);
		CitrusEventManager.instance.RemoveListener<RestoreLifePostCloseEvent>(OnRestoreLifePostCloseEvent);
		CitrusEventManager.instance.RemoveListener<ShowMessageEvent>(OnShowMessageEvent);
		CitrusEventManager.instance.RemoveListener<ShowFeedbackEvent>(OnShowFeedbackEvent);

		CitrusEventManager.instance.RemoveListener<DiamondPurchaseSucceedEvent>(OnDiamondPurchaseSucceedEvent);

		CitrusEventManager.instance.RemoveListener<ShowConfirmationEvent>(OnShowConfirmationEvent);
		CitrusEventManager.instance.RemoveListener<UpdateLevelEvent>(OnUpdateLevelEvent);
		CitrusEventManager.instance.RemoveListener<ShowWeeklyCardSaleEvent>(OnShowWeeklyCardSaleEvent);
		CitrusEventManager.instance.RemoveListener<ShowPackSaleEvent>(OnShowPackSaleEvent);


		CitrusEventManager.instance.RemoveListener<ShowCardRewardEvent>(OnShowCardRewardEvent);
		CitrusEventManager.instance.RemoveListener<CardRewardPostCloseEvent>(OnCardRewardPostCloseEvent);
		CitrusEventManager.instance.RemoveListener<FinishNoAdsPurchaseEvent>(OnFinishNoAdsPurchaseEvent);

		CitrusEventManager.instance.RemoveListener<UpdatePopupLayerCount>(OnUpdatePopupLayerCount);
		CitrusEventManager.instance.RemoveListener<ShowRewardViewEvent>(OnShowRewardViewEvent);
		CitrusEventManager.instance.RemoveListener<ShowUnlimitedViewEvent>(OnShowUnlimitedViewEvent);
		CitrusEventManager.instance.RemoveListener<CloseUnlimitedViewEvent>(OnCloseUnlimitedViewEvent);
		CitrusEventManager.instance.RemoveListener<UpdateTicketEvent>(OnUpdateTicketEvent);
		CitrusEventManager.instance.RemoveListener<ShowTermsView>(OnShowTermsView);

		CitrusEventManager.instance.RemoveListener<ShowInputViewEvent>(OnShowInputView);
		CitrusEventManager.instance.RemoveListener<ShowTipsViewEvent>(OnShowTipsViewEvent);

		CitrusEventManager.instance.RemoveListener<UpdatePackSaleEvent>(OnUpdatePackSaleEvent);
	}
    #endregion

	private GameObject _settingView;
	private GameObject _diamondView;
	private GameObject _commonPopupView;
	private GameObject _restoreLifeView;
	private GameObject _finishAllLevelView;
	private GameObject _teamView;
	private GameObject _versionView;
	private GameObject _blockInputView;
	private GameObject _inputView;
	private GameObject _tipsView;
	private GameObject _feedbackView;
	private GameObject _syncView;
	private GameObject _confirmationView;
	private GameObject _welcomebackView;
	private GameObject _unlimitedView;
	private GameObject _sunflowerEnterView;
	private GameObject _chickEnterView;
	private GameObject _chickEnterCompleteView;
	private GameObject _restoreTicketView;
	private GameObject _restoreBadgeView;
	private GameObject _weeklyCardSaleView;
	private GameObject _packSaleView;
	private GameObject _cardRewardView;
	private GameObject _cardRenewView;
	private GameObject _termsView;
	private GameObject _doubleCoinView;
	private GameObject _fbConnectView;
	private GameObject _rewardView;

    #region ffff
    private GameObject SettingView
	{
		get
		{
			if (_settingView == null)
			{
				_settingView = GameAssetManager.LoadGameObject("UI/Menu/SettingView", false);
				TransformUtility.SetParent(_settingView.transform, root, false);
			}
			return _settingView;
		}
	}

	private GameObject DiamondView
	{
		get
		{
			if (_diamondView == null || !PoolBoss.IsActive(_diamondView))
			{
				_diamondView = PoolManager.Spawn("DiamondView", Vector3.zero, Quaternion.identity).gameObject;
				TransformUtility.SetParent(_diamondView.transform, root, false);
			}
			return _diamondView;
		}
	}

	private GameObject CommonPopupView
	{
		get
		{
			if (_commonPopupView == null || !PoolBoss.IsActive(_commonPopupView))
			{
				_commonPopupView = PoolManager.Spawn("CommonPopUpView", Vector3.zero, Quaternion.identity).gameObject;
				TransformUtility.SetParent(_commonPopupView.transform, root, false);
			}
			return _commonPopupView;
		}
	}

	private GameObject RestoreLifeView
	{
		get
		{
			if (_restoreLifeView == null || !PoolBoss.IsActive(_restoreLifeView))
			{
				_restoreLifeView = PoolManager.Spawn("RestoreLifeView", Vector3.zero, Quaternion.identity).gameObject;
				TransformUtility.SetParent(_restoreLifeView.transform, root, false);
			}
			return _restoreLifeView;
		}
	}

	private GameObject FinishAllLevelView
	{
		get
		{
			if (_finishAllLevelView == null)
			{
				_finishAllLevelView = GameAssetManager.LoadGameObject("UI/Menu/FinishAllLevelView", false);
				TransformUtility.SetParent(_finishAllLevelView.transform, root, false);
			}
			return _finishAllLevelView;
		}
	}

	private GameObject TeamView
	{
		get
		{
			if (_teamView == null)
			{
				_teamView = GameAssetManager.LoadGameObject("UI/Menu/TeamView", false);
				TransformUtility.SetParent(_teamView.transform, root, false);
			}
			return _teamView;
		}
	}

	private GameObject VersionView
	{
		get
		{
			if (_versionView == null)
			{
				_versionView = GameAssetManager.LoadGameObject("UI/Menu/VersionView", false);
				TransformUtility.SetParent(_versionView.transform, root, false);
			}
			return _versionView;
		}
	}

	private GameObject BlockInputView
	{
		get
		{
			if (_blockInputView == null)
			{
				_blockInputView = GameAssetManager.LoadGameObject("UI/Menu/BlockInputShield", false);
				TransformUtility.SetParent(_blockInputView.transform, root, false);
			}
			return _blockInputView;
		}
	}

	private GameObject InputView
	{
		get
		{
			if (_inputView == null)
			{
				_inputView = GameAssetManager.LoadGameObject("UI/Menu/InputView", false);
				TransformUtility.SetParent(_inputView.transform, root, false);
			}
			return _inputView;
		}
	}

	private GameObject TipsView
	{
		get
		{
			if (_tipsView == null)
			{
				_tipsView = GameAssetManager.LoadGameObject("UI/Menu/TipsView", false);
				TransformUtility.SetParent(_tipsView.transform, root, false);
			}
			return _tipsView;
		}
	}

	private GameObject FeedbackView
	{
		get
		{
			if (_feedbackView == null)
			{
				_feedbackView = GameAssetManager.LoadGameObject("UI/Menu/FeedbackView", false);
				TransformUtility.SetParent(_feedbackView.transform, root, false);
			}
			return _feedbackView;
		}
	}

	private GameObject SyncView
	{
		get
		{
			if (_syncView == null)
			{
				_syncView = GameAssetManager.LoadGameObject("UI/Menu/SyncView", false);
				TransformUtility.SetParent(_syncView.transform, root, false);
			}
			return _syncView;
		}
	}

    private GameObject ConfirmationView
	{
		get
		{
			if (_confirmationView == null || !PoolBoss.IsActive(_confirmationView))
			{
				_confirmationView = PoolManager.Spawn("ConfirmationView", Vector3.zero, Quaternion.identity).gameObject;
				TransformUtility.SetParent(_confirmationView.transform, root, false);
			}
			return _confirmationView;
		}
	}

	private GameObject WelcomebackView
	{
		get
		{
			if (_welcomebackView == null)
			{
				_welcomebackView = GameAssetManager.LoadGameObject("UI/Menu/WelcomebackView", false);
				TransformUtility.SetParent(_welcomebackView.transform, root, false);
			}
			return _welcomebackView;
		}
	}

	private GameObject UnlimitedView
	{
		get
		{
			if (_unlimitedView == null)
			{
				_unlimitedView = GameAssetManager.LoadGameObject("UI/Menu/UnlimitedView", false);
				TransformUtility.SetParent(_unlimitedView.transform, root, false);
				_unlimitedView.SetActive(false);
			}
			return _unlimitedView;
		}
	}

	private GameObject SunFlowerEnterView
	{
		get
		{
			if (_sunflowerEnterView == null)
			{
				_sunflowerEnterView = GameAssetManager.LoadGameObject("UI/Menu/SunflowerEnterView", false);
				TransformUtility.SetParent(_sunflowerEnterView.transform, root, false);
			}

			return _sunflowerEnterView;
		}
	}

	private GameObject ChickEnterView
	{
		get
		{
			if (_chickEnterView == null)
			{
				_chickEnterView = GameAssetManager.LoadGameObject("UI/Menu/ChickEnterView", false);
				TransformUtility.SetParent(_chickEnterView.transform, root, false);
			}

			return _chickEnterView;
		}
	}


    private GameObject ChickEnterCompleteView
    {
        get
        {
            if (_chickEnterCompleteView == null)
            {
                _chickEnterCompleteView = GameAssetManager.LoadGameObject("UI/Menu/ChickEnterViewComplete", false);
                TransformUtility.SetParent(_chickEnterCompleteView.transform, root, false);
            }

            return _chickEnterCompleteView;
        }
    }

    private GameObject RestoreTicketView
	{
		get
		{
			if (_restoreTicketView == null)
			{
				_restoreTicketView = GameAssetManager.LoadGameObject("UI/Menu/RestoreTicketView", false);
				TransformUtility.SetParent(_restoreTicketView.transform, root, false);
			}

			return _restoreTicketView;
		}
	}

	private GameObject RestoreBadgeView
	{
		get
		{
			if (_restoreBadgeView == null)
			{
				_restoreBadgeView = GameAssetManager.LoadGameObject("UI/Menu/RestoreBadgeView", false);
				TransformUtility.SetParent(_restoreBadgeView.transform, root, false);
			}

			return _restoreBadgeView;
		}
	}

	private GameObject WeeklyCardSaleView
	{
		get
		{
			if (_weeklyCardSaleView == null)
			{
				_weeklyCardSaleView = GameAssetManager.LoadGameObject("UI/Menu/WeeklyCardSaleView", false);
				TransformUtility.SetParent(_weeklyCardSaleView.transform, root, false);
				_weeklyCardSaleView.SetActive(false);
			}

			return _weeklyCardSaleView;
		}
	}

	private GameObject PackSaleView
	{
		get
		{
			if (_packSaleView == null)
			{
				_packSaleView = GameAssetManager.LoadGameObject("UI/Menu/PackSaleView", false);
				TransformUtility.SetParent(_packSaleView.transform, root, false);
				_packSaleView.SetActive(false);
			}

			return _packSaleView;
		}
	}



	private GameObject CardRewardView
	{
		get
		{
			if (_cardRewardView == null)
			{
				_cardRewardView = GameAssetManager.LoadGameObject("UI/Menu/CardRewardView", false);
				TransformUtility.SetParent(_cardRewardView.transform, root, false);
			}

			return _cardRewardView;
		}
	}

	private GameObject CardRenewView
	{
		get
		{
			if (_cardRenewView == null)
			{
				_cardRenewView = GameAssetManager.LoadGameObject("UI/Menu/CardRenewView", false);
				TransformUtility.SetParent(_cardRenewView.transform, root, false);
			}
			return _cardRenewView;
		}
	}

	private GameObject TermsView
	{
		get
		{
			if (_termsView == null)
			{
				_termsView = GameAssetManager.LoadGameObject("UI/Menu/TermsView", false);
				TransformUtility.SetParent(_termsView.transform, root, false);
			}
			return _termsView;
		}
	}

	private GameObject DoubleCoinView
	{
		get
		{
			if (_doubleCoinView == null)
			{
				_doubleCoinView = GameAssetManager.LoadGameObject("UI/Menu/DoubleCoinView", false);
				TransformUtility.SetParent(_doubleCoinView.transform, root, false);
			}
			return _doubleCoinView;
		}
	}

	private GameObject FBConnectView
	{
		get
		{
			if (_fbConnectView == null)
			{
				_fbConnectView = GameAssetManager.LoadGameObject("UI/Menu/FBConnectView", false);
				TransformUtility.SetParent(_fbConnectView.transform, root, false);
			}

			return _fbConnectView;
		}
	}

	private GameObject RewardView
	{
		get
		{
			if (_rewardView == null)
			{
				_rewardView = GameAssetManager.LoadGameObject("UI/Menu/RewardView", false);
				TransformUtility.SetParent(_rewardView.transform, root, false);

			}

			return _rewardView;
		}
	}
	#endregion
	public bool IsFirstTime()
	{
		return isFirstTime;
	}

	//for performance check
	void UpdateImageQuality()
	{
		//Low-end
		bool isLow = false;
		// systemMemorySize is in megabytes, so values below 300 set GameUtility.isLowMemory. For
		// example, 256 gives true and 1024 gives false.
		int MBEM = SystemInfo.systemMemorySize;

		GameDebug.Log("ANDROID MEMORY SIZE: " + MBEM);

		if (MBEM < 300)
		{
			isLow = true;
		}

		GameUtility.isLowMemory = isLow;
	}

	private void Update()
	{
		// Loading text is only animated on the first visit. Once the text equals "Done!", the
		// outer check stops all further updates.
		if (isFirstTime == false)
			return;

		if (LoadingBar.activeSelf && LoadingTxt.text != "Done!")
		{
			string state = string.Empty;
			// Maps the asset manager's bundle state to a label. A state not listed leaves the
			// label empty, so only dots are shown.
			switch (GameAssetManager.Instance.GetBundleLoadingState())
			{
				case GameAssetManager.BundleLoadingState.None:
					state = "Checking Update";
					break;
				case GameAssetManager.BundleLoadingState.VersionMapLoaded:
					state = "Updating";
					break;
				case GameAssetManager.BundleLoadingState.BundleTableLoaded:
					state = "Loading";
					break;
				case GameAssetManager.BundleLoadingState.Done:
					state = "Done!";
					break;
			}

			if (state.Equals("Done!") == false)
			{
				// Dot count follows the counter: up to 0.5 s one dot, 0.5–1 s two, 1–1.5 s three,
				// and above 1.5 s the counter resets with the text left unchanged for that frame.
				// At 0.7 s in the VersionMapLoaded state the text is "Updating . .".
				if (mLoadingTxtBarCounter > 1.5f)
					mLoadingTxtBarCounter = 0f;
				else if (mLoadingTxtBarCounter > 1f)
					LoadingTxt.text = state + " . . .";
				else if (mLoadingTxtBarCounter > 0.5f)
					LoadingTxt.text = state + " . .";
				else
					LoadingTxt.text = state + " .";
			}
			else
			{
				LoadingTxt.text = state;
			}

			mLoadingTxtBarCounter += Time.deltaTime;
		}
	}

	#region UpdateUI
	/// <summary>
	/// The first visit waits for the download and then sets up data, network and pools in order.
	/// The 0.2 s waits spread that work over frames. Every path then updates the ticket count and
	/// calls ShowGameStart, which ends by starting the popup queue.
	/// </summary>
	IEnumerator UpdateUI()
	{
		if (isFirstTime == true)
		{
			while (GameAssetManager.Instance.IsDownloadEnd() == false)
			{
				yield return null;
			}

			// Game data is read from the downloaded bundle source, so this must come after
			// IsDownloadEnd turns true.
			GDEDataManagerEx.InitData("assets/abbundlesource/gde_data");

			//additional instance for first time
			UserItemManager.Instance.ForceRefresh();
			UserStatusManager.Instance.RefreshStatus();

			UserStatusManager.Instance.CheckLogin();

			// Reading Instance here only forces GameUpdateMain to be created before the network
			// and pools start.
			GameUpdateMain UpdateMain = GameUpdateMain.Instance;
			yield return new WaitForSeconds(0.2f);

			NetworkHost.Instance.Init();
			yield return new WaitForSeconds(0.2f);
			// Each pool in Pools is set up one at a time with a 0.2 s pause after each. Ten pools
			// therefore add 2 s before the home UI appears.
			foreach (GameObject pool in Pools)
			{
				PoolManager.Init(pool);
				yield return new WaitForSeconds(0.2f);
			}

			// Waits with no timeout until the Facebook SDK reports it is initialised; the home UI
			// does not appear before then.
			while (FB.IsInitialized == false)
				yield return null;

			DateTime currentTime = UnbiasedTime.Instance.Now();
			GameLevelManager.Instance.IsInEvent = GameUtility.IsInEventTime(currentTime);
			UserStatusManager.Instance.UpdateEvent(currentTime);

			GameLevelManager.Instance.EventLeftDays = GameUtility.GetEventLeftDays();
			DateTime tim = UnbiasedTime.Instance.Now();
			int currentDayOfWeek = (int)tim.DayOfWeek;
			// DayOfWeek gives Sunday as 0 and Saturday as 6, so only those two days set
			// IsInWeekEnd.
			GameLevelManager.Instance.IsInWeekEnd = ((currentDayOfWeek == 0) || (currentDayOfWeek == 6));

			AdsUtility.Instance.LoadInterstitial();
		}

		UpdateTicket();

		if (isFirstTime == true)
		{
			// The login tick and the end-of-loading event are recorded only after all first-visit
			// setup is done.
			UserStatusManager.Instance.SetLastLoginTick(UnbiasedTime.Instance.Now().Ticks);
			BIUtility.Instance.EndLoading();
		}

		ShowGameStart();
	}

	void UpdateTicket()
	{
		int tickets = 0;

		//Update Secret Prize
		tickets = UserStatusManager.Instance.GetChickTicket();

		// A negative ticket count is shown as 0.
		SpecialEventText.text = (tickets < 0 ? 0 : tickets).ToString();

		TryToShowFinger();
	}

	void ShowGameStart()
	{
		int currentClearedLevel = UserStatusManager.Instance.GetClearedLevel();
		// Both buttons get the same OnStartLevel listener; which one is visible decides which one
		// the player can press. UpdatePlayLabel sets that visibility right after.
		JumpToNextScene = (currentClearedLevel == 0 ? JumpToNextScene1 : JumpToNextScene2);
		JumpToNextScene1.onClick.AddListener(() =>
		{
			OnStartLevel();
		});

		JumpToNextScene2.onClick.AddListener(() =>
		{
			OnStartLevel();
		});


		UpdatePlayLabel(currentClearedLevel);
		// The finger is hidden while the content animation plays and rechecked 1.5 s later by
		// TryToShowFinger.
		SpecialFinger.SetActive(false);

		// The event layout uses the "Appear_2" trigger and the normal layout uses "Appear".
		if (GameLevelManager.Instance.IsInEvent)
			Content.GetComponent<Animator>().SetTrigger("Appear_2");
		else
			Content.GetComponent<Animator>().SetTrigger("Appear");

		Singleton<UnityTimer>.Instance.StartTimer(1.5f,() =>
		{
			TryToShowFinger();
		});

		loadingTheme.SetThemeTrigger("Appear");

		GameSoundManager.Instance.PlayBGM(0f);

		Content.SetActive(true);
		JumpToNextScene.gameObject.SetActive(true);

		// Both buttons stay non-interactive until crProcessPopups reaches its end and enables them
		// again.
		JumpToNextScene1.enabled = false;
		JumpToNextScene2.enabled = false;

		// The popup queue starts 2.2 s later, after the appear animations have had time to run.
		UnityTimer.Start(this, 2.2f, () =>
		{
			StartCoroutine(crProcessPopups());
		});
	}

	void TryToShowFinger()
	{
		// The finger shows only when three things hold: at least one ticket, progress below 6, and
		// a cleared level at or above the unlock value from GameValueManager entry 114. The
		// variable named bSpecialProgressCompleted is true while progress is still below 6.
		bool bTicketExsits = UserStatusManager.Instance.GetChickTicket() > 0;
		bool bSpecialProgressCompleted = UserStatusManager.Instance.GetChickProgress() < 6;
		int currentClearedLevel = UserStatusManager.Instance.GetClearedLevel();
		int specilaUnlockLevel = GameValueManager.Instance.GetValue(114).Value;
		if (bTicketExsits && bSpecialProgressCompleted && currentClearedLevel >= specilaUnlockLevel)
		{
			SpecialFinger.SetActive(true);
		}
		else
		{
			SpecialFinger.SetActive(false);
		}
	}

	#endregion

	/// <summary>
	/// Replays the theme's "Appear" trigger on loadingTheme.
	/// </summary>
	public void ResetThemeTrigger()
	{
		loadingTheme.SetThemeTrigger("Appear");
	}

	/// <summary>
	/// When the level changes, the play label, event button, banner and finger are refreshed.
	/// </summary>
	private void OnUpdateLevelEvent(UpdateLevelEvent e)
	{
		int currentClearedLevel = UserStatusManager.Instance.GetClearedLevel();
		UpdatePlayLabel(currentClearedLevel);

		TryToShowFinger();
	}

	/// <summary>
	/// With clearedLevel 0, only JumpToNextScene1 is shown. With clearedLevel 12, JumpToNextScene2
	/// is shown and labelled "Level 13". The banner also needs the event to be active and progress
	/// below 6.
	/// </summary>
	void UpdatePlayLabel(int clearedLevel)
	{
		JumpToNextScene = (clearedLevel == 0 ? JumpToNextScene1 : JumpToNextScene2);
		JumpToNextScene1.gameObject.SetActive(clearedLevel == 0);
		JumpToNextScene2.gameObject.SetActive(clearedLevel > 0);
		JumpToNextScene2.GetComponentInChildren<Text>(true).text = "Level " + (clearedLevel + 1);

		SpecialLevelButton.gameObject.SetActive(GameLevelManager.Instance.IsInEvent);
		SpecialLevelBanner.gameObject.SetActive(GameLevelManager.Instance.IsInEvent && UserStatusManager.Instance.GetChickProgress() < 6);
	}

	/// <summary>
	/// Gives one return-player package from GetWelcomeBackReward. The list needs at least four
	/// entries: [0], [1] and [2] are item amounts for ids 1, 401 and 4, and [3] becomes unlimited
	/// time as [3]*60. It waits for the welcome-back view to close, then shows the unlimited view
	/// if [3] &gt; 0, then pauses 0.5 s.
	/// </summary>
	IEnumerator crProcessClaimPackage(int rewardIndex, string text)
	{
		List<int> rewards = GameArrayManager.Instance.GetWelcomeBackReward(rewardIndex);

		// The BI call takes the entries in the order [1], [0], [2], [3], unlike the grants below.
		BIUtility.Instance.GetBackRewards(text, rewards[1], rewards[0], rewards[2], rewards[3]);

		UserItemManager.Instance.AddItem(1, rewards[0]);
		UserItemManager.Instance.AddItem(401, rewards[1]);
		UserItemManager.Instance.AddItem(4, rewards[2]);

		UserStatusManager.Instance.AddUnlimited(rewards[3] * 60f);

		CitrusEventManager.instance.Raise(new ResourceUpdateEvent());


		UIWelcomebackView welcomeBack = WelcomebackView.GetComponent<UIWelcomebackView>();
		welcomeBack.Setup(rewards);
		welcomeBack.Show();

		while (WelcomebackView.activeSelf)
			yield return null;

		if (rewards[3] > 0)
		{
			UIUnlimitedView unlimited = UnlimitedView.GetComponent<UIUnlimitedView>();
			unlimited.Setup(rewards[3]);
			unlimited.Show();

			while (UnlimitedView.activeSelf)
				yield return null;
		}

		yield return new WaitForSeconds(0.5f);
	}

	/// <summary>
	/// The startup popup queue, run once per ShowGameStart. Each step waits for its view to close
	/// before the next one starts. The order is: purchases pending verification, rating and like
	/// rewards, social data sync, return packages, daily spin, weekly card rewards, pack sale,
	/// Facebook connect prompt, queued reward lists. Only at the end are the play buttons made
	/// usable.
	/// </summary>
	IEnumerator crProcessPopups()
	{
		UserStatusManager.Instance.CheckChickTicketRefresh();

		// Clears any special-level mode so a later normal start is not treated as special;
		// EnterSpecialLevel sets it to 2.
		GameLevelManager.Instance.SpecialLevel = 0;

		//LoadingInfo instant update
		yield return null;
		string currentVersion = Application.version;
		long lastPlayTick = UserStatusManager.Instance.GetLastPlayTick();

		DateTime current = UnbiasedTime.Instance.Now();

		// A stored tick of 0 gives DateTime.MinValue, whose year 1 never matches now. A player
		// with no recorded play therefore counts as playing on a new day.
		DateTime lastPlay = new DateTime().AddTicks(lastPlayTick);

		// The new tick is stored before the checks below, so the next launch compares against this
		// one. The local lastPlay still holds the previous value for the rest of this run.
		UserStatusManager.Instance.SetLastPlayTick(current.Ticks);

		//For Bonus Notification
		if (current.Hour >= 21 || (current.Hour == 20 && current.Minute >=30))
		{
			// The bonus notification fires only from 20:30 on and only when the previous play was
			// on another calendar day. Last play yesterday at 22:00 and now 20:45 notifies; last
			// play today at 19:00 and now 21:10 does not.
			if (lastPlay.Year != current.Year || lastPlay.DayOfYear != current.DayOfYear)
			{
				BIUtility.Instance.NotifBonus();
			}
		}

		//Check unfinish codelesss here
		while (UserSocialManager.Instance.SocialSave.VerityIAPDic.Count > 0)
		{
			IAPData data = null;
			foreach (string receipt in UserSocialManager.Instance.SocialSave.VerityIAPDic.Keys)
			{
				data = UserSocialManager.Instance.SocialSave.VerityIAPDic[receipt];
				break;
			}

			// Entries are dropped without verifying when they are not waiting on FinishPurchase or
			// BeginVerify, have no tokens, are the no-ads product when no-ads is already owned, or
			// are the renewing weekly card while a subscription is active.
			if (data.State != IAPData.IAPState.FinishPurchase && data.State != IAPData.IAPState.BeginVerify)
			{
				UserSocialManager.Instance.SocialSave.VerityIAPDic.Remove(data.Receipt);
				continue;
			}
			else if (data.tokens.Count == 0)
			{
				UserSocialManager.Instance.SocialSave.VerityIAPDic.Remove(data.Receipt);
				continue;
			}
			else if (data.ItemID == "com.valvitix.noads2" && UserStatusManager.Instance.GetNoAdsPurchase() > 0)
			{
				UserSocialManager.Instance.SocialSave.VerityIAPDic.Remove(data.Receipt);
				continue;
			}
			else if (data.ItemID == "com.valvitix.renewweeklycard" && NetworkHost.Instance.iapController.bInSubscription)
			{
				UserSocialManager.Instance.SocialSave.VerityIAPDic.Remove(data.Receipt);
				continue;
			}

			GameDebug.Log("I am dealing with one unfinished IAP");

			CitrusEventManager.instance.Raise(new BlockUserInput(true, true));
			// Verification blocks input and holds the queue. The handlers that end a purchase's
			// reward UI clear bDealingIAPs and release the wait below.
			bDealingIAPs = true;

			NetworkHost.Instance.currentReceiptID = data.Receipt;
			StartCoroutine(UserSocialManager.Instance.crVerify(data.Receipt, data.tokens, data.ItemID));

			// crVerify is expected to move data.State out of FinishPurchase and BeginVerify; this
			// loop polls every frame until it does.
			while (data.State == IAPData.IAPState.FinishPurchase || data.State == IAPData.IAPState.BeginVerify)
				yield return null;

			//Verify always Save the data
			UserSocialManager.Instance.SocialSave.VerityIAPDic.Remove(data.Receipt);

			// This keeps the next purchase, and the rest of the popups, from starting until the
			// reward UI for this one has closed. A refused receipt has no reward UI.
			if (data.State == IAPData.IAPState.Failed)
				bDealingIAPs = false;
			while (bDealingIAPs == true)
				yield return null;
		}

		// Saves the social save once, after every pending purchase has been removed.
		UserSocialManager.Instance.SocialSave.Save();


		//Claim Rating Reward (here we need loading module)
		int ratingReward = (int)UserStatusManager.Instance.GetRatingReward();
		// The stored rating reward is zeroed before the grant, so it is paid once. The like reward
		// below follows the same pattern.
		if (ratingReward > 0)
		{
			UserStatusManager.Instance.SetRatingReward(0);

			UserItemManager.Instance.AddItem(1, ratingReward);
			CitrusEventManager.instance.Raise(new ResourceUpdateEvent());
		}

		int likeReward = (int)UserStatusManager.Instance.GetFBLikeReward();
		if (likeReward > 0)
		{
			UserStatusManager.Instance.SetFBLikeReward(0);

			UserItemManager.Instance.AddItem(1, likeReward);
			CitrusEventManager.instance.Raise(new ResourceUpdateEvent());
		}

		// With a Facebook id, input is blocked until remote data is fetched. The +1 and -1 block
		// events are paired, which keeps popupLayerCount balanced.
		if (UserStatusManager.Instance.FBIdExsits() == true)
		{
			//Check sync data
			CitrusEventManager.instance.Raise(new BlockUserInput(true, true));
			while (NetworkHost.Instance.HaveFetchedData() == false)
			{
				GameDebug.Log("I am waiting for the data");
				yield return null;
			}
			CitrusEventManager.instance.Raise(new BlockUserInput(false, true));
		}
		if (NetworkHost.Instance.HaveRemoteData())
		{
			NetworkHost.Instance.AutoChooseData();
		}

		//Claim Package Checking
		if (lastPlayTick > 0)
		{
			DateTime lastDay = new DateTime(lastPlay.Year, lastPlay.Month, lastPlay.Day);
			if (lastDay.AddDays(8).CompareTo(current) < 0)
			{
				GameDebug.Log("You claim 7");
				UserStatusManager.Instance.SetClaimPackage7(1);
				yield return StartCoroutine(crProcessClaimPackage(8, "gift_back_7"));
			}
			else if (lastDay.AddDays(6).CompareTo(current) < 0)
			{
				GameDebug.Log("You claim 5");
				UserStatusManager.Instance.SetClaimPackage5(1);
				yield return StartCoroutine(crProcessClaimPackage(7, "gift_back_5"));
			}
			else  if ((lastDay.AddDays(4).CompareTo(current) < 0))
			{
				GameDebug.Log("You claim 3");
				UserStatusManager.Instance.SetClaimPackage3(1);
				yield return StartCoroutine(crProcessClaimPackage(6, "gift_back_3"));
			}
		}


		long savedLoginDays = UserStatusManager.Instance.GetLastDailyBonusDays();
		int currentLoginDays = UserStatusManager.Instance.GetAccumulateLogin();
		// The daily spin runs when the accumulated login count differs from the saved one and is
		// above 1. The saved count is updated first, so one count gives one spin.
		if ((currentLoginDays != savedLoginDays) && currentLoginDays > 1)
		{
			UserStatusManager.Instance.SetLastDailyBonusDays(currentLoginDays);

			// The reward is picked and granted before the spin view plays; the view only shows the
			// chosen index. A reward id of 1001 is not added to inventory but becomes unlimited
			// time of Number*60.
			GameDataTurnTable data = GameTurnTableManager.Instance.findReward(GameTurnTableManager.SpinMode.Normal);
			BIUtility.Instance.GetSpinRewards(data.Reward, data.Number, "normal_table");

			GameSoundManager.Instance.PlaySFX("Turntable_Appear");
			GameObject turnTableView = Instantiate(SpinPrefab, root, false);
			turnTableView.GetComponent<UISpinGame>().SetupRewardIndex(data.Id, null);

			int rewardCount = data.Number;
			int unlimitedCount = 0;
			if (data.Reward != 1001)
			{
				UserItemManager.Instance.AddItem(data.Reward, rewardCount);
			}
			else
			{
				UserStatusManager.Instance.AddUnlimited(rewardCount * 60);
				unlimitedCount = rewardCount;
			}
			// The next step waits until the spin view deactivates itself.
			while (turnTableView.activeSelf)
				yield return null;

		}

		yield return StartCoroutine(UserSocialManager.Instance.crExecuteWeeklyCardInstantReward());

		long days1 = GameUtility.CalculateTheDayAfterTick(UserStatusManager.Instance.GetWeeklyCardTick1(), UnbiasedTime.Instance.Now());
		long days2 = GameUtility.CalculateTheDayAfterTick(UserStatusManager.Instance.GetWeeklyCardTick2(), UnbiasedTime.Instance.Now());
		long days = (UserStatusManager.Instance.GetWeeklyCardType() == 1) ? days1 : days2;


		bool bHaveIAPProduct = NetworkHost.Instance.iapController.GetProductById(UserStatusManager.Instance.GetWeeklyCardType() == 1 ? "com.valvitix.renewweeklycard" : "com.valvitix.weeklycard") != null;

		// Each weekly card pays 100 of item 1 once, when 1–7 days have passed since its tick and
		// its status is 0. Setting status to 1 stops repeats. For example, days1 = 3 with status 0
		// grants the reward and opens the card view with 3.
		if (days1 >= 1 && days1 <= 7 && (UserStatusManager.Instance.GetWeeklyCardStatus1() == 0))
		{
			UserItemManager.Instance.AddItem(1, 100);

			UserStatusManager.Instance.SetWeeklyCardStatus1(1);

			CitrusEventManager.instance.Raise(new ResourceUpdateEvent());
			// OnShowCardRewardEvent opens CardRewardView, and the loop below waits for it to
			// close.
			CitrusEventManager.instance.Raise(new ShowCardRewardEvent((int)days1));
			while (CardRewardView.activeSelf)
				yield return null;
		}

		if (days2 >= 1 && days2 <= 7 && (UserStatusManager.Instance.GetWeeklyCardStatus2() == 0))
		{
			UserItemManager.Instance.AddItem(1, 100);

			UserStatusManager.Instance.SetWeeklyCardStatus2(1);

			CitrusEventManager.instance.Raise(new ResourceUpdateEvent());
			CitrusEventManager.instance.Raise(new ShowCardRewardEvent((int)days2));
			while (CardRewardView.activeSelf)
				yield return null;
		}

		bool bHaveSale = false;

		int clearedLevel = UserStatusManager.Instance.GetClearedLevel();
		// The first values of array entries 4 and 5 are the cleared-level thresholds for the pack
		// sale and the Facebook prompt.
		int minLevel = ((GameDataArray)GameArrayManager.Instance.ArrayDic[4]).Value[0];
		int minFBLevel = ((GameDataArray)GameArrayManager.Instance.ArrayDic[5]).Value[0];

		// The static bShowPackageSale limits this automatic pack sale popup to once per run. Later
		// visits skip it even when a sale exists.
		if (clearedLevel >= minLevel && !UserStatusManager.bShowPackageSale)
		{
			GameDataPackSale sale = GamePackSaleManager.Instance.GetCurrentPackSale();
			if (sale != null)
			{
				bHaveSale = true;
				UserStatusManager.bShowPackageSale = true;
				ShowPackSaleView(sale);
				while (PackSaleView.activeSelf)
					yield return null;
			}
		}

		// Runs even when no sale was shown, so the pack sale button starts updating once the level
		// threshold is met.
		StartToUpdatePackSale();

		// Shown only when the player is not logged in, has no Facebook reward yet, is at or past
		// the threshold and has not seen it. HaveSeenFBConnect is set first, so it appears once.
		if (!FB.IsLoggedIn && UserStatusManager.Instance.GetFacebookReward() == 0 
			&& clearedLevel >= minFBLevel && !GameLevelManager.Instance.HaveSeenFBConnect)
		{
			GameLevelManager.Instance.HaveSeenFBConnect = true;
			FBConnectView.GetComponent<UIFBConnectView>().Show();
			while (FBConnectView.activeSelf)
				yield return null;
		}

		// Reward lists are handled front to back. Each is removed and SaveData is called only
		// after its views have closed.
		List<RewardList> waitingRewards = UserStatusManager.Instance.GetRewardList();
		while (waitingRewards.Count > 0)
		{
			RewardList reward = waitingRewards[0];

			int unlimitedTime = 0;
			int hammerCount = 0;
			int coinCount = 0;
			int lifeCount = 0;

			// Every gift is granted through AddReward, while four types are also totalled for the
			// BI event. For example, Coins 50, Coins 20 and UnlimitedLive 2 give coinCount 70 and
			// unlimitedTime 2, which then opens the unlimited view with 2.
			for (int i=0;i< reward.list.Count;++i)
			{
				if (reward.list[i].type == GiftType.UnlimitedLive)
				{
					unlimitedTime += reward.list[i].value;
				}
				if (reward.list[i].type == GiftType.Hammers)
				{
					hammerCount += reward.list[i].value;
				}
				if (reward.list[i].type == GiftType.Coins)
				{
					coinCount += reward.list[i].value;
				}
				if (reward.list[i].type == GiftType.Lives)
				{
					lifeCount += reward.list[i].value;
				}
				UserItemManager.Instance.AddReward(reward.list[i]);
			}
			CitrusEventManager.instance.Raise(new ResourceUpdateEvent());

			BIUtility.Instance.GetLinkRewards(hammerCount, coinCount, lifeCount, unlimitedTime);
			RewardView.GetComponent<UIRewardView>().Setup(reward);
			while (RewardView.activeSelf)
				yield return null;

			if (unlimitedTime > 0)
			{
				var unlimited = UnlimitedView.GetComponent<UIUnlimitedView>();
				unlimited.Setup(unlimitedTime);
				unlimited.Show();

				while (UnlimitedView.activeSelf)
					yield return null;
			}
			yield return new WaitForSeconds(0.5f);

			waitingRewards.RemoveAt(0);
			UserStatusManager.Instance.SaveData();
		}

		// These are the only lines in crProcessPopups that turn the play buttons back on, so a
		// queue that stops early leaves them disabled.
		JumpToNextScene1.enabled = true;
		JumpToNextScene2.enabled = true;
	}

	/// <summary>
	/// ConfirmationView is a pooled view, so reading the property twice returns the same spawned
	/// object while it stays active.
	/// </summary>
	private void OnShowConfirmationEvent(ShowConfirmationEvent e)
	{
		ConfirmationView.GetComponent<UIConfirmation>().SetupInformation(e.info, e.yesCallback, e.type);
		ConfirmationView.GetComponent<UIConfirmation>().CommonPopupShow();
	}
	private void OnShowTermsView(ShowTermsView e)
	{
		TermsView.GetComponent<UITermsView>().Show();
	}

	/// <summary>
	/// This handler and the next two release the crProcessPopups wait on bDealingIAPs when a
	/// purchase's reward UI closes.
	/// </summary>
	private void OnCardRewardPostCloseEvent(CardRewardPostCloseEvent e)
	{
		bDealingIAPs = false;
	}

	private void OnFinishNoAdsPurchaseEvent(FinishNoAdsPurchaseEvent e)
	{
		bDealingIAPs = false;
	}

	private void OnCloseUnlimitedViewEvent(CloseUnlimitedViewEvent e)
	{
		bDealingIAPs = false;
	}

	private void OnShowWeeklyCardSaleEvent(ShowWeeklyCardSaleEvent e)
	{
		ShowWeeklyCardSaleView(e.currentMode);
	}

	private void OnShowPackSaleEvent(ShowPackSaleEvent e)
	{
		ShowPackSaleView(e.currentSale);
	}

	private void OnShowCardRewardEvent(ShowCardRewardEvent e)
	{
		UICardRewardView rewardView = CardRewardView.GetComponent<UICardRewardView>();

		rewardView.Setup(e.Days);
		rewardView.Show();
	}

	private void OnDiamondPurchaseSucceedEvent(DiamondPurchaseSucceedEvent e)
	{
		// A diamond purchase reward is shown here only while a pending purchase is being handled.
		if (!bDealingIAPs)
			return;

		StartCoroutine(crProcessDelayDiamonds(e.bUnlimited, e.purchasePrice));
	}

	/// <summary>
	/// Shows item 1 with the price count through the common popup and waits until HaveMessage turns
	/// false. If unlimited life came with it, a notice is shown and awaited as well. Only then is
	/// bDealingIAPs cleared, which lets the queue continue.
	/// </summary>
	IEnumerator crProcessDelayDiamonds(bool bWithUnlimitedLife, int price)
	{
		CitrusEventManager.instance.Raise(new ShowRewardEvent(1, price));

		while (UnityScene.GetCurrentSceneWithCommonPopups().HaveMessage())
			yield return null;

		if (bWithUnlimitedLife)
		{
			CitrusEventManager.instance.Raise(new ShowMessageEvent("Unlimited_Life_Notice"));

			while (UnityScene.GetCurrentSceneWithCommonPopups().HaveMessage())
				yield return null;
		}

		bDealingIAPs = false;
	}



	private void OnFacebookLogInEvent(FacebookLogInEvent e)
	{
	}

	private void OnFacebookLogOutEvent(FacebookLogOutEvent e)
	{

	}



	/// <summary>
	/// Opens the pooled diamond view and logs a BI link event each time.
	/// </summary>
	public void ShowDiamondView()
	{
		var diamondView = DiamondView.GetComponent<UIDiamondView>();
		diamondView.CommonPopupShow();
		BIUtility.Instance.LinkIAP();
	}

	public void ShowSyncView()
	{
		var syncView = SyncView.GetComponent<UISyncView>();
		syncView.UpdateInformation();
		syncView.Show();
	}


	public void ShowWeeklyCardSaleView(UIWeeklyCardSaleView.ViewMode mode)
	{
		var weeklyCard = WeeklyCardSaleView.GetComponent<UIWeeklyCardSaleView>();
		weeklyCard.SetupView(mode);
		weeklyCard.Show();
	}

	public void ShowPackSaleView(GameDataPackSale sale)
	{
		var _packSaleView = PackSaleView.GetComponent<UIPackSaleView>();
		_packSaleView.SetUp(sale);
		_packSaleView.Show();
	}

	public bool HaveSyncView()
	{
		return SyncView.activeSelf;
	}

	/// <summary>
	/// Both entry points record which button opened the diamond view in the static
	/// currentDiamondStatus before showing it.
	/// </summary>
	public void PressTopDiamond()
	{
		UserStatusManager.currentDiamondStatus = UserStatusManager.DiamondStatus.buy_gems;
		ShowDiamondView();
	}

	public void PressShopDiamond()
	{
		UserStatusManager.currentDiamondStatus = UserStatusManager.DiamondStatus.store;
		ShowDiamondView();
	}

	public void ShowSettingView()
	{
		SettingView.GetComponent<UISettingView>().Show();
	}

	[HideInInspector]
	public bool bRefuseRestoreByAd;

	public void ShowRestoreLifeView(bool bAds)
	{
		var restoreView = RestoreLifeView.GetComponent<UIRestoreLifeView>();
		restoreView.CommonPopupShow();
		// The ad option is offered only when bAds is set and bRefuseRestoreByAd is false. The
		// location string depends only on bAds.
		restoreView.Setup(bAds && !bRefuseRestoreByAd);
		restoreView.SetLocation(!bAds ? "login_page" : "login_play");
	}

	private void OnShowRewardEvent(ShowRewardEvent e)
	{
		CommonPopupView.GetComponent<UICommonPopup>().ShowReward(e.ItemIds, e.ItemCounts);
	}

	public override bool HaveMessage()
	{
		// Reads the field and not the CommonPopupView property, because the property would spawn a
		// popup just to answer the check.
		return ((_commonPopupView != null) && PoolBoss.IsActive(_commonPopupView));
	}

	public override bool HaveRewardView()
	{
		// Reading RewardView loads the view on first use, so the first call creates it.
		return RewardView.activeSelf;
	}

	private void OnBlockUserInput(BlockUserInput e)
	{
		// Each block raises +1 and each unblock raises -1 on popupLayerCount. Callers must pair
		// them so the count does not drift.
		if (e.bBlockInput)
		{
			CitrusEventManager.instance.Raise(new UpdatePopupLayerCount(+1));
		}
		else
		{
			CitrusEventManager.instance.Raise(new UpdatePopupLayerCount(-1));
		}

		BlockInputView.SetActive(e.bBlockInput);
		for (int i = 0; i < BlockInputView.transform.childCount; ++i)
		{
			// bImage turns on the shield's visible children; with false the shield still blocks
			// input but shows nothing.
			BlockInputView.transform.GetChild(i).gameObject.SetActive(e.bImage);
		}
	}

	private void OnShowDiamondEvent(ShowDiamondEvent e)
	{
		ShowDiamondView();
	}

	private void OnShowMessageEvent(ShowMessageEvent e)
	{
		CommonPopupView.GetComponent<UICommonPopup>().ShowText(e.message, e.extra);
	}

	/// <summary>
	/// Stops the background music and all coroutines on the sound manager, then starts the music
	/// again at 0.
	/// </summary>
	void crChangeMusic()
	{
		GameSoundManager.Instance.StopBGM();
		GameSoundManager.Instance.StopAllCoroutines();
		GameSoundManager.Instance.PlayBGM(0f);
	}

	public void OnStartLevel()
	{
		int currentLevel = UserStatusManager.Instance.GetClearedLevel();

		// Once every level is cleared, the finish-all view opens instead of a level.
		if (currentLevel >= GameLevelManager.Instance.GetLevelCount())
		{
			FinishAllLevelView.GetComponent<UIFinishAllLevelView>().ShowWithCallback();
		}
		else
		{
			if (TryStartLevel() == false)
			{
				// On failure the start is remembered, and the restore-life view offers ads.
				// Closing it triggers one more try.
				bPendingStart = true;
				ShowRestoreLifeView(true);
			}
		}
	}

	private bool TryStartLevel()
	{
		// Starting needs unlimited stamina or at least the entry-34 value of item 4. With a value
		// of 5 and a count of 3 the start fails and returns false.
		int unWasteGiftBoxSize = GameValueManager.Instance.GetValue(34).Value;	
		bool canStart = UserStatusManager.Instance.HaveUnlimitedStamina() || (UserItemManager.Instance.GetCount(4) >= unWasteGiftBoxSize);

		if (canStart == true)
		{
			PackSaleButton.HideButton();

			AdsUtility.Instance.UpdateBannerInfo();

			Content.GetComponent<Animator>().SetTrigger("Hide");
			loadingTheme.SetThemeTrigger("Hide");
			// The theme is hidden and then released, and the play button is disabled, so the
			// screen cannot start a second level.
			loadingTheme = null;

			JumpToNextScene.enabled = false;
			SpecialLevelButton.enabled = false;

			int currentClearedLevel = UserStatusManager.Instance.GetClearedLevel();
			// The level to load is cleared + 1; with 12 cleared, level 13 is stored as last
			// visited.
			UserStatusManager.Instance.SetLastVisitedLevel(currentClearedLevel + 1);
			UILoadLevelManager.LoadLevle(GetFaderLayer(), true);

			CitrusEventManager.instance.Raise(new HideFaceBookLikeButtonEvent());

			GameDebug.Log("level is " + currentClearedLevel);
			BIUtility.Instance.StartGame(1);
		}
		return canStart;
	}

	private void OnRestoreLifePostCloseEvent(RestoreLifePostCloseEvent e)
	{
		// Retries only if OnStartLevel queued a start. The flag is cleared either way, so a failed
		// retry does not loop.
		if (bPendingStart)
		{
			TryStartLevel();
		}
		bPendingStart = false;
	}

	private void OnShowFeedbackEvent(ShowFeedbackEvent e)
	{
		FeedbackView.GetComponent<UIFeedback>().Show();
	}

	public void ShowTeamView()
	{
		TeamView.GetComponent<UITeamView>().Show();
	}

	public void OnStartSpecialLevel()
	{
		BIUtility.Instance.PressActivity("chick");

		// Below the unlock value only the message is shown. Otherwise, progress below 6 opens the
		// enter view and 6 or more opens the complete view.
		int unlockLevel = GameValueManager.Instance.GetValue(114).Value;
		if (UserStatusManager.Instance.GetClearedLevel() < unlockLevel)
		{
			CitrusEventManager.instance.Raise(new ShowMessageEvent("Complete level 15 to unlock Event!"));
			return;
		}


		if (UserStatusManager.Instance.GetChickProgress() < 6)
		{
			UIChickEnterView enterView = ChickEnterView.GetComponent<UIChickEnterView>();
			enterView.Setup();
			enterView.Show();
		}
        else
        {
			UIChickEnterViewComplete enterView = ChickEnterCompleteView.GetComponent<UIChickEnterViewComplete>();
			enterView.Setup();
			enterView.Show();
		}
	}

	/// <summary>
	/// Opens RestoreBadgeView, not RestoreTicketView.
	/// </summary>
	public void ShowRestoreTicketView()
	{
		UIRestoreBadgeView restoreView = RestoreBadgeView.GetComponent<UIRestoreBadgeView>();
		restoreView.Setup();
		restoreView.Show();
	}

	public void EnterSpecialLevel()
	{
		AdsUtility.Instance.UpdateBannerInfo();

		// StopAllCoroutines halts every coroutine on this object, including crProcessPopups, so
		// any unfinished popups and the play-button re-enable are skipped.
		StopAllCoroutines();

		Content.GetComponent<Animator>().SetTrigger("Hide");
		loadingTheme.SetThemeTrigger("Hide");
		loadingTheme = null;

		JumpToNextScene1.enabled = false;
		JumpToNextScene2.enabled = false;
		SpecialLevelButton.enabled = false;

		// SpecialLevel 2 marks this load as the special level; crProcessPopups resets it to 0 on
		// the next visit.
		GameLevelManager.Instance.SpecialLevel = 2;

		BIUtility.Instance.StartGame(1);

		UILoadLevelManager.LoadLevle(GetFaderLayer(), true);

		CitrusEventManager.instance.Raise(new HideFaceBookLikeButtonEvent());
	}


	public bool HaveNoPopups()
	{
		// True when no input-block layer is open.
		return popupLayerCount <= 0;
	}

	public override bool HaveCardRewardView()
	{
		return CardRewardView.activeSelf;
	}

	private void OnUpdatePopupLayerCount(UpdatePopupLayerCount e)
	{
		// Extra -1 events are clamped to zero. For example, 1 - 1 = 0 shows the like button, and a
		// further -1 stays at 0 and shows it again.
		popupLayerCount += e.changeValue;
		if (popupLayerCount < 0)
			popupLayerCount = 0;


		if(popupLayerCount == 0)
        {
			CitrusEventManager.instance.Raise(new ShowFaceBookLikeButtonEvent());
        }
        else
        {
			CitrusEventManager.instance.Raise(new HideFaceBookLikeButtonEvent());
		}
	}

	private void OnShowRewardViewEvent(ShowRewardViewEvent e)
	{
		UIRewardView _rewardView = RewardView.GetComponent<UIRewardView>();
		_rewardView.Setup(e.rewardList);
		_rewardView.Show();
	}

	private void OnShowUnlimitedViewEvent(ShowUnlimitedViewEvent e)
	{
		UIUnlimitedView _unlimitedView = UnlimitedView.GetComponent<UIUnlimitedView>();
		_unlimitedView.Setup(e.hours);
		_unlimitedView.Show();
	}

	private void OnShowInputView(ShowInputViewEvent e)
	{
		UIInputView inpuntView = InputView.GetComponent<UIInputView>();
		inpuntView.Setup(e.callback, e.placeholder, e.charLimit);
		inpuntView.Show();
	}

	private void OnShowTipsViewEvent(ShowTipsViewEvent e)
	{
		UITipView tipView = TipsView.GetComponent<UITipView>();
        tipView.SetupInformation(e.message, e.callback);
        tipView.Show();
	}

	private void OnUpdateTicketEvent(UpdateTicketEvent e)
	{
		UpdateTicket();
	}

	private void OnUpdatePackSaleEvent(UpdatePackSaleEvent e)
	{
		StartToUpdatePackSale();
	}

	void StartToUpdatePackSale()
	{
		// The pack sale button only starts updating at or above the same level threshold that
		// crProcessPopups uses.
		int clearedLevel = UserStatusManager.Instance.GetClearedLevel();
		int minLevel = ((GameDataArray)GameArrayManager.Instance.ArrayDic[4]).Value[0];

		if (clearedLevel >= minLevel)
		{
			PackSaleButton.StartToUpdate();
		}
	}
}
