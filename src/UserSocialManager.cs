/*
 * Keeps the current user's social save and runs two flows on top of it. For friends, GetFriendInfo
 * answers from the save's cache and queues misses, FetchWaitingFriendInfos asks NetworkHost for
 * the queued ids, and the rank methods build sorted FriendInfo lists from the cache. For in-app
 * purchases, crVerify posts a store receipt to a verification server and marks the receipt's
 * IAPData state. On success, timeout or network error it hands the receipt to ReceiveIAP_Pack,
 * which calls GrantGift once the save reports the receipt as waiting. GrantGift picks a reward
 * routine by item ID, several of them coroutines started on the current scene, and then updates
 * the lifetime purchase counters in UserStatusManager.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PelviRio;
using UnityEngine.Purchasing;
using MiniJSON;
using System.Collections;
using System.Text;

public class UserSocialManager {

    private static UserSocialManager sSelf;
    public UserSocial SocialSave;
    /// <summary>
    /// Ids that missed the friend cache in GetFriendInfo, each held once. They stay here until
    /// SetWaitingFriendInfoIds drops those that arrived; FetchWaitingFriendInfos requests whatever
    /// is still queued.
    /// </summary>
    private List<string> waitingFriendInfoIds = new System.Collections.Generic.List<string>();

    public static UserSocialManager Instance
    {
        get
        {
            // First access creates the manager and loads the social save for whichever user
            // UserStatusManager reports as current at that moment. Nothing shown here rebuilds it
            // afterwards.
            if (sSelf == null)
            {
                sSelf = new UserSocialManager();
                sSelf.Init();
            }

            return sSelf;
        }
    }

    protected void Init()
    {
        SocialSave = new UserSocial(UserStatusManager.Instance.GetCurrentUser());
    }

    public void SaveData()
    {
        SocialSave.Save();
    }

    /// <summary>
    /// Returns a FriendInfo for an id, or null when the id is neither the current user nor in the
    /// save's cache. A miss queues the id once for the next FetchWaitingFriendInfos, so callers
    /// such as the rank methods also schedule fetches for unknown friends.
    /// </summary>
    public FriendInfo GetFriendInfo(string id, bool immediately = true)
    {
        FriendInfo info = null;
        // The current user is never looked up in the cache: a new FriendInfo is built with only
        // icon and name set here.
        if (string.Compare(id, UserStatusManager.Instance.GetCurrentUserId()) == 0)
        {
            info = new FriendInfo();
            info.Icon = UserStatusManager.Instance.GetIcon();
            info.Name = UserStatusManager.Instance.GetName();
        }
        else
        {
            if (!SocialSave.TrytoGetFriendInfo(id, out info))
            {
                if (!waitingFriendInfoIds.Contains(id))
                    waitingFriendInfoIds.Add(id);
            }
        }
        return info;
    }

    /// <summary>
    /// Removes from the waiting queue every id present in the fetched list, and stops early once
    /// the queue is empty. Example: queue {a, b} with friends [b, a, c] removes b, then a, and
    /// exits without checking c.
    /// </summary>
    public void SetWaitingFriendInfoIds(List<FriendInfo> friends)
    {
        for (int i = 0; waitingFriendInfoIds.Count > 0 && friends.Count > i; i++)
        {
            FriendInfo friend = friends[i];
            if (waitingFriendInfoIds.Contains(friend.UDID))
                waitingFriendInfoIds.Remove(friend.UDID);
        }
    }

    public void FetchWaitingFriendInfos()
    {
        // An empty queue sends no request.
        if (waitingFriendInfoIds.Count > 0)
        {
            NetworkHost.Instance.FetchFriends(waitingFriendInfoIds);
        }
    }

    /// <summary>
    /// Requests every friend id in the save, whether cached or not.
    /// </summary>
    public void FetchAllFriendInfos()
    {
        if (SocialSave.FriendIDs.Count > 0)
        {
            NetworkHost.Instance.FetchFriends(SocialSave.FriendIDs);
        }
    }

    /// <summary>
    /// Builds the friend leaderboard from cached entries only, since misses return null and are
    /// skipped (and queued). Order is Progress descending, then TotalStar descending on ties.
    /// </summary>
    public List<FriendInfo> GetFriendsRank()
    {
        List<string> ids = SocialSave.FriendIDs;
        List<FriendInfo> friends = new List<FriendInfo>();
        for (int i = 0; i < ids.Count; i++)
        {
            string id = ids[i];
            FriendInfo info = GetFriendInfo(id, false);
            if (info != null)
                friends.Add(info);
        }
        List<FriendInfo> sortFriends = new List<FriendInfo>();
        // Selection sort: each pass picks the best remaining entry and moves it out, O(n²) in the
        // friend count. Only a strictly greater value replaces the current pick, so on full ties
        // the earlier entry wins. Example: A(5,30), B(7,10), C(5,40) yields B, C, A.
        while (friends.Count > 0)
        {
            FriendInfo friend = null;
            foreach (FriendInfo item in friends)
            {
                if (friend == null)
                {
                    friend = item;
                    continue;
                }
                if (item.Progress > friend.Progress || (item.Progress == friend.Progress && item.TotalStar > friend.TotalStar))
                {
                    friend = item;
                }
            }
            sortFriends.Add(friend);
            friends.Remove(friend);
        }
        return sortFriends;
    }

    /// <summary>
    /// Turns already ordered scores into FriendInfo entries in the same order. An id missing from
    /// the cache still gets an entry holding only its UDID, so the result always has one entry per
    /// score.
    /// </summary>
    public List<FriendInfo> GetLevelRank(int levelId, List<FriendScore> scores)
    {
        
        List<FriendInfo> levelRank = new List<FriendInfo>();
        for (int i = 0; i < scores.Count; i++)
        {
            FriendScore score = scores[i];
            string id = score.UDID;
            FriendInfo info = GetFriendInfo(id, false);
            if(info == null)
            {
                info = new FriendInfo();
                info.UDID = id;
            }
            levelRank.Add(info);
        }
        return levelRank;
    }

    /// <summary>
    /// Sorts a copy of the scores, leaving the caller's list untouched, by numeric Score
    /// descending, then resolves the ids through GetLevelRank.
    /// </summary>
    public List<FriendInfo> GetFriendsLevelRank(int levelId, List<FriendScore> scores)
    {
        List<FriendScore> scoreList = new List<FriendScore>(scores.ToArray());

        List<FriendScore> sortList = new List<FriendScore>();
        while (scoreList.Count > 0)
        {
            FriendScore user = null;
            foreach (FriendScore item in scoreList)
            {
                if (user == null)
                {
                    user = item;
                    continue;
                }
                // Score is a string parsed on every comparison, so a non-numeric value makes
                // int.Parse throw FormatException and aborts the ranking. Ties keep the earlier
                // score first. Example: "120", "95", "120" sorts as the first "120", the second
                // "120", then "95".
                if (int.Parse(item.Score) > int.Parse(user.Score))
                {
                    user = item;
                }
            }
            scoreList.Remove(user);
            sortList.Add(user);
        }

        return GetLevelRank(levelId, sortList);
    }

    public void UpdatePerDay()
    {
        SocialSave.UpdatePerDay();
    }

    #region IAP
    /// <summary>
    /// Drops every stored IAP record whose state is neither BeginVerify nor FinishPurchase, then
    /// saves the social data.
    /// </summary>
    public void RemoveFinishedIAPData()
    {
        // Keys are gathered first and removed afterwards, because removing from a Dictionary while
        // enumerating it throws InvalidOperationException.
        List<string> removeList = new List<string>();

        foreach (var data in SocialSave.VerityIAPDic)
        {
            if(CanBeRemoved(data.Key))
            {
                removeList.Add(data.Key);
            }
        }

        for (int i = 0; i < removeList.Count; i++)
        {
            SocialSave.VerityIAPDic.Remove(removeList[i]);
        }

        removeList.Clear();
        SocialSave.Save();
    }

    /// <summary>
    /// Records still being verified or mid-purchase are kept; every other state returned by
    /// GetIAPState counts as removable.
    /// </summary>
    bool CanBeRemoved(string receipt)
    {
        IAPData.IAPState state = SocialSave.GetIAPState(receipt);

        if (state == IAPData.IAPState.BeginVerify || state == IAPData.IAPState.FinishPurchase)
            return false;
        
        return true;
    }

    /// <summary>
    /// Only the BeginVerify state resends the purchase to the server, with the stored item ID and
    /// tokens; every other state does nothing. The dictionary indexer runs before the state check,
    /// so a receipt without a record throws KeyNotFoundException.
    /// </summary>
    void VerityIAP(string receipt)
    {
        IAPData iapData = SocialSave.VerityIAPDic[receipt];
        switch (SocialSave.GetIAPState(receipt))
        {
            case IAPData.IAPState.BeginVerify:
                NetworkHost.Instance.PurchaseItem(iapData.ItemID, receipt, iapData.tokens);
                break;
            case IAPData.IAPState.DelayPurchase:
                break;
            default:
                break;
        }
    }

    public void RefundIAP_Pack(string receipt)
    {
    }
    /// <summary>
    /// Grants the item only when SocialSave.ReceiptWaiting accepts the receipt. The upload and the
    /// input unblock run either way, so every purchase outcome routed here releases user input.
    /// </summary>
    public void ReceiveIAP_Pack(string receipt, Dictionary<string, string> extra, bool bVerify = false, bool bSandBox = false)
    {
        if (SocialSave.ReceiptWaiting(receipt))
        {
            IAPData data = SocialSave.VerityIAPDic[receipt];
            string id = data.ItemID;

            GrantGift(extra, id, bVerify, bSandBox);
        }
        NetworkHost.Instance.UploadAllUserData(false);
        CitrusEventManager.instance.Raise <BlockUserInput>(new BlockUserInput(false, true));
    }

    /// <summary>
    /// Applies one purchased item. Each branch grants its reward, reports ProcessSuccess with
    /// amount and price, and sets totalIncome in cents and price in currency units for the shared
    /// bookkeeping at the end. Example: a price of 3.99 gives totalIncome 399.
    /// </summary>
    public void GrantGift(Dictionary<string, string> extra, string ItemID, bool bVerify = false, bool bSandBox = false)
    {
        int totalIncome = 0;
        float price = 0.0f;
        string transactionId = string.Empty;
        string fullReceipt = string.Empty;

        // Both extras are optional; missing keys pass empty strings on to ProcessSuccess.
        if (extra.ContainsKey("transactionId"))
        {
            transactionId = extra["transactionId"];
        }
        if (extra.ContainsKey("fullReceipt"))
        {
            fullReceipt = extra["fullReceipt"];
        }

        // The renewing weekly card runs its reward as a coroutine that yields early, so
        // ProcessSuccess and the weekly counter below run before that reward finishes.
        if (ItemID == "com.keplerlite.renewweeklycard")
        {
            price = 3.99f;
            totalIncome = 399;
            UnityScene.GetCurrentScene().StartCoroutine(crExecuteRenewWeeklyCardPurchase());
            NetworkHost.Instance.iapController.ProcessSuccess(transactionId, ItemID, fullReceipt, 1000, 3.99f, bVerify, bSandBox, 0);
            UserStatusManager.Instance.SetTotalWeekly(UserStatusManager.Instance.GetTotalWeekly() + 1);
        }
        else if (ItemID == "com.keplerlite.weeklycard")
        {
            price = 2.99f;
            totalIncome = 299;
            ExecuteWeeklyCardPurchase();
            NetworkHost.Instance.iapController.ProcessSuccess(transactionId, ItemID, fullReceipt, 700, 2.99f, bVerify, bSandBox, 0);
            UserStatusManager.Instance.SetTotalWeekly(UserStatusManager.Instance.GetTotalWeekly() + 1);
        }
        else if (ItemID.StartsWith("com.keplerlite.packsale"))
        {
            // An unknown sale ID returns here, skipping the counters and timestamps at the end of
            // this method.
            GameDataPackSale sale = GameUtility.GetPackageSale(ItemID);
            if (sale == null)
            {
                GameDebug.Log("Unable to find the package");
                return;
            }
            totalIncome = sale.Price;
            // Sale prices are stored in cents: Price 499 gives price 4.99 and totalIncome 499.
            // Counts[1], when present, is reported as the second ProcessSuccess amount; otherwise
            // 0 is reported.
            price = totalIncome / 100f;
            UnityScene.GetCurrentScene().StartCoroutine(crExecutePackSale(sale));
            NetworkHost.Instance.iapController.ProcessSuccess(transactionId, ItemID, fullReceipt, sale.Counts[0], price, bVerify, bSandBox, sale.Counts.Count <= 1 ? 0 : sale.Counts[1]);
        }
        else if (ItemID.StartsWith("com.keplerlite.newpack"))
        {
            // The pack index selects entries in the IAP controller's price and reward arrays.
            // PackReward[index][0] and [1] are reported as the two amounts.
            int index = GameUtility.GetPackageIndex(ItemID);
            price = NetworkHost.Instance.iapController.PackPrice[index];
            totalIncome = (int)(price * 100f);
            UnityScene.GetCurrentScene().StartCoroutine(crExecutePackPurchase(index));
            NetworkHost.Instance.iapController.ProcessSuccess(transactionId, ItemID, fullReceipt,
                NetworkHost.Instance.iapController.PackReward[index][0],
                price, bVerify, bSandBox, NetworkHost.Instance.iapController.PackReward[index][1]);
        }
        else if (ItemID == "com.keplerlite.unlimitedone2")
        {
            price = 1.99f;
            totalIncome = 199;
            ExecuteUnlimitedOne(ItemID);
            NetworkHost.Instance.iapController.ProcessSuccess(transactionId, ItemID, fullReceipt, 0, 1.99f, bVerify, bSandBox, 0);
        }
        else if (ItemID == "com.keplerlite.unlimitedone")
        {
            price = 0.99f;
            totalIncome = 99;
            ExecuteUnlimitedOne(ItemID);
            NetworkHost.Instance.iapController.ProcessSuccess(transactionId, ItemID, fullReceipt, 0, 0.99f, bVerify, bSandBox, 0);
        }
        else if (ItemID == "com.keplerlite.noads2")
        {
            price = 2.99f;
            totalIncome = 299;
            UnityScene.GetCurrentScene().StartCoroutine(crExecuteNoAds());
            NetworkHost.Instance.iapController.ProcessSuccess(transactionId, ItemID, fullReceipt, 0, 2.99f, bVerify, bSandBox, 0);
        }
        else if (ItemID == "com.keplerlite.noads")
        {
            price = 1.99f;
            totalIncome = 199;
            UnityScene.GetCurrentScene().StartCoroutine(crExecuteNoAds());
            NetworkHost.Instance.iapController.ProcessSuccess(transactionId, ItemID, fullReceipt, 0, 1.99f, bVerify, bSandBox, 0);
        }
        else
        {
            int doubleTickets = 1;
            // A _2x suffix doubles the currency granted and is stripped before the diamond lookup,
            // so both variants share one data entry. Example: Diamond 100 with the suffix grants
            // 200.
            if (ItemID.EndsWith("_2x"))
            {
                doubleTickets = 2;
                UserStatusManager.Instance.PurchasedDoubleCoin(GameUtility.SwitchDiamondIdToInt(ItemID.Replace("_2x", string.Empty)));
            }

            GameDataDiamond diamond = GameDiamondManager.Instance.GetDiamondDataByItemId(ItemID.Replace("_2x", string.Empty));
            // With no matching diamond data nothing is granted and totalIncome stays 0, yet the
            // counters below still record one more purchase.
            if (diamond != null)
            {
                // Diamond tiers with Id 2 or above also set the no-ads flag.
                if (diamond.diamondInformation.Id >= 2)
                {
                    UserStatusManager.Instance.SetNoAdsPurchase(1L);
                }

                GameSoundManager.Instance.PlaySFX(GameSoundManager.Instance.earnDiamondSoundName);
                UserItemManager.Instance.AddItem((int)ItemType.Money, (int)diamond.diamondInformation.Diamond * doubleTickets);
                CitrusEventManager.instance.Raise<ResourceUpdateEvent>(new ResourceUpdateEvent());
                NetworkHost.Instance.iapController.ProcessSuccess(transactionId, ItemID, fullReceipt, (int)diamond.diamondInformation.Diamond * doubleTickets, diamond.diamondInformation.Price, bVerify, bSandBox, 0);
                totalIncome = (int)(diamond.diamondInformation.Price * 100);
                price = diamond.diamondInformation.Price;
                // The static currentDiamondStatus selects which per-reason counter is bumped:
                // refill_lives or buy_items. Any other status bumps neither.
                if (UserStatusManager.currentDiamondStatus == UserStatusManager.DiamondStatus.refill_lives)
                {
                    UserStatusManager.Instance.SetTotalStaminaIAPTime(UserStatusManager.Instance.GetTotalStaminaIAPTime() + 1);
                }
                else if (UserStatusManager.currentDiamondStatus == UserStatusManager.DiamondStatus.buy_items)
                {
                    UserStatusManager.Instance.SetTotalHammerIAPTime(UserStatusManager.Instance.GetTotalHammerIAPTime() + 1);
                }

                if (diamond.diamondInformation.Unlimited == 1)
                {
                    UserStatusManager.Instance.AddUnlimited();
                    CitrusEventManager.instance.Raise<DiamondPurchaseSucceedEvent>(new DiamondPurchaseSucceedEvent(true, (int)diamond.diamondInformation.Diamond * doubleTickets));
                }
                else
                {
                    CitrusEventManager.instance.Raise<DiamondPurchaseSucceedEvent>(new DiamondPurchaseSucceedEvent(false, (int)diamond.diamondInformation.Diamond * doubleTickets));
                }
            }
        }

        // IAPCount and IAPValue
        int count = UserStatusManager.Instance.GetIAPCount();
        int value = UserStatusManager.Instance.GetIAPValue();
        // The purchase count, total value in cents and largest single purchase are updated and
        // saved for every branch that reaches this point, even one that granted nothing.
        UserStatusManager.Instance.SetIAPCount(count + 1);
        UserStatusManager.Instance.SetIAPValue(value + totalIncome);
        UserStatusManager.Instance.SaveData();
        // Any flow that has set the no-ads flag, now or earlier, hides the banner here.
        if (UserStatusManager.Instance.GetNoAdsPurchase() > 0)
        {
            AdsUtility.Instance.HideBanner();
        }
        if (totalIncome > UserStatusManager.Instance.GetIAPMax())
        {
            UserStatusManager.Instance.SetIAPMax(totalIncome);
        }

        // Only in the puzzle scene is the price added to GameMain's running total, in currency
        // units rather than cents.
        if (UnityScene.GetCurrentScene().CurrentSceneType == UnityScene.SceneType.GamePuzzleMain)
        {
            GameMain.Instance.AddTotalIAP(price);
        }

        UserStatusManager.Instance.SetLastIAPTick(UnbiasedTime.Instance.Now().Ticks);
        NotificationUtility.Instance.ResetAllNotification();
    }

    /// <summary>
    /// Grants 300 currency per pending instant bonus, one at a time. Between bonuses it waits each
    /// frame until the card reward view closes. The remaining count is written back right after
    /// each grant. Example: a count of 2 grants 600 over two views.
    /// </summary>
    public IEnumerator crExecuteWeeklyCardInstantReward()
    {
        int count = UserStatusManager.Instance.GetSubscriptionInstantBonusTime();
        while (count > 0)
        {
            CitrusEventManager.instance.Raise<ShowCardRewardEvent>(new ShowCardRewardEvent(-1));
            UserItemManager.Instance.AddItem((int)ItemType.Money, 300);
            CitrusEventManager.instance.Raise<ResourceUpdateEvent>(new ResourceUpdateEvent());
            GameSoundManager.Instance.PlaySFX(GameSoundManager.Instance.earnDiamondSoundName);
            count -= 1;
            UserStatusManager.Instance.SetSubscriptionInstantBonusTime(count);
            while (UnityScene.GetCurrentSceneWithCommonPopups().HaveCardRewardView())
            {
                yield return null;
            }
        }
        yield return null;
    }

    /// <summary>
    /// Marks the subscription active and derives the subscription start. It then runs pending
    /// instant bonuses to completion before handling the first-time card reward.
    /// </summary>
    public IEnumerator crExecuteRenewWeeklyCardPurchase()
    {
        NetworkHost.Instance.iapController.bInSubscription = true;
        Product product = NetworkHost.Instance.iapController.GetProductById("com.keplerlite.renewweeklycard");
        long currentTick;
        if (product != null && product.hasReceipt)
        {
            SubscriptionManager fenberioSubscription = new SubscriptionManager(product, null);
            SubscriptionInfo kepelSubscriptionInfo = fenberioSubscription.getSubscriptionInfo();
            // The start is the store expiry minus seven days, shifted by the device's
            // local-minus-UTC offset so the tick is in local time. Example: with a +8 hour offset,
            // an expiry at midnight UTC gives a start at 08:00 local, seven days earlier.
            DateTime subscribeDate = kepelSubscriptionInfo.getExpireDate().AddDays(-7) + (System.DateTime.Now - System.DateTime.UtcNow);
            currentTick = subscribeDate.Ticks;
            UserStatusManager.Instance.SetWeeklyCardTick1(currentTick);
            UserStatusManager.Instance.UpdateSubscriptionInfo(currentTick);
        }
        else
        {
            // Without a receipt the start is the current unbiased time. This tick only feeds the
            // day count below and is not stored.
            DateTime subscribeDate = UnbiasedTime.Instance.Now();
            currentTick = subscribeDate.Ticks;
        }
        yield return UnityScene.GetCurrentScene().StartCoroutine(crExecuteWeeklyCardInstantReward());
        // Status1 of 0 means the first-time reward has not been given: it grants 100 currency,
        // then opens the card view at the days since the start, clamped to 0..7. Example: 3 days
        // gives 3; 10 days gives 7.
        if (UserStatusManager.Instance.GetWeeklyCardStatus1() == 0)
        {
            UserItemManager.Instance.AddItem((int)ItemType.Money, 100);
            UserStatusManager.Instance.SetWeeklyCardStatus1(1);

            int day = (int)GameUtility.CalculateTheDayAfterTick(currentTick, UnbiasedTime.Instance.Now());
            day = Mathf.Clamp(day, 0, 7);
            CitrusEventManager.instance.Raise<ShowCardRewardEvent>(new ShowCardRewardEvent(day));
        }
        else
        {
            CitrusEventManager.instance.Raise<CardRewardPostCloseEvent>(new CardRewardPostCloseEvent());
        }
        BIUtility.Instance.WeeklyCardPurchase(UserStatusManager.currentWeeklyStatus.ToString(), 1);
        CitrusEventManager.instance.Raise<ResourceUpdateEvent>(new ResourceUpdateEvent());
        GameSoundManager.Instance.PlaySFX(GameSoundManager.Instance.earnDiamondSoundName);

        NetworkHost.Instance.UploadAllUserData(false);
    }


    /// <summary>
    /// Activates the non-renewing weekly card at once. It stores the start tick, grants 100
    /// currency, sets the card, no-ads and renew flags, and opens the card view at day 1. Unlike
    /// the renewing card, it runs synchronously.
    /// </summary>
    public void ExecuteWeeklyCardPurchase()
    {
        DateTime subscribeDate = UnbiasedTime.Instance.Now();
        long subscribeTick = subscribeDate.Ticks;

        UserStatusManager.Instance.SetWeeklyCardTick2(subscribeTick);
        UserItemManager.Instance.AddItem((int)ItemType.Money, 100);
        UserStatusManager.Instance.SetWeeklyCardStatus2(1);
        UserStatusManager.Instance.SetNoAdsPurchase(1L);
        UserStatusManager.Instance.SetCardRenewStatus(1);
        CitrusEventManager.instance.Raise<ShowCardRewardEvent>(new ShowCardRewardEvent(1));
        BIUtility.Instance.WeeklyCardPurchase(UserStatusManager.currentWeeklyStatus.ToString(), 2);
        CitrusEventManager.instance.Raise<ResourceUpdateEvent>(new ResourceUpdateEvent());
        GameSoundManager.Instance.PlaySFX(GameSoundManager.Instance.earnDiamondSoundName);

        NetworkHost.Instance.UploadAllUserData(false);
    }

    /// <summary>
    /// Sets both no-ads flags before showing the message. It then waits each frame until the
    /// message is dismissed, and only then raises FinishNoAdsPurchaseEvent.
    /// </summary>
    public IEnumerator crExecuteNoAds()
    {
        UserStatusManager.Instance.SetNoAdsNonConsume(1L);
        UserStatusManager.Instance.SetNoAdsPurchase(1L);
        GameSoundManager.Instance.PlaySFX(GameSoundManager.Instance.earnDiamondSoundName);

        NetworkHost.Instance.UploadAllUserData(false);
        CitrusEventManager.instance.Raise<ShowMessageEvent>(new ShowMessageEvent("Remove Ads successful!", null));
        while (UnityScene.GetCurrentSceneWithCommonPopups().HaveMessage())
        {
            yield return null;
        }

        CitrusEventManager.instance.Raise<FinishNoAdsPurchaseEvent>(new FinishNoAdsPurchaseEvent());
    }

    /// <summary>
    /// Grants 2 minutes of unlimited play by default; only the exact cheaper unlimited item ID
    /// gives 1 minute, so an empty or any other ID gets 2. AddUnlimited receives the minutes times
    /// 60.
    /// </summary>
    public void ExecuteUnlimitedOne(string ItemID = "")
    {
        int unlimitedOneMinutes = 2;
        if (ItemID == "com.keplerlite.unlimitedone")
        {
            unlimitedOneMinutes = 1;
        }
        UserStatusManager.Instance.AddUnlimited(unlimitedOneMinutes * 60);
        GameSoundManager.Instance.PlaySFX(GameSoundManager.Instance.earnDiamondSoundName);

        NetworkHost.Instance.UploadAllUserData(false);
        CitrusEventManager.instance.Raise<ShowUnlimitedViewEvent>(new ShowUnlimitedViewEvent(unlimitedOneMinutes));
    }

    /// <summary>
    /// Grants pack rewards by index: rewards[0] is currency, rewards[1] is item 401 and rewards[2]
    /// is unlimited minutes, so each PackReward row needs at least three entries.
    /// </summary>
    public IEnumerator crExecutePackPurchase(int index)
    {

        int[] rewards = NetworkHost.Instance.iapController.PackReward[index];
        // Indices 0 to 5 advance the next offered pack to index + 1, indices 2 and above add
        // no-ads, and index 6 marks the starter pack. Example: index 3 sets next pack 4 and the
        // no-ads flag.
        if (index <= 5)
        {
            UserStatusManager.Instance.SetNextPack(index + 1);
        }

        if (index >= 2)
        {
            UserStatusManager.Instance.SetNoAdsPurchase(1L);
        }

        if (index == 6)
        {
            UserStatusManager.Instance.SetStarterPackTime(1L);
        }
        CitrusEventManager.instance.Raise<UpdatePackCellEvent>(new UpdatePackCellEvent());

        UserItemManager.Instance.AddItem((int)ItemType.Money, rewards[0]);
        UserItemManager.Instance.AddItem(401, rewards[1]);
        if (rewards[2] > 0)
        {
            UserStatusManager.Instance.AddUnlimited(rewards[2] * 60);
        }
        CitrusEventManager.instance.Raise<ResourceUpdateEvent>(new ResourceUpdateEvent());
        CitrusEventManager.instance.Raise<UpdateBattleItemEvent>(new UpdateBattleItemEvent(401));

        GameSoundManager.Instance.PlaySFX(GameSoundManager.Instance.earnDiamondSoundName);

        NetworkHost.Instance.UploadAllUserData(false);

        // RewardList slots are currency, item 401, an unused 0, then unlimited minutes. After the
        // reward view closes, the unlimited view is shown or closed depending on rewards[2].
        RewardList list = new RewardList(new int[] { rewards[0], rewards[1], 0, rewards[2] });
        CitrusEventManager.instance.Raise<ShowRewardViewEvent>(new ShowRewardViewEvent(list));
        while (UnityScene.GetCurrentSceneWithCommonPopups().HaveRewardView())
        {
            yield return null;
        }

        if (rewards[2] > 0)
        {
            CitrusEventManager.instance.Raise<ShowUnlimitedViewEvent>(new ShowUnlimitedViewEvent(rewards[2]));
        }
        else
        {
            CitrusEventManager.instance.Raise<CloseUnlimitedViewEvent>(new CloseUnlimitedViewEvent());
        }
    }

    /// <summary>
    /// Grants a pack sale. Counts[0] is currency, Counts[1] is unlimited minutes and Counts[2] is
    /// item 401; the last two are optional and read as 0 when missing. Example: Counts [500, 30]
    /// grants 500 currency, no item 401 and 30 minutes.
    /// </summary>
    public IEnumerator crExecutePackSale(GameDataPackSale sale)
    {
        UserStatusManager.Instance.SetNoAdsPurchase(1L);
        long tick = UserStatusManager.Instance.GetLastPackSaleTick();
        // The last sale tick is stored negated, so 5000 becomes -5000; another sale flips it back.
        UserStatusManager.Instance.SetLastPackSaleTick(-tick);
        CitrusEventManager.instance.Raise<UpdatePackCellEvent>(new UpdatePackCellEvent());

        int diamond = sale.Counts[0];
        int hammer = sale.Counts.Count <= 2 ? 0 : sale.Counts[2];
        int unlimited = sale.Counts.Count <= 1 ? 0 : sale.Counts[1];

        UserItemManager.Instance.AddItem((int)ItemType.Money, diamond);
        UserItemManager.Instance.AddItem(401, hammer);
        if (unlimited > 0)
        {
            UserStatusManager.Instance.AddUnlimited(unlimited * 60);
        }
        CitrusEventManager.instance.Raise<ResourceUpdateEvent>(new ResourceUpdateEvent());
        CitrusEventManager.instance.Raise<UpdateBattleItemEvent>(new UpdateBattleItemEvent(401));

        GameSoundManager.Instance.PlaySFX(GameSoundManager.Instance.earnDiamondSoundName);
        NetworkHost.Instance.UploadAllUserData(false);

        RewardList list = new RewardList(new int[] { diamond, hammer, 0, unlimited });
        CitrusEventManager.instance.Raise<ShowRewardViewEvent>(new ShowRewardViewEvent(list));
        while (UnityScene.GetCurrentSceneWithCommonPopups().HaveRewardView())
        {
            yield return null;
        }

        if (unlimited > 0)
        {
            CitrusEventManager.instance.Raise<ShowUnlimitedViewEvent>(new ShowUnlimitedViewEvent(unlimited));
        }
        else
        {
            CitrusEventManager.instance.Raise<CloseUnlimitedViewEvent>(new CloseUnlimitedViewEvent());
        }
    }

    /// <summary>
    /// Verifies a Google Play receipt against a remote server, then grants or fails the purchase.
    /// extra must contain signature and originalJson, or the indexer throws KeyNotFoundException.
    /// </summary>
    public IEnumerator crVerify(string receiptId, Dictionary<string, string> extra, string itemId)
    {
        string key = extra["signature"];
        string receipt = extra["originalJson"];
        // The body is a JSON object with project, platform, receipt data and signature fields. WWW
        // with post data sends it as a POST.
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("ProjectName", "FenberioLite");
        dic.Add("Platform", "googlePlay");
        dic.Add("receiptData", receipt);
        dic.Add("sign", key);
        string jsonStr = MiniJSON.Json.Serialize(dic);
        GameDebug.Log(jsonStr);
        WWW www = new WWW("https://pay-verify.example:8443/liteapi/check/google",
                                    Encoding.UTF8.GetBytes(jsonStr));

        // The IAP state is keyed by NetworkHost.currentReceiptID, which every outcome below uses
        // and then clears.
        SocialSave.SetIAPState(NetworkHost.Instance.currentReceiptID, IAPData.IAPState.BeginVerify);
        string transactionId = string.Empty;
        string fullReceipt = string.Empty;
        if (extra.ContainsKey("transactionId"))
        {
            transactionId = extra["transactionId"];
        }
        if (extra.ContainsKey("fullReceipt"))
        {
            fullReceipt = extra["fullReceipt"];
        }

        // Reports the verification start to BI with the same amounts and prices that GrantGift
        // later reports; theme items report nothing.
        if (itemId.StartsWith("com.keplerlite.theme"))
        {

        }
        else if (itemId == "com.keplerlite.renewweeklycard")
        {
            BIUtility.Instance.IAPStartVerify(transactionId, itemId, fullReceipt, 1000, 3.99f, 0);
        }
        else if (itemId == "com.keplerlite.weeklycard")
        {
            BIUtility.Instance.IAPStartVerify(transactionId, itemId, fullReceipt, 700, 2.99f, 0);
        }
        else if (itemId.StartsWith("com.keplerlite.packsale"))
        {
            GameDataPackSale sale = GameUtility.GetPackageSale(itemId);
            if (sale == null)
            {
                GameDebug.Log("Unable to find the package");
            }
            else
            {
                BIUtility.Instance.IAPStartVerify(transactionId, itemId, fullReceipt, sale.Counts[0], sale.Price / 100f, sale.Counts.Count <= 2 ? 0 : sale.Counts[2]);
            }
        }
        else if (itemId.StartsWith("com.keplerlite.newpack"))
        {
            int index = GameUtility.GetPackageIndex(itemId);
            BIUtility.Instance.IAPStartVerify(transactionId, itemId, fullReceipt, NetworkHost.Instance.iapController.PackReward[index][0],
                NetworkHost.Instance.iapController.PackPrice[index], NetworkHost.Instance.iapController.PackReward[index][1]);

        }
        else if (itemId == "com.keplerlite.unlimitedone2")
        {
            BIUtility.Instance.IAPStartVerify(transactionId, itemId, fullReceipt, 0, 1.99f, 0);
        }
        else if (itemId == "com.keplerlite.unlimitedone")
        {
            BIUtility.Instance.IAPStartVerify(transactionId, itemId, fullReceipt, 0, 0.99f, 0);
        }
        else if (itemId == "com.keplerlite.noads2")
        {
            BIUtility.Instance.IAPStartVerify(transactionId, itemId, fullReceipt, 0, 2.99f, 0);
        }
        else if (itemId == "com.keplerlite.noads")
        {
            BIUtility.Instance.IAPStartVerify(transactionId, itemId, fullReceipt, 0, 1.99f, 0);
        }
        else
        {
            int doubleTickets = itemId.EndsWith("_2x") ? 2 : 1;

            GameDataDiamond diamond = GameDiamondManager.Instance.GetDiamondDataByItemId(itemId.Replace("_2x", string.Empty));
            BIUtility.Instance.IAPStartVerify(transactionId, itemId, fullReceipt,
                (int)diamond.diamondInformation.Diamond * doubleTickets, diamond.diamondInformation.Price, 0);
        }

        // Waits at most about 5 seconds of accumulated frame time. The loop also ends as soon as
        // the request finishes or reports an error. Example: at 60 fps the timeout trips after
        // roughly 300 frames.
        float timer = 0.0f;
        float timeOut = 5f;

        bool failed = false;
        while (!www.isDone && string.IsNullOrEmpty(www.error))
        {
            if (timer > timeOut)
            {
                failed = true;
                break;
            }
            timer += Time.deltaTime;
            yield return null;
        }
        
        AdsUtility.Instance.SwitchIAPStatus(false);        
        // On timeout the purchase is still passed to ReceiveIAP_Pack without the verified flag,
        // and the record is set to End.
        if (failed)
        {
            GameDebug.Log("There is a time out in this purchase");
            CitrusEventManager.instance.Raise<BlockUserInput>(new BlockUserInput(false, true));

            if (extra != null)
            {
                ReceiveIAP_Pack(NetworkHost.Instance.currentReceiptID, extra);
            }

            Instance.SocialSave.SetIAPState(NetworkHost.Instance.currentReceiptID, IAPData.IAPState.End);
            NetworkHost.Instance.currentReceiptID = string.Empty;
            yield break;
        }

        // A network error takes the same path as a timeout: an unverified grant, then End.
        if (!string.IsNullOrEmpty(www.error))
        {
            GameDebug.Log(www.error);
            CitrusEventManager.instance.Raise<BlockUserInput>(new BlockUserInput(false, true));

            if (extra != null)
            {
                ReceiveIAP_Pack(NetworkHost.Instance.currentReceiptID, extra);
            }

            Instance.SocialSave.SetIAPState(NetworkHost.Instance.currentReceiptID, IAPData.IAPState.End);
            NetworkHost.Instance.currentReceiptID = string.Empty;
        }
        else
        {
            GameDebug.Log(www.text);
            JSONObject json = new JSONObject(www.text);
            // errorCode 0 means the server accepted the receipt. The grant is flagged verified,
            // with the sandbox flag set when IsSandbox is present and true.
            if (json.GetField("errorCode").n == (double)0)
            {
                GameDebug.Log("Verify success");

                bool bSandbox = false;
                if (json.HasField("IsSandbox") && json.GetField("IsSandbox").b)
                {
                    bSandbox = true;
                }

                CitrusEventManager.instance.Raise<BlockUserInput>(new BlockUserInput(false, true));
                if (extra != null)
                {
                    // ReceiveIAP_Pack runs before the state change and before currentReceiptID is
                    // cleared, so it looks up the same receipt key.
                    ReceiveIAP_Pack(NetworkHost.Instance.currentReceiptID, extra, true, bSandbox);
                }

                Instance.SocialSave.SetIAPState(NetworkHost.Instance.currentReceiptID, IAPData.IAPState.Verified);
                NetworkHost.Instance.currentReceiptID = string.Empty;
            }
            else
            {
                // Any other errorCode grants nothing: the record is marked Failed and the
                // controller's failure handler is notified.
                GameDebug.Log("Verify fail");
                CitrusEventManager.instance.Raise<BlockUserInput>(new BlockUserInput(false, true));

                Instance.SocialSave.SetIAPState(NetworkHost.Instance.currentReceiptID, IAPData.IAPState.Failed);
                NetworkHost.Instance.iapController.ProcessFailure(itemId, "Internet Error", transactionId);

                NetworkHost.Instance.currentReceiptID = string.Empty;
            }
        }
    }
    #endregion
}
