/*
 * Runs IronSource ads for the game: rewarded videos, interstitials and a bottom banner. They are
 * gated by player progress, a no-ads purchase and limits read from GameValueManager. Start
 * initialises the SDK and subscribes the handlers below. The public show methods record state
 * (location, the bIn* flags, start times) that the SDK callbacks later read to grant rewards, log
 * to BIUtility and restore music volume. The bInRewardedAd, bInInterstitial and bInIAP flags keep
 * an interstitial from opening over another ad or a purchase; callbacks or delayed timers clear
 * them.
 */
using UnityEngine;
using System;
using System.Collections;

public class AdsUtility : PelviRio.Singleton<AdsUtility>
{
    public enum AdInterLocation
    {
        BackToApp,
        LevelStart,
        BonusFinish,
    }

    public AdsUtility()
    {

    }
    /// <summary>
    /// Maps an interstitial trigger to the name reported to BIUtility; LevelStart and any other
    /// value fall through to "level_start".
    /// </summary>
    private string GetInterLocationString(AdInterLocation location)
    {
        if (location == AdInterLocation.BackToApp)
        {
            return "home_in";
        }
        else if (location == AdInterLocation.BonusFinish)
        {
            return "daily_bonus";
        }
        else
        {
            return "level_start";
        }
    }

    public enum AdLocation
    {
        None,
        AddStamina,
        PlusFive,
        FailPass,
        CoinShop,
        FreeTicket,
        FreeSpin,
        ClawMachine,
        MapVideo,
    };
    /// <summary>
    /// Passed to IronSource.Agent.init in InitSDK.
    /// </summary>
    private static readonly string APPKEY = "YOUR_IRONSOURCE_APP_KEY";
    /// <summary>
    /// DateTime.MinValue means the app has not been paused yet; ShowInterstitial refuses BackToApp
    /// ads while it holds that value.
    /// </summary>
    private DateTime lastHomeOutTime = DateTime.MinValue;
    /// <summary>
    /// Set when an interstitial is shown; InterstitialAdClosedEvent subtracts it to add the viewing
    /// seconds to the stored total.
    /// </summary>
    private DateTime interStartTime;
    /// <summary>
    /// Set by ShowRewarded and read later by the SDK callbacks to pick the reward, the early-close
    /// event and the BI name, so only one rewarded ad can be tracked at a time.
    /// </summary>
    private AdLocation location;

    /// <summary>
    /// Set by RewardedVideoAdStartedEvent from UnbiasedTime; used to compute the watch duration
    /// sent to BIUtility.
    /// </summary>
    private DateTime startTime;
    /// <summary>
    /// Reset when a rewarded video opens and set by the rewarded callback; the delayed check after
    /// close decides between reward and early close from it.
    /// </summary>
    private bool bComplete;
    /// <summary>
    /// True from ShowRewarded until ten seconds after the close, or until a show failure; blocks
    /// interstitials meanwhile.
    /// </summary>
    private bool bInRewardedAd;
    private bool bInInterstitial;
    /// <summary>
    /// Toggled through SwitchIAPStatus; blocks interstitials during a purchase and for ten seconds
    /// after it ends.
    /// </summary>
    private bool bInIAP;
    /// <summary>
    /// Becomes true once a banner has loaded and is never reset here, so later ShowBanner calls
    /// only redisplay it.
    /// </summary>
    private bool bHaveBanner;
    private bool bIsLoadingBanner;
    /// <summary>
    /// Whether callers currently want the banner; checked one second after a load completes to hide
    /// a banner that is no longer wanted.
    /// </summary>
    private bool bShouldHaveBanner;

    /// <summary>
    /// Armed on the first TryToShowLevelStart after a reset; ShowRewarded disarms it in the puzzle
    /// scene so a rewarded view is not followed by a level-start interstitial.
    /// </summary>
    [HideInInspector]
    public bool bCanWatchLevelStart = false;

