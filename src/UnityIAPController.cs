/*
 * Drives in-app purchases for the game through Unity IAP, and through a Facebook pay-and-consume
 * flow. The constructor registers every product id and starts store initialization with this
 * object as the listener, and OnInitialized then stores the controller and extensions that every
 * later purchase call needs. A purchase begins in one of the ProcessPayment overloads, which log
 * the start, block input and call PurchaseIAP. PurchaseIAP saves a BeginPurchase record under a
 * fresh receipt id. ProcessPurchase reports the reward, attaches the receipt tokens to that record
 * and starts server verification. crRestoreProcess later replays saved records that were never
 * verified, and the shared NetworkHost.currentReceiptID ties the steps together.
 */
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using PelviRio;
using UnityEngine;
using UnityEngine.Purchasing;
using Facebook.Unity;

/// <summary>
/// Registered as the store listener by the constructor, so the store calls OnInitialized or
/// OnInitializeFailed once, then ProcessPurchase or OnPurchaseFailed for each transaction.
/// </summary>
public class UnityIAPController : IStoreListener
{
    #region private field

    /// <summary>
    /// Stays null until OnInitialized runs; PurchaseIAP, GetProductById, FinalizePurchase and
    /// RestorePurchases all check it and back out while it is null.
    /// </summary>
    private IStoreController controller;
    /// <summary>
    /// Set together with controller in OnInitialized; RestorePurchases reads the Apple extension
    /// from it only after confirming controller is non-null.
    /// </summary>
    private IExtensionProvider extensions;
    private List<string> unknownError = new List<string>();

    #endregion

    #region public field

    /// <summary>
    /// Indexed in parallel with PackProductId and PackReward, so index 2 means the product Prefix +
    /// "newpack3", price 12.99 and reward row {1200, 9, 1}; the three arrays must keep the same
    /// length and order.
    /// </summary>
    public float[] PackPrice = new float[] { 1.99f, 5.99f, 12.99f, 29.99f, 49.99f, 99.99f, 4.99f };

    public const string UnlockNextWorld = "com.fenberio.valtefen.unlockworld";
    public const string StarterPack = "com.fenberio.valtefen.diamond21";
    public const string DavinciPack = "com.fenberio.valtefen.davinci";
    public const string HotDealPack = "com.fenberio.valtefen.diamond31";

    public const float UnlockNextWorldPrice = 0.99f;
    public const float StarterPackPrice = 2.99f;
    public const float DavinciPackPrice = 4.99f;
    public const int DavinciPackDiamond = 135;

    /// <summary>
    /// The weekly card values are the coin amounts and prices reported to analytics for the one-off
    /// card and for the renewing subscription card.
    /// </summary>
    public const float WeeklyCardPrice = 2.99f;
    public const float RenewWeeklyCardPrice = 3.99f;
    public const int WeeklyCardValue = 700;
    public const int RenewWeeklyCardValue = 1000;

    /// <summary>
    /// The current price pair and the older price pair are chosen by ProcessPurchase according to
    /// which product id, the current one or the old one, was bought.
    /// </summary>
    public const float UnlimitedOnePrice = 1.99f;
    public const float NoAdsPrice = 2.99f;
    public const float UnlimitedOnePriceOld = 0.99f;
    public const float NoAdsPriceOld = 1.99f;

    /// <summary>
    /// Every store product id in the class is built on this prefix, and ProcessPurchase uses it to
    /// route purchases by id prefix.
    /// </summary>
    public const string Prefix = "com.keplerlite.";
    public const string UpdateSuffix = "_update";

    /// <summary>
    /// Position i names the product whose price is PackPrice[i] and whose reward is PackReward[i];
    /// ProcessPayment(int) reads all three with the same index.
    /// </summary>
    public string[] PackProductId =
        new string[]
    {
            Prefix + "newpack1",
            Prefix + "newpack2",
            Prefix + "newpack3",
            Prefix + "newpack4",
            Prefix + "newpack5",
            Prefix + "newpack6",
            Prefix + "newpack7"
    };

    /// <summary>
    /// Each of these ids is matched exactly in ProcessPurchase's routing chain, so renaming one
    /// changes which branch, and which reported value and price, its purchases get.
    /// </summary>
    public const string WeeklyCardPack = Prefix + "weeklycard";
    public const string RenewWeeklyCardPack = Prefix + "renewweeklycard";
    public const string UnlimitedOne = Prefix + "unlimitedone2";
    public const string UnlimitedOneOld = Prefix + "unlimitedone";
    public const string NoAdsPack = Prefix + "noads2";
    public const string NoAdsPackOld = Prefix + "noads";
    /// <summary>
    /// Appended to a diamond product id to mark a double-value version; ProcessPurchase strips it
    /// to find the diamond data and doubles the reported amount.
    /// </summary>
    public const string SuffixOfDouble = "_2x";

