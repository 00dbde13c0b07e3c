using UnityEngine;
using UnityEngine.UI;

using System.Collections;
using System.Collections.Generic;

using DG.Tweening;

#if UNITY_ANDROID && !UNITY_EDITOR
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
#endif

using PelviRio;
using Facebook.Unity;

using System;

public class UIRestoreLifeView : UIMoveAnimationView
{
    public Text price;
    int singlePrice;
    int limit;

    public GameObject adGroup;
    public GameObject normalGroup;
    public Text iapPrice;
    public Text nextTime;
    public Text nextTimeLabel;
#if UNITY_ANDROID && !UNITY_EDITOR
    // iap things
    Product iapProduct;
#endif

    private bool bManualClose;
    private string productId;
    private string currentLocation = "default";

    // Use this for initialization
    void Awake()
    {
        singlePrice = GameValueManager.Instance.GetValue((int)eGameValueAttribute.adMinute_buyLife).Value;

        limit = GameValueManager.Instance.GetValue((int)eGameValueAttribute.stamina_full).Value;
        price.text = singlePrice.ToString();

        // iap things
        productId = "com.valvitix.unlimitedone2";

    }


    void OnEnable()
    {
        bManualClose = false;

        PelviRio.CitrusEventManager.instance.AddListener<DiamondViewPostCloseEvent>(OnDiamondViewPostCloseEvent, false);
        PelviRio.CitrusEventManager.instance.AddListener<PackSalePostCloseEvent>(OnPackSalePostCloseEvent, false);
        PelviRio.CitrusEventManager.instance.AddListener<AdRestoreLifeFinishEvent>(OnAdRestoreLifeFinishEvent, false);
        PelviRio.CitrusEventManager.instance.AddListener<AdRestoreLifeEarlyFinishEvent>(OnAdRestoreLifeEarlyFinishEvent, false);


        UpdatePrice();
        StartCoroutine(crUpdateTime());
    }

    void OnDisable()
    {
        PelviRio.CitrusEventManager.instance.RemoveListener<DiamondViewPostCloseEvent>(OnDiamondViewPostCloseEvent);
        PelviRio.CitrusEventManager.instance.RemoveListener<PackSalePostCloseEvent>(OnPackSalePostCloseEvent);
        PelviRio.CitrusEventManager.instance.RemoveListener<AdRestoreLifeFinishEvent>(OnAdRestoreLifeFinishEvent);
        PelviRio.CitrusEventManager.instance.RemoveListener<AdRestoreLifeEarlyFinishEvent>(OnAdRestoreLifeEarlyFinishEvent);
    }




    public void Setup(bool bAds)
    {
        bAds = bAds && CanWatchAd();

        adGroup.SetActive(bAds);
        normalGroup.SetActive(!bAds);

        UpdatePrice();

    }

    public void SetLocation(string location)
    {        
        currentLocation = location;
    }


    void OnDiamondViewPostCloseEvent(DiamondViewPostCloseEvent e)
    {
        TryToPurchase();
    }

    void OnPackSalePostCloseEvent(PackSalePostCloseEvent e)
    {
        TryToPurchase();
    }

    void OnAdRestoreLifeFinishEvent(AdRestoreLifeFinishEvent e)
    {
        Close();
    }

    void OnAdRestoreLifeEarlyFinishEvent(AdRestoreLifeEarlyFinishEvent e)
    {
        Setup(true);
    }

    public void PostEnter()
    {
    }

    public override void Close()
    {
        base.CommonPopupClose();
    }

    public override void PostClose()
    {
        base.PostClose();
    }

    public void RequestLife()
    {
        int life = UserItemManager.Instance.GetCount((int)eItemID.Stamina);
        if (life >= limit)
        {
            PelviRio.CitrusEventManager.instance.Raise(new ShowMessageEvent("Heart_Full_Des"));
        }
        else
        {
            if (FB.IsLoggedIn)
            {
                PelviRio.CitrusEventManager.instance.Raise(new ShowAskForStaminaEvent());
            }
            else
            {
                NetworkHost.Instance.LoginWithFB(FacebookLogInPlace.AskForStamina, -1);
            }
        }
    }


    public void SendLife()
    {
    }