    /// <summary>
    /// Starts at -1 so the first TryToShowLevelStart brings it to 0; ResetFailCounter returns it to
    /// -1. It counts attempts on normal levels, and totalFailTimeSpecial does the same for special
    /// levels.
    /// </summary>
    [HideInInspector]
    public int totalFailTime = -1;
    private int totalFailTimeSpecial = -1;
    private bool bIphoneX;

    void Awake()
    {

        // Height-to-width ratio test: 2436/1125 ≈ 2.17 sets bIphoneX, while 1920/1080 ≈ 1.78 does
        // not. When set, CanHaveBanner refuses banners.
        if ((float)Screen.height / Screen.width > 2.1f)
        {
            bIphoneX = true;
        }
    }

    void Start()
    {
        // Keeps this component alive across scene loads, so its flags, timers and SDK handlers
        // persist for the whole session.
        DontDestroyOnLoad(this);

        // Resets the level-start counters to their pre-attempt state before any level is played.
        totalFailTime = -1;
        totalFailTimeSpecial = -1;
        bCanWatchLevelStart = false;
        InitSDK();
    }

    void OnEnable()
    {
    }

    void OnDisable()
    {
    }

    /// <summary>
    /// Reports the app start, enables client-side callbacks and logs the advertiser id and
    /// integration check before initialising with APPKEY. After that it subscribes the rewarded,
    /// interstitial and banner handlers of this class.
    /// </summary>
    void InitSDK()
    {
        IronSource.Agent.reportAppStarted();
        IronSourceConfig.Instance.setClientSideCallbacks(true);
        string advertisingId = IronSource.Agent.getAdvertiserId();
        PelviRio.GameDebug.Log("IronSource.Agent.getAdvertiserId : " + advertisingId);
        PelviRio.GameDebug.Log("IronSource.Agent.validateIntegration");
        IronSource.Agent.validateIntegration();
        PelviRio.GameDebug.Log("unity version" + IronSource.unityVersion());
        PelviRio.GameDebug.Log("IronSource.Agent.init");
        IronSource.Agent.setUserId("uniqueUserId");
        IronSource.Agent.init(APPKEY);
        RegistRewardVedioEvents();
        RegistInterstitialEvents();
        RegistBannerEvents();
    }

    public void UpdateBannerInfo()
    {
    }

    // IronSource
    public void ShowBanner()
    {
        if (!CanHaveBanner()) return;

        bShouldHaveBanner = true;
        if (!bHaveBanner)
        {
            if (!bIsLoadingBanner)
            {
                IronSource.Agent.loadBanner(IronSourceBannerSize.SMART_BANNER, IronSourceBannerPosition.BOTTOM);
                bIsLoadingBanner = true;
            }
        }
        else
        {
            IronSource.Agent.displayBanner();
        }
    }

    /// <summary>
    /// Clears the wanted flag and hides the banner but keeps bHaveBanner, so the next ShowBanner
    /// displays it again without reloading.
    /// </summary>
    public void HideBanner()
    {
        bShouldHaveBanner = false;
        IronSource.Agent.hideBanner();
    }

    public void DestroyBanner()
    {
    }

    /// <summary>
    /// Requests a new interstitial and notifies BIUtility only when none is ready, so repeated
    /// calls do not stack loads.
    /// </summary>
    public void LoadInterstitial()
    {
        if (!IronSource.Agent.isInterstitialReady())
        {
            IronSource.Agent.loadInterstitial();
            PelviRio.Singleton<BIUtility>.Instance.LoadInterstitial();
        }
    }
    void RegistBannerEvents()
    {
        // Banner Callbacks
        IronSourceEvents.onBannerAdLoadedEvent += BannerAdLoadedEvent;
        IronSourceEvents.onBannerAdLoadFailedEvent += BannerAdLoadFailedEvent;
        IronSourceEvents.onBannerAdClickedEvent += BannerAdClickedEvent;
        IronSourceEvents.onBannerAdScreenPresentedEvent += BannerAdScreenPresentedEvent;
        IronSourceEvents.onBannerAdScreenDismissedEvent += BannerAdScreenDismissedEvent;
        IronSourceEvents.onBannerAdLeftApplicationEvent += BannerAdLeftApplicationEvent;
    }

