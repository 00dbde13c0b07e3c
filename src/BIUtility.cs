/*
 * Collects gameplay, purchase, ad, reward and profile values into string-keyed dictionaries and
 * forwards them to three sinks: an Android Java bridge class, Facebook app events and user
 * properties, and Adjust. Start must run first. It configures Adjust, updates the daily and
 * first-login records, gets the Java bridge handles, and then sends the initial profile and a
 * session event. Nearly every event method fills a dictionary through FillCommonFields, adds its
 * own str, integer and float slots, and hands it to TrackEvent, while profile methods go through
 * SetProfile. Facebook calls wait in coroutines until the SDK is initialized, and Facebook profile
 * posts also wait until an advertising id is known.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PelviRio;
using Facebook.Unity;

public class BIUtility : PelviRio.Singleton<BIUtility>
{
    // Server URL
    public string	m_ServerURL;
    /// <summary>
    /// m_ConfigureURL and the server URL field above are passed as they are to initSensorData in
    /// Start. Nothing in this class assigns either of them, so they must hold their values before
    /// Start runs.
    /// </summary>
    public string	m_ConfigureURL;
    /// <summary>
    /// Start sets this to 0 before passing it to the bridge, so any value set on the component is
    /// overwritten.
    /// </summary>
    public int		m_DebugMode;

    /// <summary>
    /// Filled from GetChannel in Start and sent as "channel" in the initial profile. Events call
    /// GetChannel directly instead of reading this field.
    /// </summary>
    public string	m_Channel;

    private bool    bLoadingInfoDone;

	/// <summary>
	/// Start seeds this from the stored advertiser id, and UpdateAdvertisingId replaces it.
	/// crFacebookUpdateProfile yields until it is non-empty, so Facebook profile posts stay pending
	/// for as long as it is empty.
	/// </summary>
	private string advertiserId = string.Empty;
    /// <summary>
    /// The Unity device identifier, set in Start. InitProfile reuses it under three id keys, and
    /// the Facebook user-properties payload sends it as user_unique_id.
    /// </summary>
    private string deviceID = string.Empty;

    /// <summary>
    /// currentActivity and jc stay null until Start assigns them. TrackEvent and SetProfile call
    /// through jc, so an event or profile method that runs before Start would throw.
    /// </summary>
    private AndroidJavaObject 	currentActivity;
    private AndroidJavaClass 	jc;

    /// <summary>
    /// The order in Start matters. The day and first-login records are written before any event, so
    /// FillCommonFields' new-user flag sees them. The bridge handles are assigned before
    /// InitProfile and SessionStart, which send through them.
    /// </summary>
    void Start()
    {
        string appToken = "ADJUST_APP_TOKEN";
        // Adjust is configured and started here only when an Adjust component exists in the loaded
        // scenes. Otherwise this method does not start the SDK and registers no attribution
        // callback.
        com.adjust.sdk.Adjust adjust = FindObjectOfType<com.adjust.sdk.Adjust>();
        if (adjust != null)
        {
            com.adjust.sdk.AdjustConfig config = null;

            // The config and the component both get the production environment and Info logging.
            // Sending in the background and event buffering are turned on, and attribution changes
            // are routed to AttributionChangedCallback.
            config = new com.adjust.sdk.AdjustConfig(appToken, com.adjust.sdk.AdjustEnvironment.Production);
            adjust.environment = com.adjust.sdk.AdjustEnvironment.Production;
            config.logLevel = com.adjust.sdk.AdjustLogLevel.Info;
            adjust.logLevel = com.adjust.sdk.AdjustLogLevel.Info;
            config.setSendInBackground(true);
            config.setEventBufferingEnabled(true);
            config.setAttributionChangedDelegate(AttributionChangedCallback, "Adjust");
            // The device identifier is added as a session callback parameter before Adjust.start,
            // so it is attached to the Adjust session data.
            com.adjust.sdk.Adjust.addSessionCallbackParameter("deviceId", SystemInfo.deviceUniqueIdentifier);
            
            com.adjust.sdk.Adjust.start(config);
        }

        // handle new day event
        if (UserStatusManager.Instance.IsANewDay())
        {
            // Runs only on the first launch of a new day. Per-day social data is updated first,
            // then the stored current day and status history advance, and last CheckDay2Login
            // compares the recorded first-login date with yesterday.
            UserSocialManager.Instance.UpdatePerDay();

            UserStatusManager.Instance.UpdateCurrentDay();
            UserStatusManager.Instance.UpdateStatusHistory();

            CheckDay2Login();
        }

        // The first login will be recorded forever
        if(UserStatusManager.Instance.GetFirstLoginDay() == 0 && UserStatusManager.Instance.GetFirstLoginYear() == 0)
        {
            // A stored first-login day and year that are both zero mean none has been recorded
            // yet, so the current unbiased time is saved once. This block runs after the new-day
            // block, so on the very first launch CheckDay2Login still sees zeros and does not
            // fire.
            System.DateTime now = UnbiasedTime.Instance.Now();
            UserStatusManager.Instance.SetFirstLoginYear(now.Year);
            UserStatusManager.Instance.SetFirstLoginDay(now.DayOfYear);
        }

        // Keeps this component alive across scene loads, so the Facebook coroutines it starts keep
        // running after a scene change.
        DontDestroyOnLoad(this);

        m_DebugMode = 0;
        m_Channel = GetChannel();

		// Reloads the advertiser id saved in an earlier run, so Facebook profile posts can go out
		// at once without waiting for the async request in InitProfile.
		advertiserId = UserStatusManager.Instance.GetAdvertiserId();
        deviceID = SystemInfo.deviceUniqueIdentifier;

        ////Connect with java side
		AndroidJavaClass jClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        // The current activity is read from UnityPlayer's static field once and passed to every
        // later bridge call.
        currentActivity = jClass.GetStatic<AndroidJavaObject>("currentActivity");
        jc = new AndroidJavaClass("com.brilero.valtefen.SensorDataBridge");

		// The bridge receives both URLs, the debug mode, the activity and the device id. Its
		// returned string is only logged and never checked.
		string openRet = jc.CallStatic<string>("initSensorData", m_ServerURL, m_ConfigureURL, m_DebugMode, currentActivity, deviceID);

        PelviRio.GameDebug.Log(openRet);
        PelviRio.GameDebug.Log("Sensor data initialization finish");

        // The profile is sent to the bridge before the first session event is tracked.
        InitProfile();

        // Session start event
        SessionStart();
    }

    /// <summary>
    /// Adjust calls this when the attribution changes. Only network and campaign are stored, and
    /// the other fields are only logged. A non-null network is saved and sent to the profile at
    /// once through UpdateInstallSources. A null campaign is stored as "No Campaign", so every
    /// callback overwrites the stored campaign.
    /// </summary>
    void AttributionChangedCallback(com.adjust.sdk.AdjustAttribution attributionData)
    {
        PelviRio.GameDebug.Log("Attribution changed!");

        if (attributionData.trackerName != null)
        {
            PelviRio.GameDebug.Log("Tracker name: " + attributionData.trackerName);
        }
        if (attributionData.trackerToken != null)
        {
            PelviRio.GameDebug.Log("Tracker token: " + attributionData.trackerToken);
        }
        if (attributionData.network != null)
        {
            UserStatusManager.Instance.SetInstallsSources(attributionData.network);
            UpdateInstallSources();
            PelviRio.GameDebug.Log("Network: " + attributionData.network);
        }
        if (attributionData.campaign != null)
        {
            UserStatusManager.Instance.SetCampaign(attributionData.campaign);
            PelviRio.GameDebug.Log("Campaign: " + attributionData.campaign);
        }
        else
        {
            UserStatusManager.Instance.SetCampaign("No Campaign");
        }
        if (attributionData.adgroup != null)
        {
            PelviRio.GameDebug.Log("Adgroup: " + attributionData.adgroup);
        }
        if (attributionData.creative != null)
        {
            PelviRio.GameDebug.Log("Creative: " + attributionData.creative);
        }
        if (attributionData.clickLabel != null)
        {
            PelviRio.GameDebug.Log("Click label: " + attributionData.clickLabel);
        }
        if (attributionData.adid != null)
        {
            PelviRio.GameDebug.Log("ADID: " + attributionData.adid);
        }
    }

    /// <summary>
    /// Returns one fixed string. FillCommonFields calls this for every event and Start copies it
    /// into m_Channel for the profile, so changing it changes the channel everywhere.
    /// </summary>
    private string	GetChannel()
    {
        string strResult = "candyblast_gp";
    	return strResult;
    }

    void OnApplicationQuit()
    {
        // App end event in all situation
        SessionEnd();
    }

    /// <summary>
    /// Sends only the common fields under a fixed test event name.
    /// </summary>
    public void SendTestEvent()
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        
        FillCommonFields(dic);

		TrackEvent("Test_Event_Fenberio", dic);
    }

    /// <summary>
    /// Builds the identity part of the profile. The device id is written under three id keys, and
    /// the install source and campaign come from what the attribution callback stored, which may
    /// still be empty on the first run.
    /// </summary>
    public void InitProfile()
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("channel", m_Channel);

        dic.Add("deviceID", deviceID);
        dic.Add("udid", deviceID);
        dic.Add("appsflyerid", deviceID);

        dic.Add("version", Application.version);
        dic.Add("codename", "Candy_Cube_Blast" );
        dic.Add("InstallSources", UserStatusManager.Instance.GetInstallsSources());
        dic.Add("Campaign", UserStatusManager.Instance.GetCampaign());

        // Install time/date
        if(UserStatusManager.Instance.GetIntallTimeTick() == 0)
        {
            // The install tick is written only while the stored value is zero. The first
            // InitProfile call therefore fixes the install time, and later calls reuse it. Both
            // the full "yyyy-MM-dd HH:mm:ss" string and the date-only string come from that single
            // tick.
            UserStatusManager.Instance.SetIntallTimeTick(UnbiasedTime.Instance.Now().Ticks);
        }
        dic.Add("installtime", new System.DateTime(UserStatusManager.Instance.GetIntallTimeTick()).ToString("yyyy-MM-dd HH:mm:ss"));
        dic.Add("installdate", new System.DateTime(UserStatusManager.Instance.GetIntallTimeTick()).ToString("yyyy-MM-dd"));

        // Release mode
        string strMode = string.Empty;
        strMode = "release";
        dic.Add("mode", strMode);
		dic.Add("abTestId", UserStatusManager.Instance.GetABTestId());
        // SetProfile sends this to the bridge at once and starts a Facebook coroutine that waits
        // for FB initialization and for a non-empty advertiserId.
        SetProfile(dic);
		
        // The advertising id request is asynchronous. Only an empty error leads to
        // UpdateAdvertisingId, which stores the id, sends it as its own profile update and lets
        // waiting Facebook profile posts continue. On an error the previously stored id stays in
        // use.
        Application.RequestAdvertisingIdentifierAsync(
			(string advertisingId, bool trackingEnabled, string error) =>
            {
				if (string.IsNullOrEmpty(error))
                {
					UpdateAdvertisingId(advertisingId);
                }
			}
		);
	}

    /// <summary>
    /// Sends a snapshot of progress, economy, ad, team and contact values. The optional keys are
    /// added only when a value exists, so a missing key means "never recorded" and not zero.
    /// </summary>
    public void UpdateProfile()
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();

        // Game data
        int lv = UserStatusManager.Instance.GetClearedLevel();
		dic.Add("lv", lv);
        // Item ids 1 and 401 are reported here as "coins" and "items". FillCommonFields sends the
        // same two counts as integer4 and integer8.
        dic.Add("coins", UserItemManager.Instance.GetCount(1));
        dic.Add("items", UserItemManager.Instance.GetCount(401));
        dic.Add("resourceVersion", PelviRio.Singleton<GameAssetManager>.Instance.GetBundleVersionAndId());
        dic.Add("isFacebookLogin", FB.IsLoggedIn);

        if(UserStatusManager.Instance.FBIdExsits())
        {
            dic.Add("facebookID", UserStatusManager.Instance.GetCurrentUserFBId() );
        }

        long facebookBind = UserStatusManager.Instance.GetFacebookBindTick();
        // Ticks go through DateTime(long). A stored tick of 0 means the value was never set, and
        // this check skips it.
        if ( facebookBind > 0  )
        {
            dic.Add("facebookbindtime", new System.DateTime(facebookBind).ToString("yyyy-MM-dd HH:mm:ss"));
            dic.Add("facebookbinddate", new System.DateTime(facebookBind).ToString("yyyy-MM-dd"));
        }

        long lastIAP = UserStatusManager.Instance.GetLastIAPTick();
        // The last-purchase key pair is added only after at least one stored purchase tick exists.
        if(lastIAP > 0)
        {
            dic.Add("lastpaidtime", new System.DateTime(lastIAP).ToString("yyyy-MM-dd HH:mm:ss"));
            dic.Add("lastpaiddate", new System.DateTime(lastIAP).ToString("yyyy-MM-dd"));
        }

        long lastLogin = UserStatusManager.Instance.GetLastLoginTick();
        if(lastLogin > 0)
        {
            dic.Add("lastlogintime", new System.DateTime(lastLogin).ToString("yyyy-MM-dd HH:mm:ss"));
            dic.Add("lastlogindate", new System.DateTime(lastLogin).ToString("yyyy-MM-dd"));
        }

		dic.Add("weeklycardnum", UserStatusManager.Instance.GetTotalWeekly());

        // The stored IAP totals are divided by 100f to get floats. For example, a stored 1299 is
        // sent as 12.99, and the max value is converted the same way.
        dic.Add("paidAmount", UserStatusManager.Instance.GetIAPValue() / 100f);
        dic.Add("maxPaidAmount", UserStatusManager.Instance.GetIAPMax() / 100f);
        dic.Add("sessionCount", UserStatusManager.Instance.GetSessionCount());
        dic.Add("playCount", UserStatusManager.Instance.GetPlayCount());
        dic.Add("notification", UserStatusManager.Instance.GetNotificationToggle());
        dic.Add("paidnum", UserStatusManager.Instance.GetIAPCount());
        dic.Add("currentTheme", UserStatusManager.Instance.GetCurrentThemeType());

        // total cost
        dic.Add("costcoins", UserStatusManager.Instance.GetTotalCoins());
        dic.Add("costhammers", UserStatusManager.Instance.GetTotalHammers());
        dic.Add("costplussteps", UserStatusManager.Instance.GetTotalPlusSteps());

        // ads
        dic.Add("rewardStartCount", UserStatusManager.Instance.GetTotalRewardedStartTime());
        dic.Add("rewardEndCount", UserStatusManager.Instance.GetTotalRewardedEndTime());
        dic.Add("interStartCount", UserStatusManager.Instance.GetTotalInterCount());
        dic.Add("interEndTime", UserStatusManager.Instance.GetTotalInterTime());

        // teams
        dic.Add("teamID", UserStatusManager.Instance.GetTeamId());
        dic.Add("teamNum", UserStatusManager.Instance.GetCurrentTeamMember());
        dic.Add("teamMaxNum", UserStatusManager.Instance.GetMaxTeamMember());
        dic.Add("starNum", UserDataManager.Instance.LevelDataSave.GetLevelStarTotal());
        dic.Add("teamHelp", UserStatusManager.Instance.GetTeamHelps());
        dic.Add("teamInviteNum", UserStatusManager.Instance.GetTeamInvites());
        dic.Add("teamLives", UserStatusManager.Instance.GetTeamReceives());

        // Each email is read twice, once for the check and once for the value, and is sent only
        // when non-empty.
        if(!string.IsNullOrEmpty(UserStatusManager.Instance.GetFacebookEmail()))
        {
            dic.Add("facebookEmail", UserStatusManager.Instance.GetFacebookEmail() );
        }

        if (!string.IsNullOrEmpty(UserStatusManager.Instance.GetFeedbackEmail()))
        {
            dic.Add("feedbackEmail", UserStatusManager.Instance.GetFeedbackEmail());
        }

        SetProfile(dic);
    }

    /// <summary>
    /// Sends only the InstallSources key. The attribution callback calls it right after storing a
    /// new network, so the profile follows attribution without a full UpdateProfile.
    /// </summary>
    public void UpdateInstallSources()
    {
		Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("InstallSources", UserStatusManager.Instance.GetInstallsSources() );
		SetProfile(dic);
    }

	/// <summary>
	/// Saves the id first and then updates advertiserId. Changing the field lets every pending
	/// crFacebookUpdateProfile coroutine continue, including the one the SetProfile call below
	/// starts.
	/// </summary>
	public void UpdateAdvertisingId(string id)
	{
		UserStatusManager.Instance.SetAdvertiserId(id);
		advertiserId = id;

		Dictionary<string, object> dic = new Dictionary<string, object>();
		dic.Add("advertisingId", id);
        SetProfile(dic);
    }

    /// <summary>
    /// DeepLink calls this with the campaign and ad set parsed from a URL. The install source is
    /// written as the fixed "FB" under the key "InstallSource", which is a different key from the
    /// "InstallSources" that other methods set.
    /// </summary>
    public void UpdateAdScheme(string campaign, string adset)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("AdCampaign", campaign);
        dic.Add("AdSet", adset);
		dic.Add("InstallSource", "FB");
        SetProfile(dic);
    }

    //事件类型	App活跃	"event": "session"
    public void SessionStart()
    {
        // integer0 carries the lifetime session count and integer1 today's session count, both
        // cast to int. EndLoading sends the same pair.
        Dictionary<string, object> dic = new Dictionary<string, object>();
        
        FillCommonFields(dic);
        dic.Add("integer0", (int) UserStatusManager.Instance.GetSessionCount());
        dic.Add("integer1", (int) UserStatusManager.Instance.GetTotalSessionToday());

		TrackEvent("session", dic);
    }

    public void SessionEnd()
    {

    }

    // Loading begin event
    public void StartLoading()
    {
        // Carries only the common fields. EndLoading sends the matching end event with session
        // counts.
        Dictionary<string, object> dic = new Dictionary<string, object>();
        
        FillCommonFields(dic);

		TrackEvent("start_loading", dic);
    }

    // Loading end event
    public void EndLoading()
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        
        FillCommonFields(dic);

        dic.Add("integer0", (int) UserStatusManager.Instance.GetSessionCount());
        dic.Add("integer1", (int) UserStatusManager.Instance.GetTotalSessionToday());

		TrackEvent("end_loading", dic);
    }

    // Start IAP event
    public void StartPurchaseIAP(string productId, float price, int coinValue, int hammerValue = 0)
    {
        // StartPurchaseEvent is raised on the shared event manager before tracking. PurchaseIAP
        // raises the matching FinishPurchaseEvent after its own event, and FailIAP raises neither.
        CitrusEventManager.instance.Raise(new StartPurchaseEvent());

        Dictionary<string, object> dic = new Dictionary<string, object>();

        FillCommonFields(dic);

        dic.Add("str1", productId);
        // The IAP events share one slot layout: str0 order id, str1 product id, str3 diamond
        // status as text, integer1 coins, integer2 hammers and float0 price.
        dic.Add("str3", UserStatusManager.currentDiamondStatus.ToString() );
        dic.Add("integer1", coinValue);
        dic.Add("integer2", hammerValue);
        dic.Add("float0", price);

		TrackEvent("start_iap", dic);
    }

    /// <summary>
    /// Uses the same slot layout as start_iap and adds the order id in str0. The receipt is
    /// accepted but not put into the event.
    /// </summary>
    public void IAPChannelSuccess(string orderId, string productId, string receipt, int coinValue, float price, int hammerValue = 0)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();

        FillCommonFields(dic);

        dic.Add("str0", orderId);
        dic.Add("str1", productId);
        dic.Add("str3", UserStatusManager.currentDiamondStatus.ToString());
        dic.Add("integer1", coinValue);
        dic.Add("integer2", hammerValue);
        dic.Add("float0", price);

        TrackEvent("iap_channelsuccess", dic);
    }

    /// <summary>
    /// Sent between the channel success and the final result, with the same slots as
    /// iap_channelsuccess.
    /// </summary>
    public void IAPStartVerify(string orderId, string productId, string receipt, int coinValue, float price, int hammerValue = 0)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();

        FillCommonFields(dic);

        dic.Add("str0", orderId);
        dic.Add("str1", productId);
        dic.Add("str3", UserStatusManager.currentDiamondStatus.ToString());
        dic.Add("integer1", coinValue);
        dic.Add("integer2", hammerValue);
        dic.Add("float0", price);

        TrackEvent("iap_startVerify", dic);
    }

    // IAP
    public void PurchaseIAP(string orderId, string productId, string receipt, int coinValue, float price, bool bVerify, bool bSandbox, int hammerValue = 0)
    {
        // In addition to the shared IAP slots, str4 and str5 carry the stored install source and
        // campaign, and transactionId repeats the order id.
        Dictionary<string, object> dic = new Dictionary<string, object>();

        FillCommonFields(dic);

        dic.Add("str0", orderId);
        dic.Add("str1", productId);
        dic.Add("str3", UserStatusManager.currentDiamondStatus.ToString() );
        dic.Add("str4", UserStatusManager.Instance.GetInstallsSources() );
        dic.Add("str5", UserStatusManager.Instance.GetCampaign() );
        if (bVerify && !bSandbox)
        {
            // integer0 is 0 only for a verified, non-sandbox purchase. For example, verified and
            // live gives 0, verified in sandbox gives 1, and unverified gives 1.
            dic.Add("integer0", 0);
        }
        else
        {
            //verify fail or Sandbox mode or editor test.
            dic.Add("integer0", 1);
        }
        dic.Add("integer1", coinValue);
        dic.Add("integer2", hammerValue);
        dic.Add("float0", price);
        dic.Add("transactionId", orderId);
		
        TrackEvent("iap_made", dic);

        // Raised after iap_made is tracked, whatever the verification or sandbox result.
        CitrusEventManager.instance.Raise(new FinishPurchaseEvent());

        // Report to ad channel.
        if (!bSandbox)
        {
            if (bVerify)
            {
                // The reported revenue is the price times 0.7. For example, 4.99 becomes about
                // 3.49. This value is used for both the Adjust revenue and the Facebook purchase,
                // and the order id becomes the Adjust transaction id.
                float usd_price = price * 0.7f;
				Dictionary<string, string> eventValues = new Dictionary<string, string>();
                eventValues.Add("af_currency", "USD");
                eventValues.Add("af_revenue", usd_price.ToString());
                eventValues.Add("af_quantity", "1");
                eventValues.Add("af_product", productId);
                eventValues.Add("af_verify", bVerify.ToString());

                // Adjust
                com.adjust.sdk.AdjustEvent revenueEvent = new com.adjust.sdk.AdjustEvent("ADJUST_REVENUE_EVENT_TOKEN");
                revenueEvent.setRevenue(usd_price, "USD");
                revenueEvent.setTransactionId(orderId);
                com.adjust.sdk.Adjust.trackEvent(revenueEvent);
                PelviRio.GameDebug.Log("Tracking iap_mapd to adjust: " + usd_price);

                // Facebook
                FB.LogPurchase(usd_price, "USD", dic);
            }
        }
    }

    /// <summary>
    /// Callers pass only the product id and a reason, so the diamond, hammer and price values are
    /// rebuilt from the product id. An empty orderId leaves str0 out.
    /// </summary>
    public void FailIAP(string productId, string reason, string orderId = "")
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();

        FillCommonFields(dic);

        if (!string.IsNullOrEmpty(orderId))
        {
            dic.Add("str0", orderId);
        }
		dic.Add("str1", productId);
        dic.Add("str2", reason);

        // Extra value
        int Diamond = 0;
        int Hammer = 0;
        float Price = 0.0f;
        // A theme id keeps all three values at zero. The two weekly-card ids use fixed amounts and
        // prices. A pack id reads its reward pair and price from the IAP controller tables at the
        // index from GameUtility.GetPackageIndex. Any other id is looked up in the diamond data.
        if (productId.StartsWith("com.keplerlite.theme"))
        {

        }
        else if(productId == "com.keplerlite.renewweeklycard")
        {
            Diamond = 1000;
            Price = 3.99f;
        }
        else if(productId == "com.keplerlite.weeklycard")
        {
            Diamond = 700;
            Price = 2.99f;
        }
        else if(productId.StartsWith("com.keplerlite.newpack"))
        {
            int index = GameUtility.GetPackageIndex(productId);
            Diamond = PelviRio.Singleton<NetworkHost>.Instance.iapController.PackReward[index][0];
            Hammer = PelviRio.Singleton<NetworkHost>.Instance.iapController.PackReward[index][1];
            Price = PelviRio.Singleton<NetworkHost>.Instance.iapController.PackPrice[index];
        }
        else
        {
            // "_2x" is removed before the lookup, and the diamonds are doubled but the price is
            // not. For example, a base entry of 500 diamonds at 4.99 is reported as 1000 diamonds
            // and 4.99. Replace removes every "_2x" in the id, not only the suffix.
            int scale = 1;
            if (productId.EndsWith("_2x"))
            {
                scale = 2;
            }
            GameDataDiamond data = GameDiamondManager.Instance.GetDiamondDataByItemId(productId.Replace("_2x", string.Empty));
            Diamond = data.diamondInformation.Diamond * scale;
            Price = data.diamondInformation.Price;
        }

        dic.Add("integer1", Diamond);
        dic.Add("integer2", Hammer);
        dic.Add("float0", Price);

        TrackEvent("iap_fail", dic);
    }

    /// <summary>
    /// Here the diamond status is carried in str0 rather than str3, as the purchase events use.
    /// </summary>
    public void LinkIAP()
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();

        FillCommonFields(dic);

        dic.Add("str0", UserStatusManager.currentDiamondStatus.ToString() );

        TrackEvent("link_iap", dic);
    }

    /// <summary>
    /// Step 1 is labeled "start" even when isComplete is true. A later step is labeled "complete"
    /// only when isComplete is true, and otherwise str0 is left out. integer0 and integer3 are
    /// always 0.
    /// </summary>
    public void StartFTUE(int chapterID, int stepID, bool isComplete)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();

        FillCommonFields(dic);

        if(stepID == 1)
        {
            dic.Add("str0", "start");
        }
        else if(isComplete)
        {
            dic.Add("str0", "complete");
        }

        dic.Add("integer0", 0);
        dic.Add("integer1", chapterID);
        dic.Add("integer2", stepID);
        dic.Add("integer3", 0);


        TrackEvent("user_guide", dic);
    }

    /// <summary>
    /// The default duration of -1, or any negative value, leaves integer1 out, so only comics with
    /// a measured duration report one.
    /// </summary>
    public void WatchComic(int comicId, string status, int duration = -1)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();

        FillCommonFields(dic);

        dic.Add("integer0", comicId);
        dic.Add("str0", status);
        if(duration >= 0)
        {
            dic.Add("integer1", duration);
        }

        TrackEvent("watch_comic", dic);
    }

    public void Rate(string status)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();

        FillCommonFields(dic);

        dic.Add("str0", status);

        TrackEvent("rate", dic);
    }

    /// <summary>
    /// A negative watched, duration or bComplete value leaves its slot out. After tracking, a
    /// bComplete above zero adds one to the stored rewarded-end count, while 0 is sent but not
    /// counted. StartWatchAd keeps the matching start count, and UpdateProfile reports both.
    /// </summary>
    public void WatchAd(string type, int sdkID, int watched, int duration, int bComplete)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();

        FillCommonFields(dic);

        dic.Add("str0", type);
        dic.Add("integer0", sdkID);
        if(watched >= 0)
        {
            dic.Add("integer1",watched);
        }
        if(duration >= 0)
        {
            dic.Add("integer2",duration);
        }
        if(bComplete >= 0)
        {
            dic.Add("integer3",bComplete);
        }

        TrackEvent("video_ads", dic);

        if(bComplete > 0)
        {
            UserStatusManager.Instance.SetTotalRewardedEndTime(UserStatusManager.Instance.GetTotalRewardedEndTime() + 1);
        }
    }

    public void PreWatchAd(string type)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        
        FillCommonFields(dic);

        dic.Add("str0", type);

        TrackEvent("video_page", dic);
    }

    public void StartWatchAd(string type)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        
        FillCommonFields(dic);

        dic.Add("str0", type);

        TrackEvent("start_video_ads", dic);
        
		// Counted after the event is tracked. UpdateProfile reports it as rewardStartCount.
		UserStatusManager.Instance.SetTotalRewardedStartTime(UserStatusManager.Instance.GetTotalRewardedStartTime() + 1);
    }
    
    public void ShowInterstitial(string location)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        
        FillCommonFields(dic);

        dic.Add("str0", location);

        TrackEvent("interstitial", dic);
        
        // Each call adds one to the stored interstitial count, which UpdateProfile reports as
        // interStartCount.
        UserStatusManager.Instance.SetTotalInterCount(UserStatusManager.Instance.GetTotalInterCount() + 1);
    }

    public void LoadInterstitial()
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        
        FillCommonFields(dic);

        TrackEvent("loadinterstitial", dic);
    }

    public void LoadBanner()
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        
        FillCommonFields(dic);

        TrackEvent("loadbanner", dic);
    }

    /// <summary>
    /// Adds one to the stored hammer total on every call, whatever itemID is, and UpdateProfile
    /// reports this as costhammers. The price and count are not sent.
    /// </summary>
    public void PurchaseBattleItem(int price, int itemID, int count)
    {
        UserStatusManager.Instance.SetTotalHammers(UserStatusManager.Instance.GetTotalHammers() + 1);
        
        Dictionary<string, object> dic = new Dictionary<string, object>();
        
        FillCommonFields(dic);

        dic.Add("str0", "battle_item");
        dic.Add("integer0", itemID);
        // str1 names the level kind from SpecialLevel: 1 is "sunflower_level", 2 is "chick_level",
        // and any other value is "simple_level".
        if (GameLevelManager.Instance.SpecialLevel == 1)
        {
            dic.Add("str1", "sunflower_level");
        }
        else if (GameLevelManager.Instance.SpecialLevel == 2)
        {
            dic.Add("str1", "chick_level");
        }
        else
        {
            dic.Add("str1", "simple_level");
        }

        TrackEvent("purchase", dic);
    }

    /// <summary>
    /// StartBattleItem and CancelBattleItem share the "purchase" event name with
    /// PurchaseBattleItem, and only str0 tells them apart.
    /// </summary>
    public void StartBattleItem(int itemID)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        
        FillCommonFields(dic);

        dic.Add("str0", "start_battle_item");
        dic.Add("integer0", itemID);

        TrackEvent("purchase", dic);
    }

    public void CancelBattleItem(int itemID)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        
        FillCommonFields(dic);

        dic.Add("str0", "cancel_battle_item");
        dic.Add("integer0", itemID);

        TrackEvent("purchase", dic);
    }

    public void FillStamina(int price, string location)
    {
        // Adds one to the stored stamina total before tracking. integer0 is always 1 and integer1
        // is the price.
        UserStatusManager.Instance.SetTotalStamina(UserStatusManager.Instance.GetTotalStamina() + 1);
        
        Dictionary<string, object> dic = new Dictionary<string, object>();
        
        FillCommonFields(dic);

        dic.Add("str0", "fill_stamina");
        dic.Add("str1", location);
        dic.Add("integer0", 1);
        dic.Add("integer1", price);

        TrackEvent("purchase", dic);
    }

    public void PlusStep(int price)
    {
        // Adds one to the stored plus-step total, which UpdateProfile reports as costplussteps.
        UserStatusManager.Instance.SetTotalPlusSteps(UserStatusManager.Instance.GetTotalPlusSteps() + 1);
        
        Dictionary<string, object> dic = new Dictionary<string, object>();
        
        FillCommonFields(dic);

        dic.Add("str0", "plus_step");
        dic.Add("integer0", 1);
        dic.Add("integer1", price);

        TrackEvent("purchase", dic);
    }

    /// <summary>
    /// Records a coin exchange under "purchase" with the item id in str1.
    /// </summary>
    public void PurchaseCoin(string itemId)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        
        FillCommonFields(dic);

        dic.Add("str0", "exchange_coins");
        dic.Add("str1", itemId);

        TrackEvent("purchase", dic);
    }

    public void PurchaseSunflowerTicket()
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();

        FillCommonFields(dic);

        dic.Add("str0", "sunflower_coins_buy");

        // dicSunflower is a separate dictionary, filled from dic before the first TrackEvent.
        // TrackEvent adds a "TestMode" key to whatever dictionary it receives, so passing dic
        // twice would make that second Add throw.
        Dictionary<string, object> dicSunflower = new Dictionary<string, object>();

        dicSunflower.AddAllKVPFrom(dic);

        TrackEvent("purchase", dic);
        TrackEvent("sunflower_levels_buy", dicSunflower);
    }

    public void PurchaseChickTicket()
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();

        FillCommonFields(dic);

        dic.Add("str0", "chick_coins_buy");

        // Uses a separate dictionary for the same reason as PurchaseSunflowerTicket: TrackEvent
        // adds TestMode to the dictionary it is given.
        Dictionary<string, object> dicChick = new Dictionary<string, object>();

        dicChick.AddAllKVPFrom(dic);

        TrackEvent("purchase", dic);
        TrackEvent("chick_levels_buy", dicChick);
    }

    /// <summary>
    /// Records which choice was made on the IAP failure notice, as str0.
    /// </summary>
    public void IAPFailNotice(string choose)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        
        FillCommonFields(dic);

        dic.Add("str0", choose);

        TrackEvent("iap_fail_notice", dic);
    }

    public void GetGiftPackage(GameDataMapReward.MapReward reward)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        
        FillCommonFields(dic);

        // The type of the first content item decides the label, with type 6 labeled "fragment" and
        // anything else "gift". This requires reward.Content to have at least one entry.
        if (GameItemManager.Instance.GetItem(reward.Content[0]).Type == 6)
        {
            dic.Add("str0", "fragment");
        }
        else
        {
            dic.Add("str0", "gift");
        }
        Dictionary<string, int> dicReward = new Dictionary<string, int>();
        for (int i = 0; i < reward.Content.Count; i++)
        {
            // For example, Content [1, 401] with Count [50, 2] gives integer0 = 50 and data0 =
            // {"reward_1":50,"reward_401":2}. A content id that appears twice makes dicReward.Add
            // throw.
            dicReward.Add("reward_" + reward.Content[i].ToString(), reward.Count[i]);
            if (reward.Content[i] == 1 && !dic.ContainsKey("integer0"))
            {
                dic.Add("integer0", reward.Count[i]);
            }
            else if (reward.Content[i] == 0 && !dic.ContainsKey("integer1"))
            {
                dic.Add("integer1", reward.Count[i]);
            }
        }
        // data0 holds the full reward list as a JSON object string of reward_<id> to count.
        dic.Add("data0", MiniJSON.Json.Serialize(dicReward));

        TrackEvent("reward_get", dic);
    }

    /// <summary>
    /// Sends one fragment under "reward_get" with a count of 1 for that piece id in data0.
    /// </summary>
    public void GetPiece(int pieceId)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();

        FillCommonFields(dic);

        dic.Add("str0", "fragment");

        Dictionary<string, int> dicReward = new Dictionary<string, int>();
        dicReward.Add("reward_" + pieceId.ToString(), 1);
        dic.Add("data0", MiniJSON.Json.Serialize(dicReward));

        TrackEvent("reward_get", dic);
    }

    /// <summary>
    /// Works like GetGiftPackage but is keyed by GameDataItem.Id. The first count for id 1 goes to
    /// integer0 and the first for id 0 goes to integer1, and a repeated item id makes dicReward.Add
    /// throw.
    /// </summary>
    public void GetLevelRewards(List<KeyValuePair<GameDataItem, int>> itemList)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        
        FillCommonFields(dic);

        dic.Add("str0", "complete");

        Dictionary<string,int> dicReward = new Dictionary<string, int>();
        for(int i=0;i<itemList.Count;i++)
        {
            var kvp = itemList[i];
            var itemData = kvp.Key;
            int rewardCount = itemList[i].Value;
            dicReward.Add("reward_" + itemData.Id.ToString(), rewardCount);

            if (itemData.Id == 1 && !dic.ContainsKey("integer0"))
            {
                dic.Add("integer0", rewardCount);
            }
            else if (itemData.Id == 0 && !dic.ContainsKey("integer1"))
            {
                dic.Add("integer1", rewardCount);
            }
        }
        dic.Add("data0", MiniJSON.Json.Serialize(dicReward));

        TrackEvent("reward_get", dic);
    }

    /// <summary>
    /// The reward count is in integer0, integer1 is left out, and the achievement id and level use
    /// integer2 and integer3.
    /// </summary>
    public void GetAchievementRewards(int count, int achievementId, int achievementLevel)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        
        FillCommonFields(dic);

        dic.Add("str0", "achievement");
        dic.Add("integer0", count);
        dic.Add("integer2", achievementId);
        dic.Add("integer3", achievementLevel);

        TrackEvent("reward_get", dic);
    }

    /// <summary>
    /// integer0 is always 0 and the rewarded count is carried in integer1.
    /// </summary>
    public void GetFacebookRewards(int count)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        
        FillCommonFields(dic);

        dic.Add("str0", "link_facebook");
        dic.Add("integer0", 0);
        dic.Add("integer1", count);

        TrackEvent("reward_get", dic);
    }

    /// <summary>
    /// Hearts and unlimited counts use integer10 and integer11. FillCommonFields already fills
    /// integer4 to integer9 and AddStepInfo can add integer12, so reusing those keys would make Add
    /// throw.
    /// </summary>
    public void GetCompleteRewards(int hammerCount, int coinCount, int heartCount, int unlimitedCount)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        
        FillCommonFields(dic);

        dic.Add("str0", "complete");
        dic.Add("integer0", hammerCount);
        dic.Add("integer1", coinCount);
        dic.Add("integer10", heartCount);
        dic.Add("integer11", unlimitedCount);

        TrackEvent("reward_get", dic);
    }

    /// <summary>
    /// The event name comes from the caller. When it is "first_spin", a separate Adjust event is
    /// also sent after tracking.
    /// </summary>
    public void GetSpinRewards(int rewardId, int rewardCount, string eventName)
    {
        Dictionary<string,object> dic = new Dictionary<string, object>();

        FillCommonFields(dic);

        dic.Add("integer0", rewardId);
        dic.Add("integer1", rewardCount);

        TrackEvent(eventName, dic);

        if(eventName == "first_spin")
        {
            com.adjust.sdk.AdjustEvent firstSpin = new com.adjust.sdk.AdjustEvent("ADJUST_FIRST_SPIN_EVENT_TOKEN");
            com.adjust.sdk.Adjust.trackEvent( firstSpin );
        }
    }

    /// <summary>
    /// Uses the same layout as GetCompleteRewards, with integer2 adding the total number of days.
    /// </summary>
    public void GetDailyRewards(int hammerCount, int coinCount, int totalDays, int heartCount, int unlimitedCount)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();

        FillCommonFields(dic);

        dic.Add("str0", "daily_bonus");
        dic.Add("integer0", hammerCount);
        dic.Add("integer1", coinCount);
        dic.Add("integer2", totalDays);
        dic.Add("integer10", heartCount);
        dic.Add("integer11", unlimitedCount);

        TrackEvent("reward_get", dic);
    }
    
    /// <summary>
    /// The caller's text becomes str0, and the rest uses the same integer layout as the other
    /// reward methods.
    /// </summary>
    public void GetBackRewards(string text, int hammerCount, int coinCount, int heartCount, int unlimitedCount)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();

        FillCommonFields(dic);

        dic.Add("str0", text);
        dic.Add("integer0", hammerCount);
        dic.Add("integer1", coinCount);
        dic.Add("integer10", heartCount);
        dic.Add("integer11", unlimitedCount);

        TrackEvent("reward_get", dic);
    }

    public void GetLinkRewards(int hammerCount, int coinCount, int heartCount, int unlimitedCount)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        
        FillCommonFields(dic);

        dic.Add("str0", "link_reward");
        dic.Add("integer0", hammerCount);
        dic.Add("integer1", coinCount);
        dic.Add("integer10", heartCount);
        dic.Add("integer11", unlimitedCount);

        TrackEvent("reward_get", dic);
    }

    /// <summary>
    /// Sent under its own "team_rewards" event, with the team count converted to text in str0.
    /// </summary>
    public void GetTeamRewards(int hammerCount, int coinCount, int heartCount, int unlimitedCount, int teamCount)
    {
		Dictionary<string, object> dic = new Dictionary<string, object>();
        
        FillCommonFields(dic);

        dic.Add("str0", teamCount.ToString() );
        dic.Add("integer0", hammerCount);
        dic.Add("integer1", coinCount);
        dic.Add("integer10", heartCount);
        dic.Add("integer11", unlimitedCount);

        TrackEvent("team_rewards", dic);
    }

    /// <summary>
    /// How a world was unlocked, sent as integer0 of "level_unlocks".
    /// </summary>
    public static class BIUnlockType
    {
        public const int Star = 1;
        public const int Help = 2;
        public const int ShopPurchase = 3;
    }

    /// <summary>
    /// type is meant to be one of the BIUnlockType constants, but any int is sent as it is.
    /// </summary>
    public void UnlockWithType(int type)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();

        FillCommonFields(dic);

        dic.Add("integer0", type);

        TrackEvent("level_unlocks", dic);
    }

    public void PressActivity(string str0)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();

        FillCommonFields(dic);

        dic.Add("str0", str0);

        TrackEvent("press_activity", dic);
    }

    /// <summary>
    /// The stored challenge count goes up before tracking, and integer3 carries the new value. For
    /// example, a stored 4 is saved as 5 and sent as 5.
    /// </summary>
    public void StartGame(int location)
    {
        // Add total challenge time
        int totalTime = UserStatusManager.Instance.GetTotalChallengeTime();
        UserStatusManager.Instance.SetTotalChallengeTime(totalTime + 1);

        Dictionary<string, object> dic = new Dictionary<string, object>();
        
        FillCommonFields(dic);

        dic.Add("integer0", location);
        dic.Add("integer3", totalTime + 1);

        TrackEvent("play", dic);
    }

    /// <summary>
    /// The bool goes into str1 as "True" or "False". AddStepInfo adds integer12 only while a puzzle
    /// level is loaded.
    /// </summary>
    public void QuitGame(bool bUseSkin = false)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        
        FillCommonFields(dic);

        dic.Add("str0", "quit");
        dic.Add("str1", bUseSkin.ToString());

        AddStepInfo(ref dic);

        TrackEvent("level_progression", dic);
    }

    /// <summary>
    /// The fail type and star count are sent as text in str1 and str2. The numeric results fill
    /// integer0 to integer3 and float0 and float1.
    /// </summary>
    public void FailGame(int type, int totalScore, int totalStar, int plusFiveCount, int hammerCount, int stepCount, float iapCost, float coinCost)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();

        FillCommonFields(dic);

        dic.Add("str0", "fail");
        dic.Add("str1", type.ToString());
        dic.Add("str2", totalStar.ToString());
        dic.Add("integer0", totalScore);
        dic.Add("integer1", plusFiveCount);
        dic.Add("integer2", hammerCount);
        dic.Add("integer3", stepCount);
        dic.Add("float0", iapCost);
        dic.Add("float1", coinCost);

        AddStepInfo(ref dic);

        TrackEvent("level_progression", dic);
    }
    
    /// <summary>
    /// The "success" str0 makes TrackEvent also send the Adjust level-cleared event.
    /// </summary>
    public void FinishGame(int totalScore, int totalStar, int plusFiveCount, int hammerCount, int stepCount, float iapCost, float coinCost)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();

        FillCommonFields(dic);

        dic.Add("str0", "success");
        dic.Add("str2", totalStar.ToString());
        dic.Add("integer0", totalScore);
        dic.Add("integer1", plusFiveCount);
        dic.Add("integer2", hammerCount);
        dic.Add("integer3", stepCount);
        dic.Add("float0", iapCost);
        dic.Add("float1", coinCost);

        AddStepInfo(ref dic);

        TrackEvent("level_progression", dic);
    }

    public void CompleteGame(int totalScore, int totalStar, int plusFiveCount, int hammerCount, int stepCount, float iapCost, float coinCost, bool bHaveOldScore = false)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();

        FillCommonFields(dic);

        dic.Add("str0", "complete");
        dic.Add("str2", totalStar.ToString());
        dic.Add("integer0", totalScore);
        dic.Add("integer1", plusFiveCount);
        dic.Add("integer2", hammerCount);
        dic.Add("integer3", stepCount);
        dic.Add("float0", iapCost);
        dic.Add("float1", coinCost);

        AddStepInfo(ref dic);

        TrackEvent("level_progression", dic);

        // These two Facebook events are sent only if the SDK is already initialized at call time.
        // Unlike TrackEvent's coroutine, they are not sent later.
        if (FB.IsInitialized)
        {
            FB.LogAppEvent("fb_mobile_level_achieved", 0, dic);

            if (!bHaveOldScore)
            {
                // The achievement event fires when the level had no earlier score and the last
                // visited level equals configured value 73. For example, a configured 20 with a
                // last visited level of 20 fires, and 21 does not.
                int maxClearedLevel = UserStatusManager.Instance.GetLastVisitedLevel();
                int target = GameValueManager.Instance.GetValue(73).Value;

                if (maxClearedLevel == target)
                {
                    FB.LogAppEvent("fb_mobile_achievement_unlocked", 0, dic);
                }
            }
        }
    }

    /// <summary>
    /// UseBattleItem and UseCharacterSkill share the "props" event and differ only by str0.
    /// </summary>
    public void UseBattleItem(int itemId)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();

        FillCommonFields(dic);

        dic.Add("str0", "battle_item");
        dic.Add("integer0", itemId);

        TrackEvent("props", dic);
    }

    public void UseCharacterSkill(int roleId)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();

        FillCommonFields(dic);

        dic.Add("str0", "character_skill");
        dic.Add("integer0", roleId);

        TrackEvent("props", dic);
    }

    public void LinkPackage(string place)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        
        FillCommonFields(dic);

        dic.Add("str0", place);

        TrackEvent("link_package", dic);
    }

    /// <summary>
    /// The lottery id goes in integer0 and the caller's condition text in str0.
    /// </summary>
    public void WatchLottoryAds(int id, string condition)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        
        FillCommonFields(dic);

        dic.Add("integer0", id);
        dic.Add("str0", condition);

        TrackEvent("lottory_ads", dic);
    }

    /// <summary>
    /// The tutorial flag is sent as 1 or 0 in integer1.
    /// </summary>
    public void HaveLottoryPaid(int id, bool bInTutor)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        
        FillCommonFields(dic);

        dic.Add("integer0", id);
        dic.Add("integer1", bInTutor ? 1 : 0);

        TrackEvent("lottory_paid", dic);
    }

    public void ChristmasAdsTicket()
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();

        FillCommonFields(dic);

        dic.Add("str0", "christmas_ads_buy");

        TrackEvent("christmas_levels_buy", dic);
    }

    /// <summary>
    /// The entrance text goes in str0 and the card type in integer0.
    /// </summary>
    public void WeeklyCardPurchase(string entrance, int type)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        
        FillCommonFields(dic);

        dic.Add("str0", entrance);
        dic.Add("integer0", type);

        TrackEvent("weekly_card", dic);
    }

    /// <summary>
    /// The event name comes from the caller, and integer0 defaults to 1 when no count is given.
    /// </summary>
    public void TeamNew(string eventName, int totalNumber = 1)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();

        FillCommonFields(dic);

        dic.Add("integer0", totalNumber);

        TrackEvent(eventName, dic);
    }

	public void OutOfLife()
	{
		Dictionary<string, object> dic = new Dictionary<string, object>();
		FillCommonFields(dic);
		TrackEvent("out_of_life", dic);
	}

    /// <summary>
    /// ShareContent and ClawFreePopup each send the caller's text as str0 under their own event
    /// name.
    /// </summary>
    public void ShareContent(string str)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();

        FillCommonFields(dic);

        dic.Add("str0", str);

        TrackEvent("share", dic);
    }

    public void ClawFreePopup(string str)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();

        FillCommonFields(dic);

        dic.Add("str0", str);

        TrackEvent("claw_free_popup", dic);
    }

    public void StartFeedback()
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();

        FillCommonFields(dic);

        TrackEvent("start_feedback", dic);
    }

    public void LevelLifeTime()
    {
        // Only normal levels, where SpecialLevel is 0, report a lifetime.
        if (GameLevelManager.Instance.SpecialLevel == 0)
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();

            FillCommonFields(dic);

            long beginTick = UserStatusManager.Instance.GetLevelTrialTick();
            System.DateTime beginTimeStamp = new System.DateTime(beginTick);
            System.DateTime currentTimeStamp = System.DateTime.Now;
            System.TimeSpan timeDiff = currentTimeStamp - beginTimeStamp;
            // The event is sent only when 10 minutes or less have passed since the stored trial
            // tick. For example, 7.5 minutes sends integer0 = 450. A stored tick of 0 turns into a
            // year-one DateTime, so the gap is far over 10 minutes and nothing is sent.
            if (timeDiff.TotalMinutes <= 10)
            {
                dic.Add("integer0", (int)timeDiff.TotalSeconds);
                TrackEvent("level_lifetime", dic);
            }
        }
    }

    /// <summary>
    /// The number of days is passed through unchanged as integer0.
    /// </summary>
    public void LevelDoneTime(int days)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();

        FillCommonFields(dic);

        dic.Add("integer0", days);
        
        TrackEvent("leveldone_time", dic);
    }

    public void OutOfHammer()
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();

        FillCommonFields(dic);

        TrackEvent("out_of_hammer", dic);
    }

    public void OutOfCoins()
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        
        FillCommonFields(dic);

        TrackEvent("out_of_coins", dic);
    }

    public void NoChickBadge()
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();

        FillCommonFields(dic);

        TrackEvent("no_chick_badge", dic);
    }

    /// <summary>
    /// The stay time goes in integer0, and the press and finish flags become 1 or 0 in integer1 and
    /// integer2.
    /// </summary>
    public void ShopStayEvent(bool bPress, bool bFinish, int seconds)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();

        FillCommonFields(dic);

        dic.Add("integer0", seconds);
        dic.Add("integer1", bPress ? 1 : 0);
        dic.Add("integer2", bFinish ? 1 : 0);

        TrackEvent("shop_stay", dic);
    }

    public void StartExclusive()
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        
        FillCommonFields(dic);
        
        TrackEvent("exclusive_offer", dic);
    }

    private void AddStepInfo(ref Dictionary<string, object> dic)
    {
        // Adds integer12 only while the puzzle main scene is active and a level is loaded, and
        // leaves the dictionary unchanged otherwise.
        UnityScene curScene = UnityScene.GetCurrentScene();
        if (curScene.CurrentSceneType == UnityScene.SceneType.GamePuzzleMain)
        {
            if(GameMain.Instance.Level != null)
            {
                int totalMove = GameMain.Instance.Level.TotalMove;
                dic.Add("integer12", totalMove);
            }
        }
    }

    private void FillCommonFields(Dictionary<string, object> dic)
    {
        // Every event built here starts with these keys, so no event method may add channel,
        // clientVersion, resourceVersion or integer4 to integer9 again without Add throwing.
        dic.Add("channel", GetChannel());
        dic.Add("clientVersion", Application.version);
        dic.Add("resourceVersion", PelviRio.Singleton<GameAssetManager>.Instance.GetBundleVersionAndId());

        dic.Add("integer4", UserItemManager.Instance.GetCount(1));
        dic.Add("integer5", UserItemManager.Instance.GetCount(4));

        int lastClearedLevel = UserStatusManager.Instance.GetClearedLevel();
        dic.Add("integer6", lastClearedLevel);

        System.DateTime curTime = UnbiasedTime.Instance.Now();
        // The new-user flag is 1 only on the unbiased calendar day of the recorded first login.
        // For example, first login and the current time on the same year and day give 1, and the
        // next day gives 0.
        bool bNewUser = curTime.Year == UserStatusManager.Instance.GetFirstLoginYear() && curTime.DayOfYear == UserStatusManager.Instance.GetFirstLoginDay();
        dic.Add("integer7", bNewUser ? 1 : 0);

        dic.Add("integer8", UserItemManager.Instance.GetCount(401));

        if (GDEDataManagerEx.GotData())
        {
            if (GameLevelManager.Instance.SpecialLevel > 0)
            {
                // Added only when game data is loaded and a special level is active. The progress
                // value is offset by 12000, so a progress of 5 is sent as 12005.
                dic.Add("integer9", UserStatusManager.Instance.GetChickProgress() + 12000);
            }
        }
    }

    private void CheckDay2Login()
    {
        System.DateTime curTime = UnbiasedTime.Instance.Now();
        // AddDays(-1) handles year boundaries. On the first day of a year, yesterday has the
        // previous year and a DayOfYear of 365 or 366, so both parts are compared.
        System.DateTime lastTime = curTime.AddDays(-1);
        if (UserStatusManager.Instance.GetFirstLoginDay() == lastTime.DayOfYear &&
           UserStatusManager.Instance.GetFirstLoginYear() == lastTime.Year)
        {
            // event
            com.adjust.sdk.AdjustEvent day2 = new com.adjust.sdk.AdjustEvent("ADJUST_DAY2_LOGIN_EVENT_TOKEN");
            com.adjust.sdk.Adjust.trackEvent(day2);
            PelviRio.GameDebug.Log("Start Day 2 Login !");
        }
    }

    private void FillBagFields(Dictionary<string, object> dic)
    {
        // Only item ids of 100 or more are kept, and both ids and counts are written as strings.
        // For example, item 401 with 3 becomes {"401":"3"} in data0.
        Dictionary<int, int> dicItems = UserItemManager.Instance.GetCurrentUserItems();
        Hashtable ht = new Hashtable();
        foreach (KeyValuePair<int, int> kvp in dicItems)
        {
            if (kvp.Key < 100)
                continue;

            ht[kvp.Key.ToString()] = kvp.Value.ToString();
        }
        string jsonString = MiniJSON.Json.Serialize(ht);
        PelviRio.GameDebug.Log("JSON string is " + jsonString);
        dic.Add("data0", jsonString);
    }

    private void TrackEvent(string key, Dictionary<string, object> dic)
    {
        // The dictionary is serialized for the bridge before TestMode is added, so only the
        // Facebook event carries TestMode. The caller's dictionary is changed and then held by the
        // coroutine, so it must not be passed to TrackEvent a second time.
        string openRet = jc.CallStatic<string>("trackEvent", key, MiniJSON.Json.Serialize(dic), currentActivity);
        PelviRio.GameDebug.Log(openRet);

        dic.Add("TestMode", "Release");

        StartCoroutine(crSendFacebookEvent(key, dic));

        // Add more customized event
        if(key.Equals("level_progression") && dic["str0"].Equals("success") )
        {
            com.adjust.sdk.AdjustEvent levelCleared = new com.adjust.sdk.AdjustEvent("ADJUST_LEVEL_CLEARED_EVENT_TOKEN");
            com.adjust.sdk.Adjust.trackEvent( levelCleared );
        }
    }

    private IEnumerator crSendFacebookEvent(string key, Dictionary<string, object> dic)
    {
        // Checks once per frame until the Facebook SDK is initialized, so events tracked before
        // then are sent later rather than dropped.
        while (!FB.IsInitialized)
        {
            yield return null;
        }

        FB.LogAppEvent(key, 0, dic);
    }

    private void SetProfile(Dictionary<string, object> dic )
    {
        // Profile updates go to the bridge at once, and the Facebook copy is sent from a
        // coroutine. Unlike TrackEvent, this method does not add any key to the caller's
        // dictionary.
        string openRet = jc.CallStatic<string>("setProfile", MiniJSON.Json.Serialize(dic), currentActivity);
        PelviRio.GameDebug.Log(openRet);

        StartCoroutine(crFacebookUpdateProfile(dic));
    }

    private void HandleUpdateProfileResult(IGraphResult result)
    {
        // Logs success, the error text, or a generic message when the result is invalid but has no
        // error text.
        if (FacebookUtility.ResultValid(result))
        {
            PelviRio.GameDebug.Log("Great. You update the user property successfully");
        }
        else if (!string.IsNullOrEmpty(result.Error))
        {
            PelviRio.GameDebug.Log(result.Error);
        }
        else
        {
            PelviRio.GameDebug.Log("Some unknown problems happen");
        }
    }

    private IEnumerator crFacebookUpdateProfile(Dictionary<string, object> dic)
    {
        // The post waits twice, first for FB initialization and then for a non-empty advertiserId.
        // The payload is a one-element JSON array of the device id, the profile dictionary and the
        // advertiser id, sent as form field "data".
        while (!FB.IsInitialized)
        {
            yield return null;
        }

        List<object> lstContent = new List<object>();
        {
            Dictionary<string, object> dicContent = new Dictionary<string, object>();
            dicContent.Add("user_unique_id", deviceID);
            dicContent.Add("custom_data", dic);
            // While advertiserId stays empty, this loop yields every frame, and each SetProfile
            // call adds one more waiting coroutine.
            while (string.IsNullOrEmpty(advertiserId))
            {
                yield return null;
            }
            dicContent.Add("advertiser_id", advertiserId);
            lstContent.Add(dicContent);
        }
        string strResult = MiniJSON.Json.Serialize(lstContent);
        PelviRio.GameDebug.Log("The result is " + strResult);

        Dictionary<string, string> data = new Dictionary<string, string>();
        data.Add("data", strResult);
        FB.API("/FACEBOOK_PAGE_ID/user_properties", HttpMethod.POST, HandleUpdateProfileResult, data);
    }

    public void DeepLink(string url)
    {
        PelviRio.GameDebug.Log("Great! You installed the app due to the ad. URL is " + url);
        // Update the user properties with the new campaign and adset
        string foo = url.Substring(20);
        string[] result = foo.Split('/');
        if (result.Length >= 2)
        {
            PelviRio.GameDebug.Log("Campaign is " + result[0]);
            PelviRio.GameDebug.Log("AdSet is " + result[1]);

            UpdateAdScheme(result[0], result[1]);
        }
    }

    /// <summary>
    /// The notification body is logged and sent as str0 under "notify_click".
    /// </summary>
    public void NotifClick(string body)
    {
        PelviRio.GameDebug.Log("Great! You click notification. Body is " + body);

        Dictionary<string, object> dic = new Dictionary<string, object>();

        FillCommonFields(dic);

        dic.Add("str0", body);

        TrackEvent("notify_click", dic);
    }

    public void NotifBonus()
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();

        FillCommonFields(dic);

        TrackEvent("notify_bonus", dic);
    }

    public void OpenByUrl(string str)
    {
        // Passes the URL string unchanged to GiftUtility.UrlDown. No event is tracked here.
        Singleton<GiftUtility>.Instance.UrlDown(str);
    }
}