    // The tuple in the list rerpesents Coins and Hammer of each pack
    // Coins, Hammer, 
    public List<int[]> PackReward = new List<int[]>()
    {
            new int[] {125 , 3 , 0},
            new int[] {500 , 6 , 0},
            new int[] {1200 , 9 , 1},
            new int[] {2800 , 12 , 2},
            new int[] {6000 , 16 , 4},
            new int[] {12500 , 20 , 8},
            new int[] {1000 , 5 , 1},
    };

    /// <summary>
    /// Holds the product of the Facebook flow in progress; the Facebook handlers grant or fail that
    /// product and reset this to empty after every outcome.
    /// </summary>
    public string currentPurchase = string.Empty;
    /// <summary>
    /// Replaced wholesale by the data list of HandleFetchUnconsumedProducts when that Graph result
    /// is valid.
    /// </summary>
    public List<object> unfinishedProducts = new List<object>();

    /// <summary>
    /// Set from SubscriptionManager in OnInitialized and ProcessPurchase; crRestoreProcess reads it
    /// to skip replaying a renew-card record while a subscription is active.
    /// </summary>
    public bool bInSubscription;

    /// <summary>
    /// Restore goes None, then Start, then Restore or Finish, and back to None; crRestoreProcess
    /// polls this value to know when the store callback has arrived.
    /// </summary>
    public enum RestoreStatus
    {
        None = 0,
        Start = 1,
        Restore = 2,
        Finish = 3,
    }

    public RestoreStatus restoreStatus = RestoreStatus.None;

    #endregion

    #region Constructor

    /// <summary>
    /// Builds the product catalog and starts initialization, which completes later through
    /// OnInitialized or OnInitializeFailed.
    /// </summary>
    public UnityIAPController()
    {
        // Product ids registered here are the only ones controller.products.WithID can later find,
        // so a product missing from this list makes GetProductById return null.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        builder.AddProduct(Prefix + "diamond01", ProductType.Consumable);
        builder.AddProduct(Prefix + "diamond02", ProductType.Consumable);
        builder.AddProduct(Prefix + "diamond03", ProductType.Consumable);
        builder.AddProduct(Prefix + "diamond04", ProductType.Consumable);
        builder.AddProduct(Prefix + "diamond05", ProductType.Consumable);
        builder.AddProduct(Prefix + "diamond06", ProductType.Consumable);

        builder.AddProduct(WeeklyCardPack, ProductType.Consumable);

        builder.AddProduct(Prefix + "newpack1", ProductType.Consumable);
        builder.AddProduct(Prefix + "newpack2", ProductType.Consumable);
        builder.AddProduct(Prefix + "newpack3", ProductType.Consumable);
        builder.AddProduct(Prefix + "newpack4", ProductType.Consumable);
        builder.AddProduct(Prefix + "newpack5", ProductType.Consumable);
        builder.AddProduct(Prefix + "newpack6", ProductType.Consumable);
        builder.AddProduct(Prefix + "newpack7", ProductType.Consumable);

        builder.AddProduct(UnlimitedOne, ProductType.Consumable);
        // The no-ads products are registered as non-consumables, which the store keeps owned,
        // unlike the consumable coin and pack items.
        builder.AddProduct(NoAdsPack, ProductType.NonConsumable);

        builder.AddProduct(UnlimitedOne, ProductType.Consumable);
        builder.AddProduct(NoAdsPackOld, ProductType.NonConsumable);
        builder.AddProduct(UnlimitedOneOld, ProductType.Consumable);
        builder.AddProduct(NoAdsPack, ProductType.NonConsumable);

        // The renewing weekly card is the only subscription type, and it is the product that
        // OnInitialized and ProcessPurchase inspect with SubscriptionManager.
        builder.AddProduct(RenewWeeklyCardPack, ProductType.Subscription);

        // Pack sale products come from GamePackSaleManager's dictionary at construction time, so
        // that manager must be filled before this constructor runs or those sales cannot be
        // bought.
        foreach (var dataWrapper in GamePackSaleManager.Instance.PackSaleDic)
        {
            builder.AddProduct(((GameDataPackSale)(object)dataWrapper.Value).PlayId, ProductType.Consumable);
        }

        // Passes this object as the listener; purchase methods do nothing useful until the
        // resulting OnInitialized call sets controller.
        UnityPurchasing.Initialize(this, builder);
    }

    #endregion

    #region Unity IAP Override