    /// <summary>
    /// A banner needs all three: a screen ratio of 2.1 or less, a cleared level at least the game
    /// value with id 118, and no no-ads purchase.
    /// </summary>
    bool CanHaveBanner()
    {
        if (bIphoneX) {
            return false;
        }
        if (UserStatusManager.Instance.GetClearedLevel() < GameValueManager.Instance.GetValue(118).Value) {
            return false;
        }

        if (UserStatusManager.Instance.GetNoAdsPurchase() > 0)
        {
            return false;
        }

        return true;
    }

    void RegistInterstitialEvents()
    {
        IronSourceEvents.onInterstitialAdReadyEvent += InterstitialAdReadyEvent;
        IronSourceEvents.onInterstitialAdLoadFailedEvent += InterstitialAdLoadFailedEvent;
        IronSourceEvents.onInterstitialAdShowSucceededEvent += InterstitialAdShowSucceededEvent;
        IronSourceEvents.onInterstitialAdShowFailedEvent += InterstitialAdShowFailEvent;
        IronSourceEvents.onInterstitialAdClickedEvent += InterstitialAdClickedEvent;
        IronSourceEvents.onInterstitialAdOpenedEvent += InterstitialAdOpenedEvent;
        IronSourceEvents.onInterstitialAdClosedEvent += InterstitialAdClosedEvent;
    }

    void RegistRewardVedioEvents()
    {
        IronSourceEvents.onRewardedVideoAdOpenedEvent += RewardedVideoAdOpenedEvent;
        IronSourceEvents.onRewardedVideoAdClosedEvent += RewardedVideoAdClosedEvent;
        IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += RewardedVideoAvailabilityChangedEvent;
        IronSourceEvents.onRewardedVideoAdStartedEvent += RewardedVideoAdStartedEvent;
        IronSourceEvents.onRewardedVideoAdEndedEvent += RewardedVideoAdEndedEvent;
        IronSourceEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;
        IronSourceEvents.onRewardedVideoAdShowFailedEvent += RewardedVideoAdShowFailedEvent;
        IronSourceEvents.onRewardedVideoAdClickedEvent += RewardedVideoAdClickedEvent;
    }

    string GetLocationString()
    {
        if (location == AdLocation.AddStamina)
        {
            return "energy";
        }
        else if (location == AdLocation.PlusFive)
        {
            return "plus_step";
        }
        else if (location == AdLocation.FailPass)
        {
            return "fail_pass";
        }
        else if (location == AdLocation.CoinShop)
        {
            return "coin_shop";
        }
        else if ( location == AdLocation.FreeSpin )
        {
            return "free_spin";
        }
        else
        {
            // FreeTicket, ClawMachine, MapVideo and None report this name.
            return "christmas_ads_buy";
        }
    }
    /// <summary>
    /// When a video is available, flags the rewarded ad, lowers music, logs the start to BIUtility
    /// and shows it. The reward itself arrives later through RewardedVideoAdClosedEvent. Otherwise
    /// location is reset to None, so no callback can grant a stale reward.
    /// </summary>
    public void ShowRewarded(AdLocation adLocation)
    {
        location = adLocation;
        if (IronSource.Agent.isRewardedVideoAvailable())
        {
            if (UnityScene.GetCurrentScene().CurrentSceneType == UnityScene.SceneType.GamePuzzleMain)
            {
                bCanWatchLevelStart = false;
            }
            bInRewardedAd = true;
            PelviRio.CitrusEventManager.instance.Raise(new MusicVolumeEvent(0.5f, 0.5f));
            PelviRio.Singleton<BIUtility>.Instance.StartWatchAd(GetLocationString());
            IronSource.Agent.showRewardedVideo();
        }
        else
        {
            location = AdLocation.None;
        }
    }

