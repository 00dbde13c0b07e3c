/*
 * A purchase popup with three modes, chosen by the mode carried in ShowWeeklyCardSaleEvent.
 * SetupView must run before Show: it stores the mode, toggles the matching title and image group,
 * picks the product id, price and value, and fills the price and countdown labels. Show and Close
 * use that mode to set or clear the weekly card popup status, and OnPurchase pays for the product
 * SetupView chose. While enabled, the view listens for two events, each of which closes it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using PelviRio;
using UnityEngine.Purchasing;

public class ShowWeeklyCardSaleEvent : CitrusGameEvent
{
    public UIWeeklyCardSaleView.ViewMode currentMode = UIWeeklyCardSaleView.ViewMode.WeeklyCard;
    public ShowWeeklyCardSaleEvent(UIWeeklyCardSaleView.ViewMode mode = UIWeeklyCardSaleView.ViewMode.WeeklyCard)
    {
        currentMode = mode;
    }
}

public class UIWeeklyCardSaleView : UIMoveAnimationView {
    /// <summary>
    /// The numeric values double as indexes into titles and imageGroups, so both lists need at
    /// least three entries in this order.
    /// </summary>
    public enum ViewMode
    {
        WeeklyCard = 0,
        WeekendSale,
        Exclusive
    }

    #region the components
    public Text price;
    public List<GameObject> titles;
    public GameObject timeGroup;
    public Text timeLabel;
    public List<GameObject> imageGroups;
    #endregion

    #region the private variables
    string purchaseId;
    float packPrice;
    int packValue;
    ViewMode currentMode;
    #endregion

    #region others
    public GameObject noAds;
    public GameObject weeklyCardAds;
    public GameObject weeklyCardText1;
    public GameObject weeklyCardText2;
    #endregion

    // Use this for initialization
    void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

    public override void Show()
    {
        base.Show();
        // Only moves the status from none to the popup state; Close reverts it only if it is still
        // the popup state, so other statuses are left alone.
        if (currentMode == ViewMode.WeeklyCard && UserStatusManager.currentWeeklyStatus == UserStatusManager.WeeklyCardStatus.none)
        {
            UserStatusManager.currentWeeklyStatus = UserStatusManager.WeeklyCardStatus.weekly_card_popup;
        }
    }

    public override void Close()
    {
        base.Close();
        if (currentMode == ViewMode.WeeklyCard && UserStatusManager.currentWeeklyStatus == UserStatusManager.WeeklyCardStatus.weekly_card_popup)
        {
            UserStatusManager.currentWeeklyStatus = UserStatusManager.WeeklyCardStatus.none;
        }
    }

    void OnEnable()
    {
        CitrusEventManager.instance.AddListener<CardRewardPostCloseEvent>(OnCardRewardPostCloseEvent);
        CitrusEventManager.instance.AddListener<CloseUnlimitedViewEvent>(OnCloseUnlimitedViewEvent);
    }

    void OnDisable()
    {
        CitrusEventManager.instance.RemoveListener<CardRewardPostCloseEvent>(OnCardRewardPostCloseEvent);
        CitrusEventManager.instance.RemoveListener<CloseUnlimitedViewEvent>(OnCloseUnlimitedViewEvent);
    }

    //Warning: this function should be called before show
    public void SetupView(ViewMode mode = ViewMode.WeeklyCard)
    {
        currentMode = mode;
        // Runs for indexes 0 through 2, activating only the entry whose index equals the mode.
        for(int i=0; i<= (int)ViewMode.Exclusive;i++)
        {
            int currentMode = (int)mode;
            titles[i].SetActive(i == currentMode);
            imageGroups[i].SetActive(i == currentMode);
        }

        if (mode == ViewMode.WeeklyCard)
        {            
            // A weekly card type of 1 selects the first id, a 3.99 price and a value of 1000; any
            // other type selects the second id, 2.99 and 700. packValue is set only here, since
            // only the weekly card purchase passes it on.
            bool firstTimeBuy = UserStatusManager.Instance.GetWeeklyCardType() == 1;
            if (firstTimeBuy)
            {
                purchaseId = "com.valvitix.renewweeklycard";
                packPrice = 3.99f;
                packValue = 1000;
            }
            else
            {
                purchaseId = "com.valvitix.weeklycard";
                packPrice = 2.99f;
                packValue = 700;
            }
            weeklyCardAds.SetActive(!firstTimeBuy);
            weeklyCardText1.SetActive(firstTimeBuy);
            weeklyCardText2.SetActive(!firstTimeBuy);
        }
        else if (mode == ViewMode.WeekendSale)
        {
            // The other modes read slots 3 and 4 of the controller's pack tables, the same slots
            // OnPurchase passes to ProcessPayment.
            purchaseId = Singleton<NetworkHost>.Instance.iapController.PackProductId[3];
            packPrice = Singleton<NetworkHost>.Instance.iapController.PackPrice[3];
        }
        else
        {
            purchaseId = Singleton<NetworkHost>.Instance.iapController.PackProductId[4];
            packPrice = Singleton<NetworkHost>.Instance.iapController.PackPrice[4];
        }

        // The no-ads badge needs all three: cleared level at least the first value of array entry
        // 3, no no-ads purchase yet, and weekend sale mode.
        noAds.SetActive((UserStatusManager.Instance.GetClearedLevel() >= (GameArrayManager.Instance.ArrayDic[3] as GameDataArray).Value[0]) && UserStatusManager.Instance.GetNoAdsPurchase() == 0 && currentMode == ViewMode.WeekendSale);

        Product product = Singleton<NetworkHost>.Instance.iapController.GetProductById(purchaseId);
        // The store's localized price is preferred; without product metadata the label falls back
        // to a dollar sign and the stored price, e.g. $2.99.
        if(product != null && product.metadata != null && product.metadata.localizedPriceString != null)
        {
            price.text = GameUtility.ShortenPriceString(product.metadata.localizedPriceString);
        }
        else
        {
            price.text = "$" + packPrice.ToString();
        }         
        timeGroup.SetActive(mode != ViewMode.WeeklyCard);
        timeLabel.gameObject.SetActive(mode != ViewMode.WeeklyCard);
        if (mode == ViewMode.WeekendSale)
        {
            timeLabel.text = GameUtility.WeekEndLeftDays().ToString() + " Days Left";
        }
        else if (mode == ViewMode.Exclusive)
        {
            // The stored value is read as ticks from DateTime.MinValue and the offer ends 24 hours
            // after it. Remaining hours are truncated and one is added, e.g. 5.5 hours left gives
            // 6H; a passed deadline gives 0H, and a negative value shows 0H and returns early.
            long EndTick = UserStatusManager.Instance.GetFailPackageTimer();
            if (EndTick < 0)
            {
                timeLabel.text = "0H Left";
                return;
            }
            else
            {
                int hour = 0;
                System.DateTime now = UnbiasedTime.Instance.Now();
                System.DateTime endDate = System.DateTime.MinValue.AddTicks(EndTick).AddHours(24);
                if (endDate.CompareTo(now) > 0)
                {
                    hour = (int)(endDate - now).TotalHours + 1;
                }
                timeLabel.text = hour.ToString() + "H Left";
            }
        }
    }

    public void OnPurchase()
    {
        if (currentMode == ViewMode.WeeklyCard)
        {
            Singleton<NetworkHost>.Instance.iapController.ProcessPayment(packPrice, purchaseId, packValue);
        }
        else if (currentMode == ViewMode.WeekendSale)
        {
            Singleton<NetworkHost>.Instance.iapController.ProcessPayment(3);
        }
        else
        {
            Singleton<NetworkHost>.Instance.iapController.ProcessPayment(4);
        }
    }

    void OnCardRewardPostCloseEvent(CardRewardPostCloseEvent e)
    {
        Close();
    }

    void OnCloseUnlimitedViewEvent(CloseUnlimitedViewEvent e)
    {
        Close();
    }
}
