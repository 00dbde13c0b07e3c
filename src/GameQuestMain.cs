/*
 * Quest board controller holding a fixed row of random quests. Submitting pays each source item,
 * grants the rewards and swaps in a new random quest at the same position; giving up also swaps,
 * but stamps the replacement with a later show time. The model list and the grid children are kept
 * in step by index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class GameQuestMain : MonoBehaviourEx
{
    private static GameQuestMain sSelf = null;
    public static GameQuestMain Instance
    {
        get
        {
            if (sSelf == null)
            {
                sSelf = FindObjectOfType<GameQuestMain>();
                // Init, which fills the six random quests, runs only from this getter when the
                // instance is first found, so Start builds its grid from whatever Quests holds at
                // that moment.
                sSelf.Init();
            }
            return sSelf;
        }
    }

    public const int MaxQuestCount = 6;
    public const int MaxSourceCount = 5;
    public const int BegineQuestLevel = 5;

    [SerializeField]
    private GridLayoutGroup QuestGrid;
    [SerializeField]
    private UIQuest QuestPrefeb;
    [SerializeField]
    private UIQuestDetail QuestDetail;

    public List<Quest> Quests = new List<Quest>();

    private void Init()
    {
        for (int i = 0; i < MaxQuestCount; ++i)
        {
            Quests.Add(Quest.CreateRand());
        }
    }

    private void Start()
    {

        foreach (var q in Quests)
        {
            var go = UnityEngine.Object.Instantiate(QuestPrefeb);
            go.transform.SetParent(QuestGrid.transform, false);
            go.SetLogicQuest(q);
        }

    }

    UIQuest GetUIQuest(int index)
    {
        // Returns null when the index is past the grid children or the child has no UIQuest.
        if (index < QuestGrid.transform.childCount)
        {
            var go = QuestGrid.transform.GetChild(index);
            var ui = go.GetComponent<UIQuest>();
            if (ui)
            {
                return ui;
            }
        }

        return null;
    }

    public void ReplaceQuest(int index, Quest q)
    {
        var ui = GetUIQuest(index);
        if (ui)
        {
            ui.SetLogicQuest(q);
        }
    }

    public void SetQuestDetail(Quest q)
    {
        QuestDetail.Set(q);
    }

    public bool CanSubmitQuest(Quest q)
    {
        // Source and SourceCount are paired by index, and a quest with no sources always passes.
        for (int i = 0; i < q.Source.Count; i++)
        {
            if (!UserItemManager.Instance.HasEnoughItem(q.Source[i], q.SourceCount[i]))
            {
                return false;
            }
        }
        return true;
    }

    public void SubmitQuest(Quest q)
    {
        if (CanSubmitQuest(q))
        {
            for (int i = 0; i < q.Source.Count; i++)
            {
                UserItemManager.Instance.TryRemoveItem(q.Source[i], q.SourceCount[i]);
            }

            // Starts null, and each reward appends one line; for example, item 7 with count 3 adds
            // "Gain item 7 3".
            string temp = null;
            // REWARD
            var rds = GameQuestManager.Instance.GetQuestRewards(q.Bonus);
            foreach (var i in rds.Keys)
            {
                UserItemManager.Instance.AddItem(i, rds[i]);
                temp += "Gain item " + i + " " + rds[i] + "\n";
            }

            UIPopupPanel.Show(temp);

            ReplaceSubmitQuest(q, false);
        }
    }

    public void GiveUpQuest(Quest q)
    {
        ReplaceSubmitQuest(q, true);
    }

    private void ReplaceSubmitQuest(Quest q, bool isGiveup)
    {
        // q must be one of Quests, since a -1 index would fail on the assignment below.
        int index = Quests.IndexOf(q);
        var nq = Quest.CreateRand();

        if (isGiveup)
        {
            int baseTime = GameValueManager.Instance.GetValue(12).Value;
            // With value 12 at 30, the replacement gets a stamp 30 minutes after now; a submitted
            // quest's replacement gets now.
            long tick = (DateTime.Now + new TimeSpan(0, baseTime, 0)).Ticks;

            nq.canShowTicks = tick;
        }
        else
        {
            nq.canShowTicks = DateTime.Now.Ticks;
        }

        Quests[index] = nq;
        ReplaceQuest(index, nq);
    }

    private void Update()
    {

    }


    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void GotoKitchen()
    {
        UILoadLevelManager.LoadKitchen(true);
	}
	
	public void GotoMainMenu()
	{
		UILoadLevelManager.LoadMainMenu(true, null);
	}
	
	public void GotoCommunity()
	{

	}

	
}