    /// <summary>
    /// Keeps the controller and extensions, then walks every product looking for a subscription
    /// receipt to refresh the weekly card state.
    /// </summary>
    public void OnInitialized(UnityEngine.Purchasing.IStoreController controller, IExtensionProvider extensions)
    {
        this.controller = controller;
        this.extensions = extensions;

        GameDebug.Log("Unity IAP initialized");

        foreach (var item in controller.products.all)
        {
            GameDebug.Log(item.metadata.localizedTitle);
            GameDebug.Log(item.metadata.localizedDescription);
            GameDebug.Log(item.metadata.localizedPriceString);
            GameDebug.Log("Receipt is " + item.receipt);
            GameDebug.Log("Transaction is " + item.transactionID);

            // Only products with a stored receipt can carry subscription info; products never
            // bought just log a message.
            if (item.receipt != null)
            {
                if (item.definition.type == ProductType.Subscription)
                {
                    // SubscriptionManager is only built when the receipt parse in
                    // checkIfProductIsAvailableForSubscriptionManager succeeds for Google Play, or
                    // when the store is Apple's.
                    if (checkIfProductIsAvailableForSubscriptionManager(item.receipt))
                    {
                        SubscriptionManager subManager = new SubscriptionManager(item, null);
                        SubscriptionInfo info = subManager.getSubscriptionInfo();
                        // The subscription flag is true only when isSubscribed returns
                        // Result.True; False and Unsupported both clear it.
                        bInSubscription = info.isSubscribed() == Result.True ? true : false;

                        GameDebug.Log("length of sub is " + info.getSubscriptionPeriod());
                        GameDebug.Log("product id is: " + info.getProductId());
                        GameDebug.Log("purchase date is: " + info.getPurchaseDate());
                        GameDebug.Log("subscription next billing date is: " + info.getExpireDate());
                        GameDebug.Log("is subscribed? " + info.isSubscribed().ToString());
                        GameDebug.Log("is expired? " + info.isExpired().ToString());
                        GameDebug.Log("is cancelled? " + info.isCancelled());
                        GameDebug.Log("product is in free trial peroid? " + info.isFreeTrial());
                        GameDebug.Log("product is auto renewing? " + info.isAutoRenewing());
                        GameDebug.Log("subscription remaining valid time until next billing date is: " + info.getRemainingTime());

                        if (bInSubscription)
                        {
                            // Moves the expiry back seven days and converts it from UTC to local
                            // time by adding the local offset; an expiry at 12:00 UTC on day 10
                            // with a +2 hour offset gives 14:00 local on day 3.
                            System.DateTime expiryDate = info.getExpireDate().AddDays(-7) + (System.DateTime.Now - System.DateTime.UtcNow);
                            long expiryTicks = expiryDate.Ticks;

                            UserStatusManager.Instance.SetWeeklyCardTick1(expiryTicks);

                            // The renewal is reported to analytics only when
                            // UpdateSubscriptionInfo returns true for the new expiry ticks.
                            if (UserStatusManager.Instance.UpdateSubscriptionInfo(expiryTicks))
                            {
                                Singleton<BIUtility>.Instance.PurchaseIAP("weekly_card_renew", info.getProductId(), item.receipt, RenewWeeklyCardValue, RenewWeeklyCardPrice, true, false);
                            }
                        }
                    }
                    else
                    {
                        GameDebug.Log("This product is not available for SubscriptionManager class, only products that are purchase by 1.19+ SDK can use this class.");
                    }
                }
                else
                {
                    GameDebug.Log("the product is not a subscription product");
                }
            }
            else
            {
                GameDebug.Log("the product should have a valid receipt");
            }
        }
    }

