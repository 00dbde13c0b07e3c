/*
 * Popup that sells one sunflower ticket for RestorePrice Gold. A successful buy adds the ticket,
 * refreshes resources, closes and uploads user data. If Gold is short, it sets the sunflower
 * status and opens the diamond view, then retries the buy when that view closes while this view is
 * still enabled. PostClose raises RestoreTicketPostCloseEvent unless ManualClose ended the
 * showing.
 */
using UnityEngine;
using UnityEngine.UI;


using DG.Tweening;


public class UIRestoreTicketView : UIMoveAnimationView
{

    private bool bManualClose;
    int RestorePrice = 100;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnEnable()
    {
        // Reset on every open, so only ManualClose suppresses the post-close event for this
        // showing.
        bManualClose = false;

        PelviRio.CitrusEventManager.instance.AddListener<DiamondViewPostCloseEvent>(OnDiamondViewPostCloseEvent, false);
    }

    void OnDisable()
    {
        PelviRio.CitrusEventManager.instance.RemoveListener<DiamondViewPostCloseEvent>(OnDiamondViewPostCloseEvent);
    }

    public void Setup()
    {

    }

    void OnAdRestoreTicketFinishEvent(AdRestoreTicketFinishEvent e)
    {
        Close();
    }

    void OnAdRestoreTicketEarlyFinishEvent(AdRestoreTicketEarlyFinishEvent e)
    {
        Setup();
    }

    public void ManualClose()
    {
        bManualClose = true;
        Close();
    }

    public override void PostClose()
    {
        base.PostClose();

        if (!bManualClose)
        {
            PelviRio.CitrusEventManager.instance.Raise(new RestoreTicketPostCloseEvent());
        }
    }

    public void PurchaseTicket()
    {
        PurchaseTicketWithConfirmation();
    }

    void PurchaseTicketWithConfirmation()
    {
        if (!TryToPurchase())
        {
            // The status tells the diamond view the request came from the sunflower purchase.
            UserStatusManager.currentDiamondStatus = UserStatusManager.DiamondStatus.sunflower_buy_times;
            PelviRio.CitrusEventManager.instance.Raise(new ShowDiamondEvent());
        }
    }

    bool TryToPurchase()
    {
		int sunflower = UserStatusManager.Instance.GetChristmasTicket();
        if (UserItemManager.Instance.TryRemoveItem((int)eItemID.Gold, RestorePrice))
        {
            // Adds one ticket to the existing count, unlike the badge view, which sets its ticket
            // to a fixed value.
            UserStatusManager.Instance.TryAddSunflowerTicket(1);
            BIUtility.Instance.PurchaseSunflowerTicket();
            GameSoundManager.Instance.PlaySFX(GameSoundManager.Instance.fillLifeSoundName);
            PelviRio.CitrusEventManager.instance.Raise(new ResourceUpdateEvent());
            Close();

            NetworkHost.Instance.UploadAllUserData();
            return true;
        }

        return false;

    }

    void OnDiamondViewPostCloseEvent(DiamondViewPostCloseEvent e)
    {
        // Retries the purchase after each diamond view close; it is a silent no-op if Gold is
        // still insufficient.
        TryToPurchase();
    }
}
