/*
 * Builds the sunflower event entry window. Awake lays out one reward cell per reward level and
 * twelve hidden rank cells. Setup fills tickets, completed levels, days left and the scrolled
 * reward strip, and OnEnable starts a once-per-second countdown and redraws the leaderboard.
 * Starting a level needs a sunflower ticket; otherwise the restore-ticket view opens, and its
 * close event retries the start. The leaderboard reads the list cached on NetworkHost and fetches
 * again when it is empty or older than ten minutes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PelviRio;
using UnityEngine.UI;
using UnityEngine;

public class RefreshRankGridEvent : CitrusGameEvent
{
    /// <summary>
    /// When false, a RefreshRankGridEvent only redraws from the cached ranking without starting a
    /// new fetch.
    /// </summary>
    public bool bFetchAgain = true;
    public RefreshRankGridEvent(bool fetchAgain = true)
    {
        bFetchAgain = fetchAgain;
    }
}

public class EventWindowCloseEvent : CitrusGameEvent
{
    public EventWindowCloseEvent()
    {
    }
}

public class UISunFlowerEnterView : UIMoveAnimationView
{
    /// <summary>
    /// Number of rank cells created in Awake; RefreshRankGrid fills rows from index 0 and hides the
    /// rest up to this count.
    /// </summary>
    private const int RANK_MAX = 12;

    public List<GameObject> blocks;              // flower image blocks
    public List<GameObject> numbers;                // flower numbers

    public Button startButton;                      // start

    public GameObject cdBackground;                 // cooldown group
    public Text cdText;                             // cooldown text

    public Text ticketText;                         // ticket number

    public List<GameObject> days;                   // days left flower image
    public GameObject sLetter;                       // s letter
    public GameObject completeGroup;                // Level completed

    public Text flowerText;                         // total score
    public Transform grid;                          // rewards container

    public GameObject rewardPrefab;                 // rewards prefab

    //rank
    public GameObject fetchingCircle;
    public Transform rankGrid;
    public GameObject rankCell;

    List<GameObject> rankCells = new List<GameObject>();

    void Awake()
    {
        int rewardCount = GameEventManager.Instance.GetTotalRewardCount();
        
        RectTransform rectTransform = grid as RectTransform;
        // Widens the reward grid to fit every reward: with 10 rewards and a cell width of 100, the
        // width becomes -30 + 1000 = 970. Setup relies on this width to clamp scrolling.
        rectTransform.sizeDelta = new Vector2(-30 + rewardCount * grid.GetComponent<GridLayoutGroup>().cellSize.x, rectTransform.sizeDelta.y);

        for(int i = 0; i < GameEventManager.Instance.GetTotalRewardCount(); ++i)
        {
            GameObject item = Instantiate(rewardPrefab, grid, false);
            item.GetComponent<UIEventRewardCell>().Setup(i);
        }

        //rank
        rankCells.Clear();

        for(int i = 0; i < RANK_MAX; ++i)
        {
            GameObject rank = Instantiate(rankCell, rankGrid, false);
            rankCells.Add(rank);
            rank.SetActive(false);
        }
    }

    void OnRefreshRankGridEvent(RefreshRankGridEvent e)
    {
        RefreshRankGrid(e.bFetchAgain);
    }

    public void Setup()
    {
        // update ticket
        int nextTicket = UserStatusManager.Instance.GetSunflowerTicket();

        // update progress
        int completedLevel = UserStatusManager.Instance.GetSunflowerProgress();
        int totalFlower = UserStatusManager.Instance.GetTotalSunflower();
        int currentReward = GameEventManager.Instance.GetRewardLevel(totalFlower);

        // update reward
        RectTransform rectTransform = grid as RectTransform;

        // scroll the reward grid to the current reward, kept inside the visible area
        float currentPos = 273 - currentReward * grid.GetComponent<GridLayoutGroup>().cellSize.x;
        // Clamps the offset between -width + 748 and 0: with width 970, cell width 100 and current
        // reward 5, 273 - 500 = -227 is below -222, so the strip stops at -222.
        if(currentPos < -rectTransform.sizeDelta.x + 748)
            currentPos = -rectTransform.sizeDelta.x + 748;
        if(currentPos > 0)
            currentPos = 0;
        rectTransform.anchoredPosition = new Vector2(currentPos, rectTransform.anchoredPosition.y);

        // loop blocks
        for(int i = 0; i < blocks.Count; ++i)
        {
            // One block and one number per completed level; both lists are read with the same
            // index, so numbers needs at least as many entries as blocks.
            blocks[i].SetActive(i < completedLevel);
            numbers[i].SetActive(i < completedLevel);
        }
		int todayNum = GameUtility.GetEventLeftDays();
        for (int i = 0; i < days.Count; i++)
        {
            // Only the day image whose position plus one equals the days left is shown; sLetter
            // shows when more than one day remains.
            days[i].SetActive(i + 1 == todayNum);
        }
        sLetter.SetActive(todayNum > 1);
        // Ten completed levels finish the event: the start button and countdown then hide and
        // completeGroup shows. Below ten with no tickets, the countdown shows.
        cdBackground.SetActive(completedLevel < 10 && nextTicket <= 0);

        startButton.gameObject.SetActive(completedLevel < 10);
        ticketText.text = Mathf.Max(UserStatusManager.Instance.GetSunflowerTicket(), 0).ToString();

        cdText.gameObject.SetActive(completedLevel < 10 && nextTicket <= 0);

        completeGroup.SetActive(completedLevel >= 10);

        // update score
        flowerText.text = UserStatusManager.Instance.GetTotalSunflower().ToString();
    }

    void OnEnable()
    {
        // The countdown coroutine restarts itself every second; deactivating the GameObject stops
        // it.
        StartCoroutine(crSetup());

        CitrusEventManager.instance.AddListener<RestoreTicketPostCloseEvent>(OnRestoreTicketPostCloseEvent);
        CitrusEventManager.instance.AddListener<UpdateTicketEvent>(OnUpdateTicketEvent);
        CitrusEventManager.instance.AddListener<RefreshRankGridEvent>(OnRefreshRankGridEvent); 
        CitrusEventManager.instance.AddListener<EventWindowCloseEvent>(OnEventWindowCloseEvent);

        RefreshRankGrid(true);
    }

    void OnDisable()
    {
        CitrusEventManager.instance.RemoveListener<RestoreTicketPostCloseEvent>(OnRestoreTicketPostCloseEvent);
        CitrusEventManager.instance.RemoveListener<UpdateTicketEvent>(OnUpdateTicketEvent);
        CitrusEventManager.instance.RemoveListener<RefreshRankGridEvent>(OnRefreshRankGridEvent); 
        CitrusEventManager.instance.RemoveListener<EventWindowCloseEvent>(OnEventWindowCloseEvent);
    }

    void OnUpdateTicketEvent(UpdateTicketEvent e)
    {
        ticketText.text = Mathf.Max(UserStatusManager.Instance.GetSunflowerTicket(), 0).ToString();
    }

    /// <summary>
    /// Tries to start as soon as any restore-ticket view closes while this window is enabled; the
    /// result is not used.
    /// </summary>
    void OnRestoreTicketPostCloseEvent(RestoreTicketPostCloseEvent e)
    {
        bool started = TryStartSpecialLevel();
    }

    IEnumerator crSetup()
    {
        // form time grid
        System.DateTime currentTime = UnbiasedTime.Instance.Now();
        // Seconds until midnight by UnbiasedTime: at 22:30:15 this is 2 * 3600 - 1800 - 15 = 5385,
        // shown as 01h 29m.
        int secondsLeft = (24 - currentTime.Hour) * 3600 - currentTime.Minute * 60 - currentTime.Second;

        int hours = secondsLeft / 3600;
        int minutes = (secondsLeft % 3600) / 60;
        cdText.text = string.Format("<color=#E09647>Next try in:</color> {0:00}h {1:00}m", hours, minutes);

        yield return new WaitForSeconds(1);

        StartCoroutine(crSetup());
    }

    public void OnEnterLevel()
    {
        bool started = TryStartSpecialLevel();

        if(!started)
            GameInitLoading.Instance.ShowRestoreTicketView();
    }

    bool TryStartSpecialLevel()
    {
        // A start needs a ticket count above zero, and this window closes before the special level
        // is entered.
        bool started = UserStatusManager.Instance.GetSunflowerTicket() > 0;
        if(started)
        {
            Close();
            GameInitLoading.Instance.EnterSpecialLevel();
        }

        return started;
    }

    void OnEventWindowCloseEvent(EventWindowCloseEvent e)
    {
        Close();
    }

    void RefreshRankGrid(bool willFetch)
    {
        // no cache
        if(NetworkHost.Instance.rankUsers.Count <= 0)
        {
            fetchingCircle.gameObject.SetActive(true);

            if(willFetch)
                NetworkHost.Instance.StartCoroutine(NetworkHost.Instance.crTryToGetSunFlowerScore());
        }
        else
        {
            fetchingCircle.gameObject.SetActive(false);

            // fetch again
            System.DateTime time = NetworkHost.Instance.lastRankTimer.AddMinutes(10);
            // A cached ranking older than ten minutes triggers a background fetch, while the
            // cached rows are still drawn now.
            if(time.CompareTo(UnbiasedTime.Instance.Now()) < 0)
            {
                if(willFetch)
                    NetworkHost.Instance.StartCoroutine(NetworkHost.Instance.crTryToGetSunFlowerScore());
            }


            int index = 0;
            // player don't connect to fb
            if (!UserStatusManager.Instance.FBIdExsits())
            {
                // Without a Facebook id, every cached user is listed in order, followed by a self
                // row with rank -1 and a connect row.
                for (; index < NetworkHost.Instance.rankUsers.Count; ++index)
                {
                    RankUser user = NetworkHost.Instance.rankUsers[index];
                    UIRankCell item = rankCells[index].GetComponent<UIRankCell>();
                    item.UpdateCell(index + 1, user.facebookName, user.sunflowerScore, user.facebookIcon);
                }
                // append a self cell, which is invalid
                rankCells[index].GetComponent<UIRankCell>().UpdateSelfCell(-1);
                index++;

                // then add a connect button
                rankCells[index].GetComponent<UIRankCell>().UpdateConnectCell();
                index++;
            }
            else
            {
                string fbId = UserStatusManager.Instance.GetCurrentUserFBId();
                int score = UserStatusManager.Instance.GetTotalSunflower();

                // Removes the player's own entry from the shared cached list, so the player
                // appears only once, through the self row.
                NetworkHost.Instance.rankUsers.RemoveAll(u => u.facebookId == fbId);

                bool hasInserted = false;
                for (int i = 0; i < NetworkHost.Instance.rankUsers.Count; ++i)
                {
                    RankUser user = NetworkHost.Instance.rankUsers[i];
                    int otherScore = user.sunflowerScore;

                    // The self row goes before the first user with a strictly lower score, so ties
                    // rank below others: with scores 50, 30, 20 and an own score of 30, the player
                    // becomes rank 3 and the 20 moves to rank 4.
                    if (score > otherScore && !hasInserted)
                    {
                        hasInserted = true;

                        // insert a self cell into grid
                        rankCells[index].GetComponent<UIRankCell>().UpdateSelfCell(index + 1);
                        index++;
                    }

                    UIRankCell item = rankCells[index].GetComponent<UIRankCell>();
                    item.UpdateCell(index + 1, user.facebookName, user.sunflowerScore, user.facebookIcon);
                    index++;
                }

                // player's rank not in top 10
                if (!hasInserted)
                {
                    // If nobody scored lower, the self row is appended, numbered by its position
                    // below 10 and by NetworkHost.MyRank from position 10 on.
                    if (index < 10)
                        rankCells[index].GetComponent<UIRankCell>().UpdateSelfCell(index + 1);
                    else
                        rankCells[index].GetComponent<UIRankCell>().UpdateSelfCell(NetworkHost.Instance.MyRank);

                    index++;
                }
            }

            // hide other cells
            for (; index < RANK_MAX; ++index)
            {
                rankCells[index].SetActive(false);
            }
        }
    }
}
