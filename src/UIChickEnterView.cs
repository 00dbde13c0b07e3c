/*
 * Entry screen for the chick event, showing days left, per-stage reward panels, progress, medal
 * badges and a countdown. Awake builds each stage's reward panel once from GameArrayManager data.
 * Setup refreshes days, progress and chick sprites from UserStatusManager. OnEnable starts the
 * badge and countdown coroutine and listens for the restore-ticket view closing. Entering the
 * level needs at least one chick ticket; without one the restore-ticket view opens, and its close
 * event retries the start while this view is enabled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PelviRio;
using UnityEngine;
using UnityEngine.UI;

public class UIChickEnterView : UIMoveAnimationView
{
    public List<GameObject> days;
    public GameObject sLetter;
    public List<GameObject> rewardPanels;
    public GameObject chickReward;
    public Image progressBar;
    public List<GameObject> badges;
    public List<GameObject> effects;
    public GameObject timerBG;
    public Text timerText;

    public Sprite closeChick;
    public Sprite openChick;
    public List<Image> chicken;

    // Use this for initialization
    void Awake()
    {
        for (int i=0;i<rewardPanels.Count;i++)
        {
            var rewards = GameArrayManager.Instance.GetChickReward(i);

            int showEntries = rewards.FindAll(r=>r!=0).Count;

            // Children 1 to 3 of each panel are laid out for that many reward entries; only the
            // child whose index equals the count of non-zero rewards is shown, and reward items
            // are created under its GridLayoutGroup.
            for (int j=1;j<=3;j++)
            {
                rewardPanels[i].transform.GetChild(j).gameObject.SetActive(j==showEntries);
            }

            for (int j=0; j<rewards.Count;j++)
            {
                if (rewards[j] == 0) continue;
                GameObject reward = Instantiate(chickReward, rewardPanels[i].transform.GetChild(showEntries).GetComponentInChildren<GridLayoutGroup>().transform, false);
                // Reward position j is passed on as the reward kind, so zero entries are skipped
                // but still keep the position-to-kind mapping.
                reward.GetComponent <UIChickReward> ().Setup(j, rewards[j]);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnEnable()
    {
        StartCoroutine(SetupBadge());
        CitrusEventManager.instance.AddListener<RestoreTicketPostCloseEvent>(OnRestoreTicketPostCloseEvent);
    }

    void OnDisable()
    {
        CitrusEventManager.instance.RemoveListener<RestoreTicketPostCloseEvent>(OnRestoreTicketPostCloseEvent);
    }

    void OnRestoreTicketPostCloseEvent(RestoreTicketPostCloseEvent e)
    {
        TryStartSpecialLevel();
    }

    public void Setup()
    {
        int leftDay = GameUtility.GetEventLeftDays();
        for (int i=0;i<days.Count;i++)
        {
            // Only the day marker matching the days left is shown, e.g. 2 days left activates
            // days[1]; sLetter is shown for more than one day.
            days[i].SetActive(i+1 == leftDay);
        }
        sLetter.SetActive(leftDay>1);

        int status = UserStatusManager.Instance.GetChickStatus();
        // Capped at 2 because the reward panels are indexed by stage 0 to 2.
        status = Mathf.Min(status, 2);
        ChangeReward(status);

        // Piecewise-linear fill matching UIChickWinView.GetFillAmount: 0.21 per step up to 2, then
        // 0.15 per step to 4, then 0.14, so 3 gives 0.57 and 6 gives 1.0.
        int progressStatus = UserStatusManager.Instance.GetChickProgress();
        if (progressStatus <= 2)
        {
            progressBar.fillAmount = 0.21f * progressStatus;
        }
        else if (progressStatus <= 4)
        {
            progressBar.fillAmount = 0.42f + (progressStatus - 2) * 0.15f;
        }
        else
        {
            progressBar.fillAmount = 0.72f + (progressStatus - 4) * 0.14f;
        }

        for (int i=0; i<chicken.Count; i++)
        {
            // Chicks below the status index get the open sprite and the rest the closed one:
            // status 2 opens chicken[0] and chicken[1].
            chicken[i].sprite = status <= i ? closeChick : openChick;
        }
    }

    public override void PostShow()
    {
        base.PostShow();
        int life = UserStatusManager.Instance.GetChickTicket();
        // With no tickets, the restore view opens right after the show animation.
        if (life <= 0)
        {
            GameInitLoading.Instance.ShowRestoreTicketView();
        }
    }

    public void ShowTips()
    {
        CitrusEventManager.instance.Raise(new ShowMessageEvent("Every time you lose, you\nwill lose a medal.\n\rIf you don't have any medals,\nyou will start from the first \n\rlevel after 8 hours"));
    }

    public void ChangeReward(int index)
    {
        int status = UserStatusManager.Instance.GetChickStatus();
        // Requests for a stage index below the stored status are ignored, so the panel shown is
        // the current stage or a later one.
        if (status > index)
        {
            return;
        }
        for (int i=0; i<rewardPanels.Count;i++)
        {
            rewardPanels[i].SetActive(index == i);
        }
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
        var succ = UserStatusManager.Instance.GetChickTicket() > 0;
        if (succ)
        {
            Close();
            GameInitLoading.Instance.EnterSpecialLevel();
        }

        return succ;
    }

    /// <summary>
    /// Badge i is lit while the ticket count exceeds i. With no tickets, the countdown shows hours
    /// and minutes until 8 hours after the stored tick time and reruns every second in a new
    /// coroutine; a deadline already passed shows 00h00m.
    /// </summary>
    IEnumerator SetupBadge()
    {
        int life = UserStatusManager.Instance.GetChickTicket();
        for (int i=0;i<badges.Count;i++)
        {
            badges[i].SetActive(life>i);
        }

        if (life>0)
        {
            timerBG.SetActive(false);
            timerText.gameObject.SetActive(false);
            yield return null;
        }
        else
        {
            timerBG.SetActive(true);
            timerText.gameObject.SetActive(true);
            DateTime current = UnbiasedTime.Instance.Now();
            long tick = UserStatusManager.Instance.GetChickTick();
            DateTime dt = DateTime.MinValue;
            // The stored value is a tick count from DateTime.MinValue, that is, a DateTime.Ticks
            // value.
            DateTime start = dt.AddTicks(tick);
            DateTime tickTime = start.AddHours(8);
            if (tickTime.CompareTo(current) >= 0)
            {
                var span = tickTime - current;
                timerText.text = string.Format("<color=#E19747FF>Next try in:</color> <size=30>{0:00}h{1:00}m</size>", (int)span.TotalHours,
                    span.Minutes);
            }
            else
            {
                timerText.text = string.Format("<color=#E19747FF>Next try in:</color> <size=30>{0:00}h{1:00}m</size>", 0,
                    0);
            }
            yield return new WaitForSeconds(1f);
            StartCoroutine(SetupBadge());
        }
    }
}
