/*
 * Badge popup that sells a chick ticket for RestorePrice Gold. A successful buy sets the ticket
 * count to 3 and resets its tick, then refreshes resources, closes and uploads user data. If Gold
 * is short, it opens the diamond view, and it retries the buy once that view closes. While
 * enabled, SetupBadge shows a countdown whenever the ticket count is zero.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

using System.Collections.Generic;

using DG.Tweening;


public class UIRestoreBadgeView : UIMoveAnimationView
{
    public List<GameObject> badges;

    public GameObject timerBG;
    public Text timerText;

    private bool bManualClose;
    /// <summary>
    /// Gold cost of one purchase; TryRemoveItem takes it only when the full amount is available.
    /// </summary>
    int RestorePrice = 100;

    // Use this for initialization
    void Start()
    {
        for (int i = 0; i < badges.Count; ++i)
        {
            badges[i].SetActive(true);
        }


    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnEnable()
    {
        // Reset on every open, so PostClose raises RestoreTicketPostCloseEvent unless ManualClose
        // ends this showing.
        bManualClose = false;

        PelviRio.CitrusEventManager.instance.AddListener<DiamondViewPostCloseEvent>(OnDiamondViewPostCloseEvent, false);

        StartCoroutine(SetupBadge());
    }

    void OnDisable()
    {
        PelviRio.CitrusEventManager.instance.RemoveListener<DiamondViewPostCloseEvent>(OnDiamondViewPostCloseEvent);
    }

    public void Setup()
    {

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
            // The status tells the diamond view why it opened; its closing event then calls
            // TryToPurchase again.
            UserStatusManager.currentDiamondStatus = UserStatusManager.DiamondStatus.chick_buy_times;
            PelviRio.CitrusEventManager.instance.Raise(new ShowDiamondEvent());
        }
    }

    bool TryToPurchase()
    {
        if (UserItemManager.Instance.TryRemoveItem((int)eItemID.Gold, RestorePrice))
        {
            // The ticket count is set to 3 rather than added to, and tick 0 clears the countdown
            // start.
            UserStatusManager.Instance.SetChickTicket(3);
            UserStatusManager.Instance.SetChickTick(0);
            BIUtility.Instance.PurchaseChickTicket();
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
        // Retried after every diamond view close while this view is enabled; if Gold is still
        // short, nothing happens.
        TryToPurchase();
    }

    IEnumerator SetupBadge()
    {

        int life = UserStatusManager.Instance.GetChickTicket();

        // With tickets left, the timer is hidden and the coroutine ends after one frame without
        // restarting.
        if (life > 0)
        {
            timerBG.SetActive(false);
            timerText.gameObject.SetActive(false);
            yield return null;
        }
        else
        {

            timerBG.SetActive(true);
            timerText.gameObject.SetActive(true);

            System.DateTime current = UnbiasedTime.Instance.Now();
            {
                long tick = UserStatusManager.Instance.GetChickTick();
                // The stored tick counts from DateTime's zero point, and the next try falls 8
                // hours later. For example, a tick of 10:00 with the time now 15:30 gives 02h30m;
                // a time already past shows 00h00m.
                System.DateTime tickTime = new System.DateTime().AddTicks(tick).AddHours(8);

                if (tickTime.CompareTo(current) >= 0)
                {
                    System.TimeSpan difference = tickTime - current;
					
					// TotalHours is cast to int so spans above 23 hours are not wrapped; only the
					// minutes part of the span is added.
					timerText.text = string.Format("<color=#E19747FF>Next try in:</color> <size=30>{0:00}h{1:00}m</size>", (int)difference.TotalHours, difference.Minutes);
                }
                else
                {
					timerText.text = string.Format("<color=#E19747FF>Next try in:</color> <size=30>{0:00}h{1:00}m</size>", 0, 0);
                }

                yield return new WaitForSeconds(1.0f);


            }
            // Each restart rereads the ticket count, so the loop ticks once a second until tickets
            // appear or the object is deactivated, which stops its coroutines.
            StartCoroutine(SetupBadge());
        }
    }
}