    /// <summary>
    /// Returns false for players with a no-ads purchase even when a video is loaded.
    /// </summary>
    public bool HaveRewarded()
    {
        if (UserStatusManager.Instance.GetNoAdsPurchase() > 0)
        {
            return false;
        }
        return IronSource.Agent.isRewardedVideoAvailable();
    }

    /// <summary>
    /// Counts each attempt on the current level type, then shows an interstitial only when armed
    /// and on the first attempt since the last reset. Trace: after ResetFailCounter the counter is
    /// -1, a call makes it 0 and passes, a second call makes it 1 and returns. The interstitial
    /// then fires on every third level up to 50 and every even level above 50.
    /// </summary>
    public void TryToShowLevelStart()
    {
        if (GameLevelManager.Instance.SpecialLevel > 0) {
            totalFailTimeSpecial++;
        }
        else {
            totalFailTime++;
        }
        // The first call after a disarm only re-arms, so no level-start interstitial appears that
        // time.
        if (!bCanWatchLevelStart) {
            bCanWatchLevelStart = true;
            return;
        }
        if (totalFailTime >= 1 && GameLevelManager.Instance.SpecialLevel == 0) {
            return;
        }
        if (totalFailTimeSpecial >= 1 && GameLevelManager.Instance.SpecialLevel > 0) {
            return;
        }

        // Level about to be played: cleared 8 gives 9, which is ≤50 and divisible by 3, so it
        // shows; cleared 59 gives 60, which is >50 and even, so it shows; cleared 60 gives 61,
        // which does not.
        var value = UserStatusManager.Instance.GetClearedLevel() + 1;

        if ((value <= 50 && value % 3 == 0)
            || (value > 50 && value % 2 == 0)
            )
        {
            ShowInterstitial(AdInterLocation.LevelStart);
        }
    }

    /// <summary>
    /// Resets only the counter for the current level type, so the next TryToShowLevelStart on that
    /// type counts as a first attempt again.
    /// </summary>
    public void ResetFailCounter()
    {
        if (GameLevelManager.Instance.SpecialLevel > 0) {
            totalFailTimeSpecial = -1;
        }
        else {
            totalFailTime = -1;
        }
    }

