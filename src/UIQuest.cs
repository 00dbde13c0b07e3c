/*
 * Quest slot that stays hidden behind a countdown until the quest's canShowTicks time. It then
 * reveals its bonus, becomes clickable and opens the quest detail.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using PelviRio;

public class UIQuest : MonoBehaviour
{
    public GameObject hiddenPic;

    private Quest LogicQuest;

    private bool isHiddenQuest = true;

    public void SetLogicQuest(Quest q)
    {
        LogicQuest = q;
        isHiddenQuest = true;
        hiddenPic.SetActive(true);
        // Clearing listeners means a reused slot stays unclickable until the reveal adds the
        // detail handler.
        GetComponent<Button>().onClick.RemoveAllListeners();
    }

    private void Start()
    {
        UIUtility.SetText(transform, LogicQuest.Bonus.ToString());
    }

    private void Update()
    {
        if (isHiddenQuest)
        {
            CheckHiddenQuest();
        }
    }

    private void CheckHiddenQuest()
    {
        DateTime Now = DateTime.Now;
        if (Now.Ticks >= LogicQuest.canShowTicks)
        {
            hiddenPic.SetActive(false);
            isHiddenQuest = false;

            GetComponent<Button>().onClick.AddListener(() => 
            {
                GameQuestMain.Instance.SetQuestDetail(LogicQuest);
            });
            UIUtility.SetText(transform, LogicQuest.Bonus.ToString());

            GameQuestMain.Instance.SetQuestDetail(LogicQuest);
        }
        // Countdown in whole seconds. Ticks are 100 ns, so 25,000,000 remaining ticks show 2. On
        // the reveal frame this still runs once, and after that Update stops calling it.
        TimeSpan Span = new TimeSpan(LogicQuest.canShowTicks - DateTime.Now.Ticks);
        UIUtility.SetText(hiddenPic.transform, ((int)Span.TotalSeconds).ToString());
    }
}