    /// <summary>
    /// A failed initialization leaves controller null, so later purchases go through PurchaseIAP's
    /// "No Controller" failure path.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        GameDebug.Log("Unity IAP failed. The reason is " + error.ToString());
    }

    /// <summary>
    /// Reports the bought product with its value and price, then turns the receipt into tokens and
    /// hands them to the saved purchase record for server verification.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        // Holds the product definition id, not the store transaction id; every routing test below
        // compares this product id.
        string transactionId = e.purchasedProduct.definition.id;

        GameDebug.Log("Purchase Finished", "IAP", transactionId);

        // For subscriptions only logs the parsed subscription details here and refreshes
        // bInSubscription; any reward still goes through the routing chain below.
        if (e.purchasedProduct.definition.type == ProductType.Subscription)
        {
            if (e.purchasedProduct.hasReceipt)
            {
                if (checkIfProductIsAvailableForSubscriptionManager(e.purchasedProduct.receipt))
                {
                    SubscriptionManager subManager = new SubscriptionManager(e.purchasedProduct, null);
                    SubscriptionInfo info = subManager.getSubscriptionInfo();
                    bInSubscription = info.isSubscribed() == Result.True ? true : false;

                    GameDebug.Log("length of sub is " + info.getSubscriptionPeriod());
                    GameDebug.Log("product id is: " + info.getProductId());
                    GameDebug.Log("purchase date is: " + info.getPurchaseDate());
                    GameDebug.Log("subscription next billing date is: " + info.getExpireDate());
                    GameDebug.Log("is subscribed? " + info.isSubscribed().ToString());
                    GameDebug.Log("is expired? " + info.isExpired().ToString());
                    GameDebug.Log("is cancelled? " + info.isCancelled());
                    GameDebug.Log("product is in free trial peroid? " + info.isFreeTrial());
                    GameDebug.Log("product is auto renewing? " + info.isAutoRenewing());
                    GameDebug.Log("subscription remaining valid time until next billing date is: " + info.getRemainingTime());
                }
            }
        }

        // Routing is first match wins, so the prefix tests must stay ordered so that no broader
        // test runs before an exact id it would also match; theme products report nothing.
        if (transactionId.StartsWith(Prefix + "theme"))
        {

        }
        else if (transactionId == RenewWeeklyCardPack)
        {
            Singleton<BIUtility>.Instance.IAPChannelSuccess(e.purchasedProduct.transactionID, transactionId, e.purchasedProduct.receipt, RenewWeeklyCardValue, RenewWeeklyCardPrice);
        }
        else if (transactionId == WeeklyCardPack)
        {
            Singleton<BIUtility>.Instance.IAPChannelSuccess(e.purchasedProduct.transactionID, transactionId, e.purchasedProduct.receipt, WeeklyCardValue, UnityIAPController.WeeklyCardPrice);
        }
        else if (transactionId == NoAdsPack)
        {
            Singleton<BIUtility>.Instance.IAPChannelSuccess(e.purchasedProduct.transactionID, transactionId, e.purchasedProduct.receipt, 0, UnityIAPController.NoAdsPrice);
        }
        else if (transactionId == NoAdsPackOld)
        {
            Singleton<BIUtility>.Instance.IAPChannelSuccess(e.purchasedProduct.transactionID, transactionId, e.purchasedProduct.receipt, 0, UnityIAPController.NoAdsPriceOld);
        }
        else if (transactionId.StartsWith(Prefix + "packsale"))
        {
            // Pack sale data is looked up by product id; when none is found nothing is reported,
            // but the receipt is still saved below.
            GameDataPackSale dataPackSale = GameUtility.GetPackageSale(transactionId);
            if (dataPackSale != null)
            {
                // Price is stored in hundredths, so 499 becomes 4.99; the hammer count comes from
                // Counts[2] only when the list has at least three entries, otherwise 0.
                Singleton<BIUtility>.Instance.IAPChannelSuccess(e.purchasedProduct.transactionID, transactionId, e.purchasedProduct.receipt,
                    dataPackSale.Counts[0], dataPackSale.Price / 100f, dataPackSale.Counts.Count <= 2 ? 0 : dataPackSale.Counts[2]);
            }
            else
            {
                GameDebug.Log("Unable to find the package");
            }
        }
        else if (transactionId.StartsWith(Prefix + "newpack"))
        {
            // The pack index chosen from the id indexes PackReward and PackPrice directly, so it
            // must fall within those arrays.
            int packIndex = GameUtility.GetPackageIndex(transactionId);
            Singleton<BIUtility>.Instance.IAPChannelSuccess(e.purchasedProduct.transactionID, transactionId,
            e.purchasedProduct.receipt, PackReward[packIndex][0], PackPrice[packIndex], PackReward[packIndex][1]);
        }
        else if (transactionId == UnlimitedOne)
        {
            Singleton<BIUtility>.Instance.IAPChannelSuccess(e.purchasedProduct.transactionID, transactionId, e.purchasedProduct.receipt, 0, UnityIAPController.UnlimitedOnePrice);
        }
        else if (transactionId == UnlimitedOneOld)
        {
            Singleton<BIUtility>.Instance.IAPChannelSuccess(e.purchasedProduct.transactionID, transactionId, e.purchasedProduct.receipt, 0, UnityIAPController.UnlimitedOnePriceOld);
        }
        else
        {
            // An id ending in the double suffix doubles the diamond count; for an id "x_2x" the
            // data for "x" is looked up and its Diamond value is multiplied by 2.
            int doubleTimes = transactionId.EndsWith(UnityIAPController.SuffixOfDouble) ? 2 : 1;
            GameDataDiamond gameDataDiamond = GameDiamondManager.Instance.GetDiamondDataByItemId(transactionId.Replace(UnityIAPController.SuffixOfDouble, string.Empty));
            Singleton<BIUtility>.Instance.IAPChannelSuccess(e.purchasedProduct.transactionID, transactionId, e.purchasedProduct.receipt, gameDataDiamond.diamondInformation.Diamond * doubleTimes, gameDataDiamond.diamondInformation.Price);
        }

        GameDebug.Log("Receipt is " + e.purchasedProduct.receipt);

        // The receipt is a JSON wrapper whose Payload is itself JSON carrying json and signature
        // fields; these, the full receipt and the transaction id become the verification tokens.
        Dictionary<string, object> receiptWrapper = Json.Deserialize(e.purchasedProduct.receipt) as Dictionary<string, object>;
        Dictionary<string, string> newTokens = new Dictionary<string, string>();
        Dictionary<string, object> payloadWrapper = Json.Deserialize(receiptWrapper["Payload"] as string) as Dictionary<string, object>;
        newTokens.Add("signature", payloadWrapper["signature"] as string);
        newTokens.Add("originalJson", payloadWrapper["json"] as string);
        newTokens.Add("fullReceipt", e.purchasedProduct.receipt);
        newTokens.Add("transactionId", e.purchasedProduct.transactionID);

        // A non-empty currentReceiptID means PurchaseIAP created a record for this purchase, so
        // that record gets the tokens, moves to FinishPurchase and is verified right away.
        if (!string.IsNullOrEmpty(NetworkHost.Instance.currentReceiptID))
        {
            IAPData iapData = UserSocialManager.Instance.SocialSave.VerityIAPDic[NetworkHost.Instance.currentReceiptID];
            iapData.tokens = newTokens;
            UserSocialManager.Instance.SocialSave.SetIAPState(NetworkHost.Instance.currentReceiptID, IAPData.IAPState.FinishPurchase);
            UnityScene.GetCurrentScene().StartCoroutine(UserSocialManager.Instance.crVerify(NetworkHost.Instance.currentReceiptID, newTokens, e.purchasedProduct.definition.id));
        }
        else
        {
            // A purchase with no current record, such as one delivered outside PurchaseIAP in this
            // session, gets a new record marked FinishPurchase but is not verified here;
            // crRestoreProcess picks such records up later.
            string receiptID = UnbiasedTime.Instance.Now().Ticks.ToString();
            receiptID = SystemInfo.deviceUniqueIdentifier + "_" + receiptID;

            // A new record starts as BeginPurchase and is moved to FinishPurchase only after the
            // tokens are attached, matching the order PurchaseIAP and the branch above use.
            IAPData iapData = new IAPData(receiptID, e.purchasedProduct.definition.id, IAPData.IAPState.BeginPurchase, -1, null);
            UserSocialManager.Instance.SocialSave.SetIAPData(iapData);

            iapData.tokens = newTokens;
            UserSocialManager.Instance.SocialSave.SetIAPState(receiptID, IAPData.IAPState.FinishPurchase);
        }

        // Returning Complete tells Unity IAP the transaction is finished, so it will not deliver
        // it again; the saved record is what carries verification forward.
        return PurchaseProcessingResult.Complete;

    }

    /// <summary>
    /// Unblocks input and ads, shows a connection message unless the user cancelled, then marks the
    /// current record Failed.
    /// </summary>
    public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
    {
        CitrusEventManager.instance.Raise(new BlockUserInput(false));
        Singleton<AdsUtility>.Instance.SwitchIAPStatus(false);
        if (p != PurchaseFailureReason.UserCancelled)
        {
            CitrusEventManager.instance.Raise(new ShowMessageEvent("Internet_Unconnect_Des"));
        }
        // The record must be marked Failed before currentReceiptID is cleared below, because this
        // call looks it up by that id.
        UserSocialManager.Instance.SocialSave.SetIAPState(NetworkHost.Instance.currentReceiptID, IAPData.IAPState.Failed);
        ProcessFailure(i.definition.id, p.ToString());

        // Clearing the id keeps a later ProcessPurchase from attaching tokens to this failed
        // record.
        NetworkHost.Instance.currentReceiptID = string.Empty;
        GameDebug.Log("Purchase Failed", "IAP", "Reason is " + p.ToString());
    }

    #endregion

    #region Purchase

    /// <summary>
    /// Callers block input beforehand, so every early return here must unblock input and reset the
    /// ads IAP status.
    /// </summary>
    public void PurchaseIAP(string product)
    {
        // Without an initialized controller the attempt is counted as a failure and the shared
        // receipt id is cleared.
        if (controller == null)
        {
            CitrusEventManager.instance.Raise(new BlockUserInput(false));
            Singleton<AdsUtility>.Instance.SwitchIAPStatus(false);
            CitrusEventManager.instance.Raise(new ShowMessageEvent("Internet_Unconnect_Des"));
            ProcessFailure(product, "No Controller");
            NetworkHost.Instance.currentReceiptID = string.Empty;
            return;
        }

        // The receipt id is the device identifier joined to the tick count from UnbiasedTime, for
        // example "device_638000000000000000".
        string receiptID = UnbiasedTime.Instance.Now().Ticks.ToString();
        receiptID = SystemInfo.deviceUniqueIdentifier + "_" + receiptID;

        GameDebug.Log("Purchase Start", "IAP", product + "\n ReceiptId :" + receiptID);
        Product iapProduct = GetProductById(product);
        // An unknown product returns before any record is saved or receipt id set, so nothing is
        // left pending.
        if (iapProduct == null)
        {
            GameDebug.Log("iap product is null");
            CitrusEventManager.instance.Raise(new BlockUserInput(false));
            Singleton<AdsUtility>.Instance.SwitchIAPStatus(false);
            return;
        }

        // The id is set before InitiatePurchase so that ProcessPurchase or OnPurchaseFailed can
        // find the record this call saves.
        NetworkHost.Instance.currentReceiptID = receiptID;

        IAPData iapData = new IAPData(receiptID, iapProduct.definition.id, IAPData.IAPState.BeginPurchase, -1, null);
        UserSocialManager.Instance.SocialSave.SetIAPData(iapData);

        // The store's answer arrives asynchronously in ProcessPurchase or OnPurchaseFailed.
        controller.InitiatePurchase(iapProduct.definition.id);
    }

    /// <summary>
    /// Returns null until the controller exists; ids starting with "com.valvitix." are rewritten to
    /// start with Prefix before the lookup.
    /// </summary>
    public Product GetProductById(string product)
    {
        return controller != null ? controller.products.WithID(product.Replace("com.valvitix.", Prefix)) : null;
    }

    /// <summary>
    /// Confirms a pending purchase for the product when it can be found and does nothing otherwise.
    /// </summary>
    public void FinalizePurchase(string product)
    {
        if (controller == null)
            return;

        Product productToFinalize = GetProductById(product);

        if (productToFinalize != null)
        {
            controller.ConfirmPendingPurchase(productToFinalize);
        }
    }

    #endregion

    #region Facebook IAP

    /// <summary>
    /// A valid payment result without an error code is consumed through the Graph API, and the
    /// reward is granted only when HandleConsumeFacebookProduct sees the consume succeed.
    /// </summary>
    public void HandlePayFacebookProductResult(IPayResult result)
    {
        if (FacebookUtility.ResultValid(result))
        {
            GameDebug.Log(result.RawResult);

            // An error code fails the purchase with the returned error message and clears
            // currentPurchase.
            if (result.ResultDictionary.ContainsKey("error_code"))
            {
                CitrusEventManager.instance.Raise(new BlockUserInput(false));
                ProcessFailure(currentPurchase, result.ResultDictionary["error_message"] as string);
                currentPurchase = string.Empty;
                return;
            }

            // Posts to the purchase token's consume endpoint with the current access token, and
            // the reply goes to HandleConsumeFacebookProduct.
            FB.API("/" + result.ResultDictionary["purchase_token"] + "/consume?access_token=" + AccessToken.CurrentAccessToken.TokenString, HttpMethod.POST, HandleConsumeFacebookProduct);
        }
        else
        {
            CitrusEventManager.instance.Raise(new BlockUserInput(false));
            ProcessFailure(currentPurchase, "Result_Not_Valid");
            currentPurchase = string.Empty;
        }
    }

    /// <summary>
    /// Only logs the raw result when it is valid.
    /// </summary>
    public void HandleRetriveFacebookProducts(IGraphResult result)
    {
        if (FacebookUtility.ResultValid(result))
        {
            GameDebug.Log(result.RawResult);
        }
    }

    /// <summary>
    /// Grants the gift for currentPurchase only when the JSON reply has success set to true, then
    /// uploads all user data; every path unblocks input and clears currentPurchase.
    /// </summary>
    public void HandleConsumeFacebookProduct(IGraphResult result)
    {
        if (FacebookUtility.ResultValid(result))
        {
            JSONObject resultJson = new JSONObject(result.RawResult);

            // GetField("success").b reads the boolean success field of the Graph reply.
            if (resultJson.GetField("success").b)
            {
                UserSocialManager.Instance.GrantGift(null, currentPurchase, false, false);
                CitrusEventManager.instance.Raise(new BlockUserInput(false));
                NetworkHost.Instance.UploadAllUserData(false);
                currentPurchase = string.Empty;
            }
            else
            {
                CitrusEventManager.instance.Raise(new BlockUserInput(false));
                ProcessFailure(currentPurchase, "Consume_Fail");
                currentPurchase = string.Empty;
            }
        }
        else
        {
            CitrusEventManager.instance.Raise(new BlockUserInput(false));
            ProcessFailure(currentPurchase, "Result_Not_Valid");
            currentPurchase = string.Empty;
        }
    }

    /// <summary>
    /// Stores the data list of unconsumed Facebook purchases.
    /// </summary>
    public void HandleFetchUnconsumedProducts(IGraphResult result)
    {
        // The process counter is decremented before the validity check, so it drops even when the
        // result is invalid.
        PelviRio.Singleton<NetworkHost>.Instance.currentProcesses--;
        if (FacebookUtility.ResultValid(result))
        {
            unfinishedProducts = result.ResultDictionary["data"] as List<object>;
        }
    }

    #endregion

    #region Report

    /// <summary>
    /// Logs the purchase start with its price and coin value, blocks input and marks the ads IAP
    /// status before PurchaseIAP runs.
    /// </summary>
    public void ProcessPayment(float price, string id, int coinValue)
    {
        Singleton<BIUtility>.Instance.StartPurchaseIAP(id, price, coinValue);
        CitrusEventManager.instance.Raise(new BlockUserInput(true));
        Singleton<AdsUtility>.Instance.SwitchIAPStatus(true);
        PurchaseIAP(id);
    }

    /// <summary>
    /// For PackIndex 2 this buys Prefix + "newpack3" at 12.99 with 1200 coins and 9 hammers; the
    /// index must be valid for all three pack arrays.
    /// </summary>
    public void ProcessPayment(int PackIndex)
    {
        string id = PackProductId[PackIndex];
        float price = PackPrice[PackIndex];
        int coins = PackReward[PackIndex][0];
        int hammer = PackReward[PackIndex][1];
        Singleton<BIUtility>.Instance.StartPurchaseIAP(id, price, coins, hammer);

        CitrusEventManager.instance.Raise(new BlockUserInput(true));
        Singleton<AdsUtility>.Instance.SwitchIAPStatus(true);

        PurchaseIAP(id);
    }

    /// <summary>
    /// Follows the same start-log, input-block and purchase sequence for a pack sale.
    /// </summary>
    public void ProcessPackSalePayment(GameDataPackSale sale)
    {
        string id = sale.PlayId;
        // The sale price is stored in hundredths, so 299 becomes 2.99.
        float price = sale.Price / 100f;
        int coins = sale.Counts[0];
        // With two or fewer counts the hammer value is 0; with counts {300, 10, 5} it is 5.
        int hammer = sale.Counts.Count <= 2 ? 0 : sale.Counts[2];
        Singleton<BIUtility>.Instance.StartPurchaseIAP(id, price, coins, hammer);

        CitrusEventManager.instance.Raise(new BlockUserInput(true));
        Singleton<AdsUtility>.Instance.SwitchIAPStatus(true);

        PurchaseIAP(id);
    }

    /// <summary>
    /// Reports to analytics only when an order id is given, and the calls in this class pass none;
    /// the fail count always rises by one.
    /// </summary>
    public void ProcessFailure(string productId, string reason, string orderId = "")
    {
        if (!string.IsNullOrEmpty(orderId))
        {
            Singleton<BIUtility>.Instance.FailIAP(productId, reason, orderId);
        }

        // The stored count is cast to int, so a stored 3 becomes 4.
        int failPurchaseCount = (int)UserStatusManager.Instance.GetFailPurchaseCount();
        UserStatusManager.Instance.SetFailPurchaseCount(failPurchaseCount + 1);
    }

    /// <summary>
    /// Reports the successful purchase and resets both the failure count and the last failure count
    /// to zero.
    /// </summary>
    public void ProcessSuccess(string transactionId, string productId, string receipt, int coinValue, float price, bool bVerify = true, bool bSandBox = false, int hammer = 0)
    {
        Singleton<BIUtility>.Instance.PurchaseIAP(transactionId, productId, receipt, coinValue, price, bVerify, bSandBox, hammer);

        UserStatusManager.Instance.SetFailPurchaseCount(0);
        UserStatusManager.Instance.SetLastFailPurchaseCount(0);
    }

    #endregion

    #region Restore

    /// <summary>
    /// Starts a store restore and sets restoreStatus to the state crRestoreProcess waits on;
    /// without a controller it goes straight to Finish and unblocks input.
    /// </summary>
    public void RestorePurchases()
    {
        restoreStatus = RestoreStatus.Start;
        if (controller == null)
        {
            restoreStatus = RestoreStatus.Finish;
            CitrusEventManager.instance.Raise(new BlockUserInput(false));
            Singleton<AdsUtility>.Instance.SwitchIAPStatus(false);
            return;
        }

        UnityEngine.Debug.Log("RestorePurchases started ...");

        // Restores through the Apple extension, whose callback reports whether the restore request
        // succeeded.
        var apple = extensions.GetExtension<IAppleExtensions>();
        apple.RestoreTransactions((result) =>
        {
            GameDebug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");

            // Restore is set even when the result is false, so crRestoreProcess goes on to replay
            // saved records either way; a false result only unblocks input early.
            restoreStatus = RestoreStatus.Restore;

            if (!result)
            {
                CitrusEventManager.instance.Raise(new BlockUserInput(false));
                Singleton<AdsUtility>.Instance.SwitchIAPStatus(false);
            }
        });
    }

    /// <summary>
    /// Must run as a coroutine; it blocks input, waits for the restore callback and then verifies
    /// each saved purchase record in turn.
    /// </summary>
    public IEnumerator crRestoreProcess()
    {
        CitrusEventManager.instance.Raise(new BlockUserInput(true));
        Singleton<AdsUtility>.Instance.SwitchIAPStatus(true);

        RestorePurchases();

        // Polls once per frame until the restore callback or the no-controller path sets Restore
        // or Finish.
        while (restoreStatus != RestoreStatus.Restore && restoreStatus != RestoreStatus.Finish)
        {
            yield return null;
        }

        // Finish comes only from the no-controller path, which has already unblocked input.
        if (restoreStatus == RestoreStatus.Finish)
        {
            yield break;
        }

        if (restoreStatus == RestoreStatus.Restore)
        {
            int iapCount = 0;

            // Each pass takes the first key and always removes that record, so the loop ends once
            // every saved record has been skipped or verified.
            while (UserSocialManager.Instance.SocialSave.VerityIAPDic.Count > 0)
            {
                CitrusEventManager.instance.Raise(new BlockUserInput(true));
                Singleton<AdsUtility>.Instance.SwitchIAPStatus(true);

                // Dictionary order is not defined, so records are handled in no guaranteed order.
                var enu = UserSocialManager.Instance.SocialSave.VerityIAPDic.Keys.GetEnumerator();
                enu.MoveNext();
                IAPData data = UserSocialManager.Instance.SocialSave.VerityIAPDic[enu.Current];

                // Only records that reached FinishPurchase or BeginVerify have tokens worth
                // verifying; records in other states are dropped.
                if (data.State != IAPData.IAPState.FinishPurchase && data.State != IAPData.IAPState.BeginVerify)
                {
                    UserSocialManager.Instance.SocialSave.VerityIAPDic.Remove(data.Receipt);
                    continue;
                }

                if (data.tokens.Count == 0)
                {
                    UserSocialManager.Instance.SocialSave.VerityIAPDic.Remove(data.Receipt);
                    continue;
                }

                // A no-ads record is dropped when no-ads is already owned, and a renew-card record
                // is dropped while a subscription is active, so neither is granted twice.
                if (data.ItemID == NoAdsPack && UserStatusManager.Instance.GetNoAdsPurchase() > 0)
                {
                    UserSocialManager.Instance.SocialSave.VerityIAPDic.Remove(data.Receipt);
                    continue;
                }

                if (data.ItemID == RenewWeeklyCardPack
                    && NetworkHost.Instance.iapController.bInSubscription)
                {
                    UserSocialManager.Instance.SocialSave.VerityIAPDic.Remove(data.Receipt);
                    continue;
                }

                iapCount++;

                GameDebug.Log("I am dealing with one unfinished IAP");
                // The flag is raised before verification starts, and the loop waits below for
                // something else to clear it before taking the next record.
                GameInitLoading.Instance.bDealingIAPs = true;
                NetworkHost.Instance.currentReceiptID = data.Receipt;
                UnityScene.GetCurrentSceneWithCommonPopups().StartCoroutine(UserSocialManager.Instance.crVerify(data.Receipt, data.tokens, data.ItemID));
                // Waits until crVerify moves the record out of FinishPurchase and BeginVerify,
                // whatever the outcome.
                while (data.State == IAPData.IAPState.FinishPurchase || data.State == IAPData.IAPState.BeginVerify)
                {
                    yield return null;
                }

                UserSocialManager.Instance.SocialSave.VerityIAPDic.Remove(data.Receipt);
                // Waits for bDealingIAPs to go false, so records are handled one at a time.
                while (GameInitLoading.Instance.bDealingIAPs)
                {
                    yield return null;
                }
            }

            // Saves the emptied record store before unblocking input.
            UserSocialManager.Instance.SocialSave.Save();

            CitrusEventManager.instance.Raise(new BlockUserInput(false));
            Singleton<AdsUtility>.Instance.SwitchIAPStatus(false);

            // The restore count only counts records that were sent to verification; skipped ones
            // do not count.
            if (iapCount == 0)
            {
                CitrusEventManager.instance.Raise(new ShowMessageEvent("You have no items to be restored"));
            }

            yield return new WaitForSeconds(1);

            restoreStatus = RestoreStatus.None;
        }
    }

    #endregion

    /// <summary>
    /// Returns true when the receipt names a supported store and, for Google Play, when the nested
    /// developer payload holds both trial flags.
    /// </summary>
    private bool checkIfProductIsAvailableForSubscriptionManager(string receipt)
    {
        var receipt_wrapper = (Dictionary<string, object>)UnityEngine.Purchasing.MiniJson.JsonDecode(receipt);
        // The receipt must have both Store and Payload keys, otherwise it is rejected.
        if (!receipt_wrapper.ContainsKey("Store") || !receipt_wrapper.ContainsKey("Payload"))
        {
            Debug.Log("The product receipt does not contain enough information");
            return false;
        }
        var store = (string)receipt_wrapper["Store"];
        var payload = (string)receipt_wrapper["Payload"];

        if (payload != null)
        {
            // Google Play receipts need the full nested check; Apple and Mac store receipts are
            // accepted as they are; any other store returns false.
            switch (store)
            {
                case "GooglePlay":
                    var payload_wrapper = (Dictionary<string, object>)UnityEngine.Purchasing.MiniJson.JsonDecode(payload);
                    if (!payload_wrapper.ContainsKey("json"))
                    {
                        Debug.Log("The product receipt does not contain enough information, the 'json' field is missing");
                        return false;
                    }
                    var original_json_payload_wrapper = (Dictionary<string, object>)UnityEngine.Purchasing.MiniJson.JsonDecode((string)payload_wrapper["json"]);

                    if(original_json_payload_wrapper != null && !original_json_payload_wrapper.ContainsKey("developerPayload"))
                    {
                        Debug.Log("The product receipt does not contain enough information, the 'developerPayload' field is missing");
                        return false;
                    }

                    // The developerPayload field is itself a JSON string, so it is decoded a third
                    // time to read the trial keys.
                    var developerPayloadJSON = (string)original_json_payload_wrapper["developerPayload"];
                    var developerPayload_wrapper = (Dictionary<string, object>)UnityEngine.Purchasing.MiniJson.JsonDecode(developerPayloadJSON);
                    // Both is_free_trial and has_introductory_price_trial must be present for
                    // SubscriptionManager to be used.
                    if(developerPayload_wrapper == null || !developerPayload_wrapper.ContainsKey("is_free_trial") || !developerPayload_wrapper.ContainsKey("has_introductory_price_trial"))
                    {
                        Debug.Log("The product receipt does not contain enough information, the product is not purchased using 1.19 or later");
                        return false;
                    }
                    return true;
                // Apple and Mac store receipts pass without further parsing.
                case "AppleAppStore":
                case "MacAppStore":
                    return true;
                default:
                    return false;
            }
        }
        else
        {
            return false;
        }
    }
}