    /// <summary>
    /// The parameter shadows the location field, so within this method location is the interstitial
    /// trigger, not the rewarded location. Every guard returns silently; nothing is queued for
    /// later.
    /// </summary>
    public void ShowInterstitial(AdInterLocation location)
    {
        if (!GDEDataManagerEx.GotData())
        {
            return;
        }
        if (bInRewardedAd) {
            return;
        }
        if (bInInterstitial) {
            return;
        }
        if (bInIAP) {
            return;
        }

        if (UserStatusManager.Instance.GetNoAdsPurchase() > 0)
        {
            return;
        }

        // Ids 105, 106 and 107 are thresholds for cleared levels, accumulated logins and the
        // interstitial count; the count check uses >=, so a limit of 5 allows exactly five shows.
        var largeSessionValue = GameValueManager.Instance.GetValue(105);
        if (UserStatusManager.Instance.GetClearedLevel() < largeSessionValue.Value)
        {
            return;
        }
        var loginCountValue = GameValueManager.Instance.GetValue(106);
        if (UserStatusManager.Instance.GetAccumulateLogin() < loginCountValue.Value)
        {
            return;
        }

        var dailyCountValue = GameValueManager.Instance.GetValue(107);
        if (UserStatusManager.Instance.GetAdInterTime() >= dailyCountValue.Value)
        {
            return;
        }

        if (location == AdInterLocation.BackToApp)
        {
            GameDataValue backGroundClosed = GameValueManager.Instance.GetValue(116);
            // Example: paused at 10:00 with a value of 5 gives 10:05; resuming at 10:03 is too
            // early, while 10:06 passes. From the DateTime.MinValue sentinel the sum stays near
            // year 1 and fails the year test.
            DateTime time = lastHomeOutTime.AddMinutes(backGroundClosed.Value);
            if (time.Year < 1000)
            {
                return;
            }
            if (time.CompareTo(DateTime.Now) > 0)
            {
                return;
            }
        }

        if (IronSource.Agent.isInterstitialReady())
        {
            // Impression count, start time, shown count and the BI log are all updated here,
            // before any SDK callback confirms the ad opened.
            UserStatusManager.Instance.SetInterstitialImpression(UserStatusManager.Instance.GetInterstitialImpression() + 1);
            PelviRio.CitrusEventManager.instance.Raise(new MusicVolumeEvent(0.5f, 0.5f));
            IronSource.Agent.showInterstitial(location.ToString());
            DateTime time = DateTime.Now;
            interStartTime = time;
            UserStatusManager.Instance.SetAdInterTime(UserStatusManager.Instance.GetAdInterTime() + 1);
            PelviRio.Singleton<BIUtility>.Instance.ShowInterstitial(GetInterLocationString(location));

            PelviRio.GameDebug.Log("I am showing one interstitial ad");
            // Cleared by the close handler three seconds after close, or at once by the
            // show-failure handler.
            bInInterstitial = true;
        }
        else
        {
            PelviRio.GameDebug.Log("Don't have interstitial ad");
        }
    }

    /// <summary>
    /// Grants the reward for the location stored by ShowRewarded; FailPass sets FreeHammer, and
    /// None grants nothing.
    /// </summary>
    void WatchVideoCallBack()
    {
        PelviRio.GameDebug.Log("You will get reward! Location is " + location.ToString());
        if (location == AdLocation.AddStamina)
        {
            var count = UserItemManager.Instance.GetCount(ItemType.Stamina);
            var countMax = GameValueManager.Instance.GetValue(11).Value;
            // Picks the sound by whether this life fills the meter: count 3 with max 5 gives 4 < 5
            // and plays earnLife; count 4 gives 5 and plays fillLife.
            if (count + 1 < countMax)
            {
                GameSoundManager.Instance.PlaySFX(GameSoundManager.Instance.earnLifeSoundName);
            }
            else
            {
                GameSoundManager.Instance.PlaySFX(GameSoundManager.Instance.fillLifeSoundName);
            }
            UserItemManager.Instance.TryToAddStamina(1);
            PelviRio.CitrusEventManager.instance.Raise(new AdRestoreLifeFinishEvent());
        }
        else if (location == AdLocation.PlusFive)
        {
            PelviRio.CitrusEventManager.instance.Raise(new PlusFiveVideoEvent());
        }
        else if (location == AdLocation.FailPass)
        {
            GameLevelManager.Instance.FreeHammer = true;
            PelviRio.CitrusEventManager.instance.Raise(new AdExtraHammerFinishEvent());
        }
        else if (location == AdLocation.FreeTicket)
        {
            UserStatusManager.Instance.TryAddChristmasTicket(1);
            PelviRio.Singleton<BIUtility>.Instance.ChristmasAdsTicket();
            PelviRio.CitrusEventManager.instance.Raise(new AdRestoreTicketFinishEvent());
        }
        else if (location == AdLocation.CoinShop)
        {
            int equation = 0;
            var count = UserItemManager.Instance.GetCount(ItemType.Coin);
            if (count < 100)
            {
                // Random.Range with ints excludes its upper bound, so the +1 makes the configured
                // maximum reachable: values 10 and 20 yield 10 through 20. Players under 100 coins
                // use ids 110/111, the rest use 112/113.
                equation = UnityEngine.Random.Range(
                    GameValueManager.Instance.GetValue(110).Value,
                    GameValueManager.Instance.GetValue(111).Value + 1);
            }
            else
            {
                equation = UnityEngine.Random.Range(
                    GameValueManager.Instance.GetValue(112).Value,
                    GameValueManager.Instance.GetValue(113).Value + 1);
            }
            UserItemManager.Instance.AddItem(ItemType.Coin, equation);
            PelviRio.CitrusEventManager.instance.Raise(new ResourceUpdateEvent());
            PelviRio.CitrusEventManager.instance.Raise(new AdCoinShopFinishEvent());

            PelviRio.CitrusEventManager.instance.Raise(new ShowRewardEvent((int)ItemType.Coin, equation));
        }
        else if ( location == AdLocation.FreeSpin )
        {
            PelviRio.CitrusEventManager.instance.Raise(new FreeSpinEvent());
        }
        else if (location == AdLocation.ClawMachine)
        {
            PelviRio.CitrusEventManager.instance.Raise(new ClawMachineVideoEvent());
        }
        else if (location == AdLocation.MapVideo)
        {
            PelviRio.CitrusEventManager.instance.Raise(new MapVideoEvent());
        }
    }

