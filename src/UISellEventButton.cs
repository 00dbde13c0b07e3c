/*
 * Shows a countdown button for a starter-pack offer that lasts three days from the registration
 * date, and opens UISellEventView on click. The countdown coroutine reruns itself every second. It
 * hides the button once the status reads 1 or the window ends, and a PurchaseStartPackEvent hides
 * it and stores the Bought status.
 */
using UnityEngine;
using UnityEngine.UI;
using PelviRio;
using System.Collections;
using System;

public class UISellEventButton : MonoBehaviour
{
    [SerializeField]
    UISellEventView SellEventView;
    [SerializeField]
    Text CountDown;

    // Use this for initialization
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(SellEventView.Open);
        StartCoroutine(UpdateUI());
    }

    private void OnEnable()
    {
        CitrusEventManager.instance.AddListener<PurchaseStartPackEvent>(OnPurchaseStartPackEvent);
    }

    private void OnDisable()
    {
        CitrusEventManager.instance.RemoveListener<PurchaseStartPackEvent>(OnPurchaseStartPackEvent);
    }

    private void OnPurchaseStartPackEvent(PurchaseStartPackEvent e)
    {
        gameObject.SetActive(false);

        UserStatusManager.Instance.SetStarterPackStatus((long)StarterPackState.Bought);
    }

    IEnumerator UpdateUI()
    {
        if(UserStatusManager.Instance.GetStarterPackStatus() == 1)
        {
            gameObject.SetActive(false);
            yield break;
        }

        // The registration date is read as ticks; e.g. 29 hours after registering, 43 hours remain
        // and the text reads "1D 19H" above "Remaining".
        DateTime begin = new DateTime(UserStatusManager.Instance.GetRegisterDate());
        DateTime timeOut = begin.AddDays(3);
        long delta = timeOut.Ticks - DateTime.Now.Ticks;

        if (delta < 0)
        {
            //time out
            gameObject.SetActive(false);
        }
        else
        {
            TimeSpan span = new TimeSpan(delta);

            CountDown.text = span.Days + "D " + span.Hours + "H\nRemaining";

            yield return new WaitForSeconds(1);
            StartCoroutine(UpdateUI());
        }
    }
}

public class PurchaseStartPackEvent : CitrusGameEvent
{
}