    public void PurchaseLife()
    {
        int life = UserItemManager.Instance.GetCount((int)eItemID.Stamina);
        if (life >= limit)
        {
            PelviRio.CitrusEventManager.instance.Raise(new ShowMessageEvent("Heart_Full_Des"));
        }
        else
        {
            PurchaseLifeWithConfirmation();
        }

    }

    void PurchaseLifeWithConfirmation()
    {
        int life = UserItemManager.Instance.GetCount((int)eItemID.Stamina);
        if (life >= limit)
        {
            PelviRio.CitrusEventManager.instance.Raise(new ShowMessageEvent("Heart_Full_Des"));
        }
        else
        {
            if (!TryToPurchase())
            {
                // ask for diamond
                UserStatusManager.currentDiamondStatus = UserStatusManager.DiamondStatus.refill_lives;

                if (GamePackSaleManager.CanHavePack())
                {
                    GameDataPackSale pack = GamePackSaleManager.Instance.GetCurrentPackSale();
                    if (pack != null && pack.Counts[0] + UserItemManager.Instance.GetCount((int)eItemID.Gold) >= singlePrice)
                    {
                        PelviRio.CitrusEventManager.instance.Raise(new ShowPackSaleEvent(pack));
                        return;
                    }
                }

                PelviRio.CitrusEventManager.instance.Raise(new ShowDiamondEvent());
            }
        }

    }

    bool TryToPurchase()
    {
        int life = UserItemManager.Instance.GetCount((int)eItemID.Stamina);
        if (UserItemManager.Instance.TryRemoveItem((int)eItemID.Gold, singlePrice))
        {
            UserStatusManager.Instance.SetTotalStaminaPurchaseTime(UserStatusManager.Instance.GetTotalStaminaPurchaseTime() + 1);
            UserItemManager.Instance.TryToAddStamina(limit - life);
            GameSoundManager.Instance.PlaySFX(GameSoundManager.Instance.fillLifeSoundName);
            PelviRio.CitrusEventManager.instance.Raise(new ResourceUpdateEvent());

            BIUtility.Instance.FillStamina(singlePrice, currentLocation);

            Close();
            PelviRio.CitrusEventManager.instance.Raise(new ConfirmationCloseEvent());

            NetworkHost.Instance.UploadAllUserData();

            if (UnityScene.GetCurrentScene().CurrentSceneType == UnityScene.SceneType.GameMainMenu)
            {
                GameMenuMain.Instance.mapHud.topMenu.bWillShowEffect = true;
            }

            return true;
        }

        return false;
    }

    public void ManualClose()
    {
        bManualClose = true;

        if (adGroup.activeSelf)
        {
            if (UnityScene.GetCurrentScene().CurrentSceneType == UnityScene.SceneType.GamePuzzleMain)
            {
                GameMain.Instance.bRefuseRestoreByAd = true;
            }
            else
            {
                GameInitLoading.Instance.bRefuseRestoreByAd = true;
            }
        }

        Close();
    }

    public void WatchAd()
    {
        if (UserStatusManager.Instance.HaveUnlimitedStamina())
        {
            Close();
            return;
        }
        if (!AdsUtility.Instance.HaveRewarded())
        {
            PelviRio.CitrusEventManager.instance.Raise(new ShowMessageEvent("Internet_Unconnect_Des"));
            return;
        }

        UserStatusManager.Instance.SetAdFreeStaminaTime(UserStatusManager.Instance.GetAdFreeStaminaTime() + 1);
        UserStatusManager.Instance.SetAdFreeStaminaTick(DateTime.Now.Ticks);

        AdsUtility.Instance.ShowRewarded(AdsUtility.AdLocation.AddStamina);
        GameSoundManager.Instance.PlaySFX(GameSoundManager.Instance.defaultButtonSoundName);

        ToggleButtonActive(false);
        PelviRio.UnityTimer.Start(this, 2.0f, delegate()
        {
            ToggleButtonActive(true);
        });
    }