    /// <summary>
    /// Runs when the video closed without the rewarded callback. CoinShop raises the same finish
    /// event as a completed view but grants no coins; FailPass, ClawMachine and MapVideo raise
    /// nothing.
    /// </summary>
    void EarlyCloseVideoCallback()
    {
        PelviRio.GameDebug.Log("You close the video early! Location is " + location.ToString());
        if (location == AdLocation.PlusFive)
        {
            PelviRio.CitrusEventManager.instance.Raise(new PlusFiveVideoSkipEvent());
        }
        else if (location == AdLocation.CoinShop)
        {
            PelviRio.CitrusEventManager.instance.Raise(new AdCoinShopFinishEvent());
        }
        else if (location == AdLocation.AddStamina)
        {
            PelviRio.CitrusEventManager.instance.Raise(new AdRestoreLifeEarlyFinishEvent());
        }
        else if (location == AdLocation.FreeTicket)
        {
            PelviRio.CitrusEventManager.instance.Raise(new AdRestoreTicketEarlyFinishEvent());
        }
        else if ( location == AdLocation.FreeSpin )
        {
            PelviRio.CitrusEventManager.instance.Raise(new FreeSpinCloseEvent());
        }
    }

    /// <summary>
    /// Forwards pause state to the SDK. Pausing records the time that the BackToApp interval in
    /// ShowInterstitial is measured from; resuming tries that interstitial.
    /// </summary>
    void OnApplicationPause(bool isPaused)
    {
        PelviRio.GameDebug.Log("OnApplicationPause = " + isPaused);
        IronSource.Agent.onApplicationPause(isPaused);

        if ( isPaused == false )
        {
            PelviRio.Singleton<AdsUtility>.Instance.ShowInterstitial(AdInterLocation.BackToApp);
        }
        else
        {
            lastHomeOutTime = DateTime.Now;
        }
    }

    void RewardedVideoAvailabilityChangedEvent(bool canShowAd)
    {
        PelviRio.GameDebug.Log("I got RewardedVideoAvailabilityChangedEvent, value = " + canShowAd);
        // Only a change to available is broadcast, so listeners are not told when videos run out.
        if (canShowAd == true)
        {
            PelviRio.CitrusEventManager.instance.Raise(new MapAdsUpdateEvent());
        }
    }

    void RewardedVideoAdOpenedEvent()
    {
        PelviRio.GameDebug.Log("I got RewardedVideoAdOpenedEvent");
        bComplete = false;
    }

