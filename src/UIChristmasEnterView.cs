/*
 * Entry screen for the Christmas event, showing collected balls, a progress bar, the ticket count
 * and a countdown to the next day. Setup lays out either the in-progress view below level 10 or
 * the finished state at 10. OnEnable starts a once-per-second refresh of the ticket count and
 * countdown, and subscribes to the restore-ticket close and ad-restore events. Entering needs a
 * ticket; otherwise the restore-ticket view opens, and its close event retries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PelviRio;
using UnityEngine;
using UnityEngine.UI;

public class UIChristmasEnterView : UIMoveAnimationView
{
    public List<GameObject> balls;
    public GameObject cdGroup;
    public GameObject claimButton;
    public Image progressBG;
    public Image progressBar;
    public Text cdText;
    public Text countText;
    public GameObject normalBG;
    public GameObject smallBG;

    /// <summary>
    /// Bar fill per level, offset by -0.02 and clamped: level 5 gives 0.50, level 0 clamps to 0 and
    /// level 10 clamps to 1.
    /// </summary>
    private const float UnitLength = 0.104f;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Setup()
    {

        int ticket = UserStatusManager.Instance.GetChristmasTicket();

        int level = UserStatusManager.Instance.GetChristmasProgress();

        normalBG.SetActive(level < 10);
        smallBG.SetActive(level == 10);
        progressBar.gameObject.SetActive(level < 10);
        progressBG.gameObject.SetActive(level < 10);

        // The countdown appears only when out of tickets and the event is not finished.
        cdGroup.gameObject.SetActive(level < 10 && ticket == 0);
        claimButton.gameObject.SetActive(level < 10);

        for (int i = 0; i < balls.Count; i++)
        {
            balls[i].SetActive(i < level);
        }

        progressBar.fillAmount = Mathf.Clamp(-0.02f + level * UnitLength, 0, 1);
    }

    void OnEnable()
    {
        StartCoroutine(crSetup());
        CitrusEventManager.instance.AddListener<RestoreTicketPostCloseEvent>(OnRestoreTicketPostCloseEvent);
        CitrusEventManager.instance.AddListener<AdRestoreTicketFinishEvent>(OnAdRestoreTicketFinishEvent);
    }

    void OnDisable()
    {
        CitrusEventManager.instance.RemoveListener<RestoreTicketPostCloseEvent>(OnRestoreTicketPostCloseEvent);
        CitrusEventManager.instance.RemoveListener<AdRestoreTicketFinishEvent>(OnAdRestoreTicketFinishEvent);
    }

    void OnRestoreTicketPostCloseEvent(RestoreTicketPostCloseEvent e)
    {
        TryStartSpecialLevel();
    }

    void OnAdRestoreTicketFinishEvent(AdRestoreTicketFinishEvent e)
    {
        int ticket = UserStatusManager.Instance.GetChristmasTicket();
        countText.text = ticket.ToString();
    }

    IEnumerator crSetup()
    {

        int ticket = UserStatusManager.Instance.GetChristmasTicket();

        int level = UserStatusManager.Instance.GetChristmasProgress();

        countText.text = ticket.ToString();
        cdGroup.SetActive(ticket == 0 && level < 10);
        DateTime current = UnbiasedTime.Instance.Now();

        // Seconds until midnight on the unbiased clock: at 22:30:15 it is 7200 - 1800 - 15 = 5385,
        // shown as 1:29:45 with no zero padding.
        int secondsLeft = (24 - current.Hour) * 3600 - current.Minute * 60 - current.Second;
        cdText.text = secondsLeft / 3600 + ":" + secondsLeft % 3600 / 60 + ":" +
                      secondsLeft % 3600 % 60;

        yield return new WaitForSeconds(1);
        StartCoroutine(crSetup());
    }

    public void OnEnterLevel()
    {
        if (!TryStartSpecialLevel())
        {
            GameInitLoading.Instance.ShowRestoreTicketView();
        }
    }

    /// <summary>
    /// 尝试启动特殊关卡
    /// </summary>
    private bool TryStartSpecialLevel()
    {
        var succ = UserStatusManager.Instance.GetChristmasTicket() > 0;
        if (succ)
        {
            Close();
            GameInitLoading.Instance.EnterSpecialLevel();
        }

        return succ;
    }
}