    bool CanWatchAd()
    {
        if (!AdsUtility.Instance.HaveRewarded())
            return false;
        if (UserItemManager.Instance.GetCount((int)eItemID.Stamina) > 0)
            return false;

        int stop_IAP_value;
        int stop_clear_level;
        int accumulate_login;
        int limit_watch_ad_minutes;
        int limit_watch_ad_minutes_durigv2;
        if (UserStatusManager.Instance.GetIAPCount() == 0)
        {
            stop_IAP_value = GameValueManager.Instance.GetValue((int)eGameValueAttribute.userCondition_adEnergy_userIAPvalue_old).Value;
            stop_clear_level = GameValueManager.Instance.GetValue((int)eGameValueAttribute.userCondition_adEnergy_clearLevel).Value;
            accumulate_login = GameValueManager.Instance.GetValue((int)eGameValueAttribute.userCondition_adEnergy_accumulateLogin_old).Value;
            limit_watch_ad_minutes = GameValueManager.Instance.GetValue((int)eGameValueAttribute.userCondition_adEnergy_stopAds_timer_old).Value;
            limit_watch_ad_minutes_durigv2 = GameValueManager.Instance.GetValue((int)eGameValueAttribute.adMinute_watchAds_old).Value;
        }
        else
        {
            stop_IAP_value = GameValueManager.Instance.GetValue((int)eGameValueAttribute.userCondition_adEnergy_userIAPvalue).Value;
            stop_clear_level = GameValueManager.Instance.GetValue((int)eGameValueAttribute.userCondition_adEnergy_clearLevel_v2).Value;
            accumulate_login = GameValueManager.Instance.GetValue((int)eGameValueAttribute.userCondition_adEnergy_accumulateLogin).Value;
            limit_watch_ad_minutes = GameValueManager.Instance.GetValue((int)eGameValueAttribute.userCondition_adEnergy_stopAds_timer).Value;
            limit_watch_ad_minutes_durigv2 = GameValueManager.Instance.GetValue((int)eGameValueAttribute.adMinute_watchAds).Value;
        }

        if (UserStatusManager.Instance.GetIAPValue() > stop_IAP_value)
            return false;
        if (UserStatusManager.Instance.GetClearedLevel() < stop_clear_level)
            return false;
        if (UserStatusManager.Instance.GetAccumulateLogin() < accumulate_login)
            return false;
        if (UserStatusManager.Instance.GetAdFreeStaminaTime() >= limit_watch_ad_minutes)
            return false;

        DateTime tickTime = new DateTime().AddTicks(UserStatusManager.Instance.GetAdFreeStaminaTick()).AddMinutes(limit_watch_ad_minutes_durigv2);

        if (tickTime.CompareTo(DateTime.Now) > 0)
            return false;


        BIUtility.Instance.PreWatchAd("energy_empty");


        return true;


    }

    public void RestoreLifePostClose()
    {
        if (!bManualClose)
        {
            PelviRio.CitrusEventManager.instance.Raise(new RestoreLifePostCloseEvent());
        }
    }


    void UpdatePrice()
    {
#if UNITY_ANDROID && !UNITY_EDITOR
        if (NetworkHost.Instance.iapController != null)
            iapProduct = NetworkHost.Instance.iapController.GetProductById(productId);
        else
            iapProduct = null;

        if (iapProduct != null && iapProduct.metadata != null && iapProduct.metadata.localizedPriceString != null)
        {
            iapPrice.text = GameUtility.ShortenPriceString(iapProduct.metadata.localizedPriceString);
        }
        else
#endif
        {
            iapPrice.text = "$" + 1.99f.ToString();
        }
    }

    public void OnPurchaseUnlimited()
    {
        NetworkHost.Instance.iapController.ProcessPayment(1.99f, productId, 0);
    }

    IEnumerator crUpdateTime()
    {
        bool bNeedUpdate = UpdateTime();

        yield return new WaitForSeconds(1.0f);

        if (bNeedUpdate)
        {
            StartCoroutine(crUpdateTime());
        }
    }

    bool UpdateTime()
    {
        bool bUnlimited = UserStatusManager.Instance.HaveUnlimitedStamina();

        int life = UserItemManager.Instance.GetCount((int)eItemID.Stamina);

        if ((!bUnlimited) && life < 5)
        {
            nextTime.gameObject.SetActive(true);
            nextTimeLabel.gameObject.SetActive(true);
            nextTimeLabel.text = UserStatusManager.Instance.GetNextStaminaTime(5, 30);
            
            return true;
        }
        else
        {
            nextTime.gameObject.SetActive(false);
            nextTimeLabel.gameObject.SetActive(false);
            return false;
        }
    }
}