    /// <summary>
    /// Marks the view as complete and logs its duration in whole seconds since
    /// RewardedVideoAdStartedEvent, with 1 as the last BI argument.
    /// </summary>
    void RewardedVideoAdRewardedEvent(IronSourcePlacement ssp)
    {
        PelviRio.GameDebug.Log("I got RewardedVideoAdRewardedEvent, amount = " + ssp.getRewardAmount() + " name = " + ssp.getRewardName());
        bComplete = true;
        DateTime tickNow = UnbiasedTime.Instance.Now();
        TimeSpan timeSpan = tickNow - startTime;
        PelviRio.Singleton<BIUtility>.Instance.WatchAd(GetLocationString(), 0, (int)timeSpan.TotalSeconds, -1, 1);
    }

    void RewardedVideoAdClosedEvent()
    {
        // The Rewarded Video ad view is about to be closed. Your activity will regain its focus.
        PelviRio.GameDebug.Log("I got RewardedVideoAdClosedEvent");
        // The one-second delay gives a rewarded callback that arrives after the close time to set
        // bComplete before the outcome is chosen. An incomplete view is logged with 0 and routed
        // to the early-close handler.
        PelviRio.UnityTimer.Start(this, 1, () =>
        {
            if (bComplete == false)
            {
                DateTime tickNow = UnbiasedTime.Instance.Now();
                TimeSpan timeSpan = tickNow - startTime;
                PelviRio.Singleton<BIUtility>.Instance.WatchAd(GetLocationString(), 0, (int)timeSpan.TotalSeconds, -1, 0);
                EarlyCloseVideoCallback();
            }
            else
            {
                WatchVideoCallBack();
            }
        });

        PelviRio.UnityTimer.Start(this, 0.5f, () =>
        {
            PelviRio.CitrusEventManager.instance.Raise(new MusicVolumeEvent(1, 0.5f));
        });

        // Keeps interstitials blocked for ten seconds after a rewarded video closes.
        PelviRio.UnityTimer.Start(this, 10, () =>
        {
            bInRewardedAd = false;
        });
    }

    void RewardedVideoAdStartedEvent()
    {
        PelviRio.GameDebug.Log("I got RewardedVideoAdStartedEvent");
        startTime = UnbiasedTime.Instance.Now();
    }

    void RewardedVideoAdEndedEvent()
    {
        PelviRio.GameDebug.Log("I got RewardedVideoAdEndedEvent");
    }

    void RewardedVideoAdShowFailedEvent(IronSourceError error)
    {
        PelviRio.GameDebug.Log("I got RewardedVideoAdShowFailedEvent, code :  " + error.getCode() + ", description : " + error.getDescription());
        // Restores music and unblocks interstitials at once, because no close callback will
        // follow. location keeps its value.
        PelviRio.CitrusEventManager.instance.Raise(new MusicVolumeEvent(1, 0.5f));
        bInRewardedAd = false;
    }

    void RewardedVideoAdClickedEvent(IronSourcePlacement ssp)
    {
        PelviRio.GameDebug.Log("I got RewardedVideoAdClickedEvent, name = " + ssp.getRewardName());
    }


    void InterstitialAdReadyEvent()
    {
        PelviRio.GameDebug.Log("I got InterstitialAdReadyEvent");
    }

    void InterstitialAdLoadFailedEvent(IronSourceError error)
    {
        PelviRio.GameDebug.Log("I got InterstitialAdLoadFailedEvent, code: " + error.getCode() + ", description : " + error.getDescription());
        // Retries the load every 60 seconds while loads keep failing, because each failure
        // schedules another LoadInterstitial.
        PelviRio.UnityTimer.Start(this, 60.0f, () =>
        {
            LoadInterstitial();
        });
    }

    void InterstitialAdShowSucceededEvent()
    {
        PelviRio.GameDebug.Log("I got InterstitialAdShowSucceededEvent");
    }

    void InterstitialAdShowFailEvent(IronSourceError error)
    {
        PelviRio.GameDebug.Log("I got InterstitialAdShowFailEvent, code :  " + error.getCode() + ", description : " + error.getDescription());
        PelviRio.CitrusEventManager.instance.Raise(new MusicVolumeEvent(1, 0.5f));
        bInInterstitial = false;
        LoadInterstitial();
    }

