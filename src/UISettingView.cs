/*
 * Settings popup that mirrors the stored music, sound and notification toggles and lays out its
 * groups by whether a rewarded ad is available. It also handles retry, quit and level start from
 * inside a puzzle. Starting a level checks stamina or the level's ticket; on failure it opens a
 * restore view, sets bPendingStart, and retries from the matching post-close event. Retry, quit
 * and a successful start each raise a PuzzleOverlayShowEvent, close the view, and pass the next
 * step to GameMain or the level loader.
 */
using UnityEngine;
using PelviRio;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class UISettingView : UIMoveAnimationView
{
    /// <summary>
    /// Index 0 is the button shown while music is on and index 1 the one shown while it is off.
    /// MusicBtn reads the on state back from index 0, so the two must stay opposite.
    /// </summary>
    public List<Button> Musics;
    public List<Button> Sounds;
    public GameObject SettingMark;
	public Text VersionNumber;

    public GameObject RetryGroup;
    public GameObject QuitGroup;
    public GameObject FreeCoinGroup;
    public GameObject MusicGroup;
    public GameObject SoundGroup;
    public GameObject BGLarge;
    public GameObject BGSmall;

    /// <summary>
    /// Set only when OnStartLevel opens a restore life or ticket view, so the post-close handlers
    /// retry the start just for that case and then clear it.
    /// </summary>
    bool bPendingStart;


    public GameObject newLabel;

    // Use this for initialization
    void Start()
    {
        if (SettingMark != null)
        {
            bool bToggle = UserStatusManager.Instance.GetNotificationToggle();
            SettingMark.SetActive(bToggle);
        }

        // Start syncs the toggle buttons with the stored settings once; later changes keep them in
        // step through SetMusic and SetSound.
        bool music = UserStatusManager.Instance.GetMusicToggle();
        Musics[0].gameObject.SetActive(music);
        Musics[1].gameObject.SetActive(!music);

        bool sound = UserStatusManager.Instance.GetSoundToggle();
        Sounds[0].gameObject.SetActive(sound);
        Sounds[1].gameObject.SetActive(!sound);
    }

    // Update is called once per frame
    void Update()
    {
    }

    public override void Show()
    {
        base.Show();
    }

    private void OnEnable()
    {
        CitrusEventManager.instance.AddListener<RestoreLifePostCloseEvent>(OnRestoreLifePostCloseEvent);
        CitrusEventManager.instance.AddListener<RestoreTicketPostCloseEvent>(OnRestoreTicketPostCloseEvent);

        CitrusEventManager.instance.AddListener<EnterThemeEvent>(OnEnterThemeEvent);

        // Runs on every enable, so ad availability, the layout and the version text refresh each
        // time the view reappears.
        UpdateUI();
    }

    private void OnDisable()
    {
        CitrusEventManager.instance.RemoveListener<RestoreLifePostCloseEvent>(OnRestoreLifePostCloseEvent);
        CitrusEventManager.instance.RemoveListener<RestoreTicketPostCloseEvent>(OnRestoreTicketPostCloseEvent);

        CitrusEventManager.instance.RemoveListener<EnterThemeEvent>(OnEnterThemeEvent);
    }

    private void OnEnterThemeEvent(EnterThemeEvent e)
    {
        SetNewLabel();
    }

    void SetNewLabel()
    {
    }

    void UpdateUI()
    {
        var hasAd = UIDiamondView.CanWatchAd();
        // All repositioning sits inside the FreeCoinGroup check, so a view without that group
        // keeps its authored layout.
        if (FreeCoinGroup != null)
        {
            FreeCoinGroup.SetActive(hasAd);

            if (hasAd)
            {
                Singleton<BIUtility>.Instance.PreWatchAd("coin_empty");
            }

            // Two fixed layouts: with an ad, quit sits at y -116.1 and retry at 75.8 below the
            // free-coin row; without one they move up to -22.5 and 178.6, and the small background
            // replaces the large one.
            QuitGroup.GetComponent<RectTransform>().anchoredPosition = new Vector2(7.6f, !hasAd ? -22.5f : -116.1f);
            RetryGroup.GetComponent<RectTransform>().anchoredPosition = new Vector2(3.6f, !hasAd ? 178.6f: 75.8f);
            MusicGroup.GetComponent<RectTransform>().anchoredPosition = new Vector2(-179.4f, !hasAd ? -336.8f : -437.3f);
            SoundGroup.GetComponent<RectTransform>().anchoredPosition = new Vector2(177.9f, !hasAd ? -339.5f : -440.2f);
            BGLarge.SetActive(hasAd);
            BGSmall.SetActive(!hasAd);
        }

        SetNewLabel(); 

		if (VersionNumber != null) {
			// Joins the app version, GetABTestId's value and the asset bundle version text with
			// underscores after "Version:".
			VersionNumber.text = "Version:" + Application.version + "_" + UserStatusManager.Instance.GetABTestId() + "_" + Singleton<GameAssetManager>.Instance.GetBundleVersionAndId ();
		}
    }

    public void MusicBtn()
    {
        // Flips music based on the visible button rather than on storage.
        SetMusic(!Musics[0].gameObject.activeSelf);
    }

    void SetMusic(bool b)
    {
        Musics[0].gameObject.SetActive(b);
        Musics[1].gameObject.SetActive(!b);

        // Music is stored as 1 or 0 and also raises a MusicVolumeEvent with that value, while
        // sound below is only stored.
        if (b)
        {
            UserStatusManager.Instance.SetMusicToggle(1);
            CitrusEventManager.instance.Raise(new MusicVolumeEvent(1));
        }
        else
        {
            UserStatusManager.Instance.SetMusicToggle(0);
            CitrusEventManager.instance.Raise(new MusicVolumeEvent(0));
        }
    }

    public void SoundBtn()
    {
        SetSound(!Sounds[0].gameObject.activeSelf);
    }

    void SetSound(bool b)
    {
        Sounds[0].gameObject.SetActive(b);
        Sounds[1].gameObject.SetActive(!b);

        if (b)
        {
            UserStatusManager.Instance.SetSoundToggle(1);
        }
        else
        {
            UserStatusManager.Instance.SetSoundToggle(0);
        }
    }

    public void ChangeNotification()
    {
        // The new value is the opposite of the stored one, and the mark shows it; scheduled
        // notifications are then reset to follow it.
        bool bToggle = UserStatusManager.Instance.GetNotificationToggle();
        if (SettingMark != null)
        {
            SettingMark.SetActive(!bToggle);
        }
        if (bToggle)
        {
            UserStatusManager.Instance.SetNotificationToggle(0);
        }
        else
        {
            UserStatusManager.Instance.SetNotificationToggle(1);
        }

        Singleton<NotificationUtility>.Instance.ResetAllNotification();
    }

    public void ShowFeedbackView()
    {
        // Ten or more feedback entries counted for the day shows the limit message instead of the
        // feedback view.
        if(UserStatusManager.Instance.GetFeedbackDaily() >= 10)
        {
            CitrusEventManager.instance.Raise(new ShowMessageEvent("Feedback_limit"));
            return;
        }

        GameMenuMain.Instance.ShowFeedback();
    }

    public override void PostClose()
    {
        base.PostClose();
        if (UnityScene.GetCurrentScene().CurrentSceneType == UnityScene.SceneType.GameMainMenu)
        {
            GameMenuMain.Instance.StartCoroutine(GameMenuMain.Instance.crProcessWindowPostClose());
        }
    }

    public void RetryGame()
    {
        // Retry acts only inside the puzzle scene. It counts a failure, marks the run as quit
        // early, closes this view, and starts the retry coroutine on GameMain rather than on this
        // view.
        if (UnityScene.GetCurrentScene().CurrentSceneType == UnityScene.SceneType.GamePuzzleMain)
        {
            Singleton<AdsUtility>.Instance.UpdateBannerInfo();
            Singleton<BIUtility>.Instance.LevelLifeTime();
            UserStatusManager.Instance.SetTotalFailTime(UserStatusManager.Instance.GetTotalFailTime() + 1);
            UserStatusManager.Instance.IncreaseFailTime();
            Singleton<BIUtility>.Instance.UpdateProfile();

            GameMain.Instance.bEarlyQuit = true;

            CitrusEventManager.instance.Raise(new PuzzleOverlayShowEvent(false, true, true, true));
            ToggleButtonActive(false);

            GameTutorialMain.Instance.RemoveAllOveride();
            base.Close();
            GameMain.Instance.StartCoroutine(GameMain.Instance.crRetryLevel());
        }
    }

    public void QuitGame()
    {
        if (UnityScene.GetCurrentScene().CurrentSceneType == UnityScene.SceneType.GamePuzzleMain)
        {
            if (GameLevelManager.Instance.SpecialLevel == (int)LevelType.Normal)
            {
                Singleton<BIUtility>.Instance.LevelLifeTime();
                UserStatusManager.Instance.IncreaseFailTime();
                UserStatusManager.Instance.SetTotalFailTime(UserStatusManager.Instance.GetTotalFailTime() + 1);

                // On a normal level, a stamina count of zero or less after quitting is also
                // recorded as running out of life.
                if (UserItemManager.Instance.GetCount(UserItemManager.staminaId) <= 0)
                {
                    UserStatusManager.Instance.SetOutOfLifeTime(UserStatusManager.Instance.GetOutOfLifeTime() +1);
                    Singleton<BIUtility>.Instance.OutOfLife();
                }
            }
            else if (GameLevelManager.Instance.SpecialLevel == (int)LevelType.Ticket)
            {
                // On a ticket level, having no chick tickets left is reported through
                // NoChickBadge.
                var ticket_count = UserStatusManager.Instance.GetChickTicket();

                if (ticket_count <= 0)
                {
                    Singleton<BIUtility>.Instance.NoChickBadge();
                }
            }

            // The failure report carries score, stars, plus-five and hammer use counts, rounds,
            // and the run's IAP and coin totals held on GameMain.
            Singleton<BIUtility>.Instance.FailGame(Constant.FailType.ActiveQuit, GameMain.Instance.Level.GameScore, GameMain.Instance.Level.GetStarsNum(), GameMain.Instance.nPlusFiveCount, GameMain.Instance.nHammerUseCount, GameMain.Instance.Level.PlayerRoundCounter, GameMain.Instance.fTotalIAP, GameMain.Instance.fTotalCoinCost);
            Singleton<BIUtility>.Instance.UpdateProfile();

            GameMain.Instance.bEarlyQuit = true;

            CitrusEventManager.instance.Raise(new PuzzleOverlayShowEvent(false, true, true, true));
            ToggleButtonActive(false);

            GameTutorialMain.Instance.RemoveAllOveride();
            base.Close();
            GameMain.Instance.StartCoroutine(GameMain.Instance.crReturnToLoading());
            EnableButtons(false);
        }
    }

    void EnableButtons(bool enable)
    {
        // Each group's first Button found among its children is the one switched.
        RetryGroup.GetComponentInChildren<Button>().enabled = enable;
        QuitGroup.GetComponentInChildren<Button>().enabled = enable;
    }

    void TurnOnButtons()
    {
        EnableButtons(true);
    }

    /// <summary>
    /// Sunflower levels open the restore ticket view when no ticket is held and disable the buttons
    /// either way. Ticket levels only show a message on failure and disable the buttons on success.
    /// Other levels open the restore life view and pass TurnOnButtons as its callback.
    /// </summary>
    public void OnStartLevel()
    {
        if (GameLevelManager.Instance.SpecialLevel == (int)LevelType.Sunflower)
        {
            if (!TryStartSpecialLevel())
            {
                bPendingStart = true;
                GameMain.Instance.ShowRestoreTicketView();
            }
            EnableButtons(false);
        }
        else if (GameLevelManager.Instance.SpecialLevel == (int)LevelType.Ticket)
        {
            if (!TryStartSpecialLevel())
            {
                CitrusEventManager.instance.Raise(new ShowMessageEvent("You only have 1 medal now. If you give up you will start from the first level after waiting."));
            }
            else
            {
                EnableButtons(false);
            }
        }
        else
        {
            if (!TryStartLevel())
            {
                bPendingStart = true;
                GameMain.Instance.ShowRestoreLifeView(TurnOnButtons);
            }
            EnableButtons(false);
        }
    }

    bool TryStartLevel()
    {
        // life_stage is the threshold the stamina count is compared against below.
        int life_stage = GameValueManager.Instance.GetValue(34).Value;

        bool result = false;

        if (GameLevelManager.Instance.SpecialLevel > (int)LevelType.Normal)
        {
            result = UserStatusManager.Instance.GetSunflowerTicket() > 0;
        }
        else
        {
            // Starting is allowed with unlimited stamina or a count of at least life_stage; e.g.
            // life_stage 1 with 0 stamina fails, so OnStartLevel opens the restore life view.
            result = UserStatusManager.Instance.HaveUnlimitedStamina() || !(UserItemManager.Instance.GetCount(UserItemManager.staminaId) < life_stage);
        }

        if (result)
        {
            // On success the start goes through RetryGame, so it proceeds only inside the puzzle
            // scene, and it is then reported with the LifeNot start type.
            RetryGame();
            Singleton<BIUtility>.Instance.StartGame(Constant.StartGameType.LifeNot);
            Singleton<BIUtility>.Instance.FailGame(Constant.StartGameType.LifeNot, GameMain.Instance.Level.GameScore, GameMain.Instance.Level.GetStarsNum(), GameMain.Instance.nPlusFiveCount, GameMain.Instance.nHammerUseCount, GameMain.Instance.Level.PlayerRoundCounter, GameMain.Instance.fTotalIAP, GameMain.Instance.fTotalCoinCost);
        }

        return result;
    }

    bool TryStartSpecialLevel()
    {
        bool result = false;

        // Sunflower levels check the sunflower ticket count, and every other level checks the
        // chick ticket count.
        if (GameLevelManager.Instance.SpecialLevel == (int)LevelType.Sunflower)
        {
            result = UserStatusManager.Instance.GetSunflowerTicket() > 0;
        }
        else
        {
            result = UserStatusManager.Instance.GetChickTicket() > 0;
        }

        if (result)
        {
            CitrusEventManager.instance.Raise(new PuzzleOverlayShowEvent(false, true, true, true));
            Singleton<BIUtility>.Instance.StartGame(Constant.StartGameType.TicketNot);
            Singleton<BIUtility>.Instance.FailGame(Constant.StartGameType.TicketNot, GameMain.Instance.Level.GameScore, GameMain.Instance.Level.GetStarsNum(), GameMain.Instance.nPlusFiveCount, GameMain.Instance.nHammerUseCount, GameMain.Instance.Level.PlayerRoundCounter, GameMain.Instance.fTotalIAP, GameMain.Instance.fTotalCoinCost);
            // On success the global mask goes up and the view closes before the level loads
            // through UILoadLevelManager.
            GameMain.Instance.ShowGlobalMask(true);
            base.Close();
            UILoadLevelManager.LoadLevle(GameMain.Instance.FaderLayer, true);
        }

        return result;
    }

    private void OnRestoreLifePostCloseEvent(RestoreLifePostCloseEvent e)
    {
        if (bPendingStart)
        {
             // Unlike the ticket handler, this one does not re-enable the buttons when the start
             // still fails.
             TryStartLevel();
        }

        bPendingStart = false;
    }

    private void OnRestoreTicketPostCloseEvent(RestoreTicketPostCloseEvent e)
    {
        if (bPendingStart)
        {
            // If a ticket is still not held after the restore view closes, the buttons disabled in
            // OnStartLevel are re-enabled.
            if (!TryStartSpecialLevel())
            {
                EnableButtons(true);
            }
        }

        bPendingStart = false;
    }

    public void OnContactUs()
    {
        CitrusEventManager.instance.Raise(new ShowFeedbackEvent());
    }

    public void OnClickTheme()
    {
    }

    public void OnFreeCoin()
    {
        // Without a rewarded ad ready, the connection message shows and the layout refreshes,
        // which can hide the free-coin row.
        if (!Singleton<AdsUtility>.Instance.HaveRewarded())
        {
            CitrusEventManager.instance.Raise(new ShowMessageEvent("Internet_Unconnect_Des"));
            UpdateUI();
            return;
        }

        // The count and time of ad views are stored before the ad is shown.
        UserStatusManager.Instance.SetAdCoinShopTime(UserStatusManager.Instance.GetAdCoinShopTime() + 1);
        UserStatusManager.Instance.SetAdCoinShopTick(DateTime.Now.Ticks);

        Singleton<AdsUtility>.Instance.ShowRewarded(AdsUtility.AdLocation.CoinShop);

        Singleton<GameSoundManager>.Instance.PlaySFX(Singleton<GameSoundManager>.Instance.defaultButtonSoundName);
        ToggleButtonActive(false);

        UpdateUI();

        // Buttons stay inactive for two seconds after the ad is requested.
        UnityTimer.Start(this, 2f, () =>
        {
            ToggleButtonActive(true);
        });
    }
}