    void InterstitialAdClickedEvent()
    {
        PelviRio.GameDebug.Log("I got InterstitialAdClickedEvent");
    }

    void InterstitialAdOpenedEvent()
    {
        PelviRio.GameDebug.Log("I got InterstitialAdOpenedEvent");
    }

    void InterstitialAdClosedEvent()
    {
        PelviRio.GameDebug.Log("I got InterstitialAdClosedEvent");
        DateTime tickNow = DateTime.Now;
        // Skips the total when the clock reads at or before the show time. This covers clock
        // changes during the ad and an interstitialStartTime that was never set.
        if (tickNow.CompareTo(interStartTime) > 0)
        {
            // Whole seconds are truncated: 4.9 seconds adds 4 to the stored total.
            int dif = (int)(tickNow - interStartTime).TotalSeconds;
            UserStatusManager.Instance.SetTotalInterTime(
                UserStatusManager.Instance.GetTotalInterTime() + dif);
        }

        // Music, the interstitial flag and the next preload wait three seconds, so
        // ShowInterstitial stays blocked in that window.
        PelviRio.UnityTimer.Start(this, 3.0f, () =>
        {
            PelviRio.CitrusEventManager.instance.Raise(new MusicVolumeEvent(1, 0.5f));
            bInInterstitial = false;
            LoadInterstitial();
        });

    }

    void InterstitialAdRewardedEvent()
    {
        PelviRio.GameDebug.Log("I got InterstitialAdRewardedEvent");
    }

    void BannerAdLoadedEvent()
    {
        PelviRio.Singleton<BIUtility>.Instance.LoadBanner();
        bIsLoadingBanner = false;
        PelviRio.GameDebug.Log("Banner! BannerAdLoadedEvent");
        bHaveBanner = true;

        // Rechecks after a second because ShowBanner may have been followed by HideBanner, or the
        // player may have bought no-ads, while the load was pending.
        PelviRio.Singleton<PelviRio.UnityTimer>.Instance.StartTimer(1.0f, () =>
        {
            if (!bShouldHaveBanner || !CanHaveBanner())
            {
                HideBanner();
            }
        });
    }

    void BannerAdLoadFailedEvent(IronSourceError error)
    {
        // Clearing the loading flag lets the next ShowBanner start a new load; no retry is
        // scheduled here.
        bIsLoadingBanner = false;
        PelviRio.GameDebug.Log("Banner! BannerAdLoadFailedEvent");
    }

    void BannerAdClickedEvent()
    {
        PelviRio.GameDebug.Log("Banner! BannerAdClickedEvent");
    }

    void BannerAdScreenPresentedEvent()
    {
        PelviRio.GameDebug.Log("Banner! BannerAdScreenPresentedEvent");
    }

    void BannerAdScreenDismissedEvent()
    {
        PelviRio.GameDebug.Log("Banner! BannerAdScreenDismissedEvent");
    }

    void BannerAdLeftApplicationEvent()
    {
        PelviRio.GameDebug.Log("Banner! BannerAdLeftApplicationEvent");
    }

    public bool WithInterstitial()
    {
        return bInInterstitial;
    }

    /// <summary>
    /// Turning on blocks interstitials immediately and StopAllCoroutines cancels any pending
    /// delayed clear. Turning off clears the flag after ten seconds, so off then on within ten
    /// seconds leaves it set.
    /// </summary>
    public void SwitchIAPStatus(bool bOn)
    {
        if (bOn)
        {
            bInIAP = true;
            StopAllCoroutines();
        }
        else
        {
            StartCoroutine(crSwitchWithDelay(10.0f));
        }
    }

    /// <summary>
    /// Only started by SwitchIAPStatus; ends the purchase block once the delay elapses.
    /// </summary>
    IEnumerator crSwitchWithDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        bInIAP = false;
    }
}
