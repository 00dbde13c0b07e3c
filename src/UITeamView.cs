/*
 * Runs the team screen, which has three panels: team rewards, team chat and the member list. It
 * fills them from the shared social save and user status singletons and keeps them in step with
 * the team server. Show clears the cached lives, members and chats and redraws every panel from
 * what remains. PostShow then starts a full fetch, and each server reply rewrites those shared
 * lists before calling the same three redraw methods again. Buttons and input dialogs start
 * coroutines that post JSON, block user input for up to about five seconds, and change local state
 * only for the reply error codes they handle.
 */
using PelviRio;
using DG.Tweening;
using Facebook.Unity;
using MiniJSON;
using Stores;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using UnityEngine.UI;

/// <summary>
/// One team member as read from the server's teamMembers list. For the current user, star is
/// overwritten locally before sorting, and bLeader is true only when the server's IsLeader field is
/// 1.
/// </summary>
public class TeamMember
{
    public string playerId;
    public string playerName;
    public int star;
    public int life;
    public bool bLeader;

    public TeamMember(string playerId, string playerName, int star, int life, bool bLeader)
    {
        this.playerId = playerId;
        this.playerName = playerName;
        this.star = star;
        this.life = life;
        this.bLeader = bLeader;
    }
}

/// <summary>
/// Also handles pointer clicks on its own area through IPointerClickHandler, so a click anywhere on
/// the screen clears open kick buttons.
/// </summary>
public class UITeamView : UIMoveAnimationView, IPointerClickHandler
{
    /// <summary>
    /// Indexes into panels. UpdatePanel activates only the entry at this index, so the panels list
    /// must be ordered Rewards, Chat, Team.
    /// </summary>
    public enum ViewPanel
    {
        Rewards = 0,
        Chat,
        Team
    }

    /// <summary>
    /// The pending request now on screen, which UpdateTeamWindows always sets to RequestsList[0].
    /// AcceptRequest and RefuseRequest read its id, from and data keys, so they depend on it having
    /// been set by a redraw while a request existed.
    /// </summary>
    private object currentRequest;
    public GameObject rewardCell;
    public Transform rewardGrid;
    public GameObject rewardConnect;
    public GameObject rewardInvite;
    public GameObject teamConnectPanel;
    public GameObject teamInvitePanel;
    public GameObject teamRequestPanel;
    public GameObject teamMemberPanel;
    public GameObject teamConnectButton;
    public GameObject teamInviteButton;
    public Text requestName;
    public GameObject teamCell;
    public Transform teamGrid;
    public GameObject teamEditButton;
    public Text teamNameText;
    public Text teamMemberCount;
    public Text chatTeamName;
    public Transform chatGrid;
    public GameObject chatCell;
    public GameObject chatAskLife;
    public GameObject chatAskLifeGrey;
    public Text chatNextTime;
    public GameObject chatContent;
    public GameObject chatWarning;
    public List<GameObject> panels;
    /// <summary>
    /// Notification dots. rewardDots show while a reward or received life can be claimed, and
    /// teamDots show while a join request is waiting.
    /// </summary>
    public List<GameObject> rewardDots;
    public List<GameObject> teamDots;

    /// <summary>
    /// Handle of the running ask-life countdown. UpdateChatPanel stops it before starting a new
    /// one, so only one loop updates the button.
    /// </summary>
    Coroutine updateLifeCoroutine;
    /// <summary>
    /// Cell that shows the current user, found during UpdateTeamPanels. It is reset on every
    /// redraw, so UpdateSelfCellEvent refreshes only a cell from the latest member list.
    /// </summary>
    UITeamCell selfCell = null;

    private void Start()
    {
    }

    private void Update()
    {
    }

    public void ConnectFacebook()
    {
        // Clears any open kick button first, as most actions on this screen do, then hands off to
        // the Facebook login flow.
        CitrusEventManager.instance.Raise(new ClearKickButtonEvent(-1)); 
        Singleton<NetworkHost>.Instance.LoginWithFB(FacebookLogInPlace.TeamConnect);
    }

    public void InviteFacebookFriends()
    {
        CitrusEventManager.instance.Raise(new ClearKickButtonEvent(-1));
        // 30 is the team size cap that also appears in the member count label. At or above it, no
        // invite dialog opens.
        if (UserSocialManager.Instance.SocialSave.TeamMembers.Count >= 30)
        {
            CitrusEventManager.instance.Raise(new ShowMessageEvent("Your team is full now!"));
        }
        else
        {
            // Counts one opening of the invite dialog under team_new_num1. The callback below
            // counts the requests actually sent under team_new_num2.
            Singleton<BIUtility>.Instance.TeamNew("team_new_num1", 1);

            // Used when the user has no team yet, so the invite data still carries a team field
            // that can be parsed.
            string teamId = "0"; //default team id
            if (UserStatusManager.Instance.HaveTeamId())
            {
                teamId = UserStatusManager.Instance.GetTeamId();
            }
            // The request data has the form data_<teamId>_<stars>, for example data_0_130. When
            // the receiver accepts, crTryToJoinTheTeam splits it on '_' and reads fields[1] and
            // fields[2].
            string message = "data_" + teamId + "_" + UserDataManager.Instance.LevelDataSave.GetLevelStarTotal().ToString();
            FB.AppRequest("Please join my team!", null, null, null, null, message, "Candy Cube Blast", delegate (IAppRequestResult result)
            {
                GameDebug.Log(result.RawResult);
                if (FacebookUtility.ResultValid(result))
                {
                    // The 'to' field holds comma-separated recipient ids, so the count is the
                    // number of pieces. For example, 'a,b,c' gives 3.
                    int number = (result.ResultDictionary["to"] as string).Split(new char[] { ',' }).Length;
                    GameDebug.Log("You are sending " + number + " requests");

                    Singleton<BIUtility>.Instance.TeamNew("team_new_num2", number);
                }
            });
        }
    }

    public void AcceptRequest()
    {
        StartCoroutine(crTryToJoinTheTeam());
    }

    public void RefuseRequest()
    {
        // Takes the id of the request shown by UpdateTeamWindows, deletes it on the server through
        // the network host and drops it from the local list. UpdateRequestEvent then redraws the
        // team windows with the next request, or with the invite window if none is left.
        string requestId = (currentRequest as Dictionary<string, object>)["id"] as string;
        Singleton<NetworkHost>.Instance.DeleteMessage(requestId, false);
        UserSocialManager.Instance.SocialSave.RequestsList.Remove(currentRequest);
        currentRequest = null;
        CitrusEventManager.instance.Raise(new UpdateRequestEvent());
    }

    public void EditTeamName()
    {
        CitrusEventManager.instance.Raise(new ClearKickButtonEvent(-1));
        // The input view calls back with the entered text, and crEdit sends it to the server as
        // the new team name.
        CitrusEventManager.instance.Raise(new ShowInputViewEvent(delegate (string t)
        {
            StartCoroutine(crEdit(t));
        }, "Enter your team name here ...", 15));
    }

    public void AskLife()
    {
        // Five unclaimed lives count as a full inbox. Instead of asking, the player is offered a
        // jump to the Rewards panel, where those lives are listed.
        if (UserSocialManager.Instance.SocialSave.ExtraLives.Count >= 5)
        {
            CitrusEventManager.instance.Raise(new ShowTipsViewEvent(delegate ()
            {
                UpdatePanel((int)ViewPanel.Rewards);
            }, "Your inbox is full!\nDo you want to check it now?"));
            return;
        }
        // The one-day limit between asks is enforced only by the button state from
        // crUpdateAskLifeButton, not here.
        StartCoroutine(crAskLife());
    }

    public void Chat()
    {
        CitrusEventManager.instance.Raise(new ShowInputViewEvent(delegate (string t)
        {
            StartCoroutine(crChat(t));
        }, "Enter your message here ...", 40));
    }

    void OnEnable()
    {
        // Every listener added here is removed in OnDisable. The two lists must stay matched, or a
        // disabled view keeps receiving events.
        CitrusEventManager.instance.AddListener<FacebookLogInEvent>(OnFacebookLogInEvent);
        CitrusEventManager.instance.AddListener<FacebookLogOutEvent>(OnFacebookLogOutEvent);
        CitrusEventManager.instance.AddListener<UpdateRewardsPanelEvent>(OnUpdateRewardsPanelEvent);
        CitrusEventManager.instance.AddListener<UpdateRequestEvent>(OnUpdateRequestEvent);
        CitrusEventManager.instance.AddListener<UpdateChatPanelEvent>(OnUpdateChatPanelEvent);
        CitrusEventManager.instance.AddListener<UpdateTeamPanelEvent>(OnUpdateTeamPanelEvent);
        CitrusEventManager.instance.AddListener<UpdateSelfCellEvent>(OnUpdateSelfCellEvent);
        CitrusEventManager.instance.AddListener<TeamConnectEvent>(OnTeamConnectEvent);
    }

    void OnDisable()
    {
        CitrusEventManager.instance.RemoveListener<FacebookLogInEvent>(OnFacebookLogInEvent);
        CitrusEventManager.instance.RemoveListener<FacebookLogOutEvent>(OnFacebookLogOutEvent);
        CitrusEventManager.instance.RemoveListener<UpdateRewardsPanelEvent>(OnUpdateRewardsPanelEvent);
        CitrusEventManager.instance.RemoveListener<UpdateRequestEvent>(OnUpdateRequestEvent);
        CitrusEventManager.instance.RemoveListener<UpdateChatPanelEvent>(OnUpdateChatPanelEvent);
        CitrusEventManager.instance.RemoveListener<UpdateTeamPanelEvent>(OnUpdateTeamPanelEvent);
        CitrusEventManager.instance.RemoveListener<UpdateSelfCellEvent>(OnUpdateSelfCellEvent);
        CitrusEventManager.instance.RemoveListener<TeamConnectEvent>(OnTeamConnectEvent);
    }

    void OnFacebookLogInEvent(FacebookLogInEvent e)
    {
        // Login state changes only which buttons and windows are visible. Nothing is fetched here.
        UpdateRewardsButtons(true);
        UpdateTeamWindows(true);
    }

    void OnFacebookLogOutEvent(FacebookLogOutEvent e)
    {
        UpdateRewardsButtons(false);
        UpdateTeamWindows(false);
    }

    void OnUpdateRewardsPanelEvent(UpdateRewardsPanelEvent e)
    {
        UpdateRewardsPanel();
    }

    void OnUpdateChatPanelEvent(UpdateChatPanelEvent e)
    {
        UpdateChatPanel();
    }

    void OnUpdateTeamPanelEvent(UpdateTeamPanelEvent e)
    {
        UpdateTeamPanels();
    }

    void OnUpdateRequestEvent(UpdateRequestEvent e)
    {
        // Re-evaluates the windows with the live login state after a request is added or removed.
        UpdateTeamWindows(FacebookUtility.IsLoggedIn());
    }

    void OnTeamConnectEvent(TeamConnectEvent e)
    {
        // Joining a team makes the cached lives, members and chats stale. They are cleared and the
        // panels redrawn empty before crFetchAll refills them.
        UserSocialManager.Instance.SocialSave.ExtraLives.Clear();
        UserSocialManager.Instance.SocialSave.TeamMembers.Clear();
        UserSocialManager.Instance.SocialSave.ChatInfos.Clear();
        UpdateRewardsPanel();
        // UpdateTeamPanels returns true only when the user is logged in, has no team and has a
        // pending request, so the Team panel is brought forward to show that request.
        if (UpdateTeamPanels())
        {
            UpdatePanel((int)ViewPanel.Team);
        }
        UpdateChatPanel();
        StartCoroutine(crFetchAll());
    }

    void OnUpdateSelfCellEvent(UpdateSelfCellEvent e)
    {
        // Null when no member entry matched the current user on the last redraw.
        if (selfCell != null)
        {
            selfCell.Refresh();
        }
    }

    public void UpdatePanel(int index)
    {
        CitrusEventManager.instance.Raise(new ClearKickButtonEvent(-1));
        // Every other panel is deactivated, so at most one is visible. An index outside the list
        // hides them all.
        for (int i = 0; i < panels.Count; i++)
        {
            panels[i].SetActive(i == index);
        }
    }

    public override void Show()
    {
        base.Show();
        // Because of this clearing, the first redraw shows only locally known rewards and an empty
        // member list and chat until PostShow's fetch returns.
        UserSocialManager.Instance.SocialSave.ExtraLives.Clear();
        UserSocialManager.Instance.SocialSave.TeamMembers.Clear();
        UserSocialManager.Instance.SocialSave.ChatInfos.Clear();
        UpdateRewardsPanel();
        if (UpdateTeamPanels())
        {
            UpdatePanel((int)ViewPanel.Team);
        }
        else
        {
            // With no request to show, the screen opens on Rewards.
            UpdatePanel((int)ViewPanel.Rewards);
        }
        UpdateChatPanel();
    }

    public override void PostShow()
    {
        base.PostShow();
        // The fetch starts only after the show has finished, and it reloads everything Show
        // cleared.
        StartCoroutine(crFetchAll());
    }

    public override void Close()
    {
        CitrusEventManager.instance.Raise(new ClearKickButtonEvent(-1));
        base.Close();
    }

    //rewards
    void UpdateRewardsPanel()
    {
        // Scrolls the reward list back to the top on every rebuild.
        rewardGrid.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        UpdateRewardsButtons(FacebookUtility.IsLoggedIn());

        // Rewards unlock by the highest member count the team has ever reached, not by the current
        // count. UpdateAllTeamInformation only ever raises this value.
        int currentTeamMember = UserStatusManager.Instance.GetMaxTeamMember();
        int lifeCount = UserSocialManager.Instance.SocialSave.ExtraLives.Count;
        int count = GameTeamManager.Instance.GetTotalRewardCount();

        List<GameDataTeam> ready = new List<GameDataTeam>();
        List<GameDataTeam> wait = new List<GameDataTeam>();
        List<GameDataTeam> complete = new List<GameDataTeam>();

        // Sorts each reward index into claimed (complete), claimable (ready, its Member
        // requirement met) or not yet reachable (wait). For example, with a maximum of 4 members,
        // an unclaimed reward needing 3 is ready and one needing 5 waits.
        for (int i = 0; i < count; i++)
        {
            GameDataTeam data = GameTeamManager.Instance.RewardDic[i] as GameDataTeam;
            bool complet = UserStatusManager.Instance.GetTeamRewards(i);
            if (complet)
            {
                complete.Add(data);
            }
            else
            {
                if (data.Member <= currentTeamMember)
                {
                    ready.Add(data);
                }
                else
                {
                    wait.Add(data);
                }
            }
        }

        // Captured once before any cells are added, so GetRewardCellAtIndex compares each index
        // with the original child count and reuses only cells that existed before this rebuild.
        int exist = rewardGrid.childCount;

        // s is the running cell index across all four groups, and orgS is the index where the
        // current group starts, so s - orgS indexes into that group. With 2 ready, 1 life, 3 wait
        // and 1 complete, cells 0-1 are ready, 2 is the life, 3-5 wait and 6 is complete.
        int s = 0;
        int orgS = 0;
        for (; s < ready.Count + orgS; s++)
        {
            UITeamRewardCell rCell = GetRewardCellAtIndex(s, exist);
            rCell.UpdateCell(UITeamRewardCell.Type.Ready, ready[s - orgS], currentTeamMember);
        }
        orgS += ready.Count;

        for (; s < orgS + lifeCount; s++)
        {
            UITeamRewardCell lCell = GetRewardCellAtIndex(s, exist);
            JSONObject reward = UserSocialManager.Instance.SocialSave.ExtraLives[s - orgS];
            // Life cells pass the raw received-life JSON in place of reward data and member count.
            lCell.UpdateCell(UITeamRewardCell.Type.Life, null, -1, reward);
        }
        orgS += lifeCount;

        for (; s < wait.Count + orgS; s++)
        {
            UITeamRewardCell wCell = GetRewardCellAtIndex(s, exist);
            wCell.UpdateCell(UITeamRewardCell.Type.Wait, wait[s - orgS], currentTeamMember);
        }
        orgS += wait.Count;

        for (; s < complete.Count + orgS; s++)
        {
            UITeamRewardCell fCell = GetRewardCellAtIndex(s, exist);
            fCell.UpdateCell(UITeamRewardCell.Type.Complete, complete[s - orgS], currentTeamMember);
        }
        orgS += complete.Count;

        // Leftover cells from a longer earlier list are hidden, not destroyed, so they can be
        // reused on the next rebuild.
        for (int i = s; i < exist; i++)
        {
            rewardGrid.GetChild(i).gameObject.SetActive(false);
        }

        for (int i = 0; i < rewardDots.Count; i++)
        {
            // All dots share one state: on when anything is ready or a life is waiting.
            rewardDots[i].SetActive(ready.Count > 0 || lifeCount > 0);
        }
    }

    /// <summary>
    /// Returns the i-th child, reactivated, when it already exists, or else a new instance appended
    /// to the grid. Callers ask for indexes in increasing order, so a new instance always lands at
    /// index i.
    /// </summary>
    UITeamRewardCell GetRewardCellAtIndex(int i, int exist)
    {
        UITeamRewardCell cell = null;
        if (i < exist)
        {
            cell = rewardGrid.GetChild(i).GetComponent<UITeamRewardCell>();
            cell.gameObject.SetActive(true);
        }
        else
        {
            GameObject go = Instantiate(rewardCell, rewardGrid, false);
            cell = go.GetComponent<UITeamRewardCell>();
        }
        return cell;
    }

    void UpdateRewardsButtons(bool bConnected)
    {
        // The connect and invite buttons are mutually exclusive on login state.
        rewardConnect.SetActive(!bConnected);
        rewardInvite.SetActive(bConnected);
    }

    //team
    bool UpdateTeamWindows(bool bConnected)
    {
        // Exactly one of the four windows is active. With a team id, the member list shows.
        // Without one, the connect window shows when logged out, the request window when logged in
        // with a pending request, and the invite window when logged in without one.
        bool bIdExist = UserStatusManager.Instance.HaveTeamId();
        bool bRequestExist = UserSocialManager.Instance.SocialSave.RequestsList.Count > 0;

        teamMemberPanel.SetActive(bIdExist);
        teamConnectPanel.SetActive(!bIdExist && !bConnected);
        teamInvitePanel.SetActive(!bIdExist && bConnected && !bRequestExist);
        teamRequestPanel.SetActive(!bIdExist && bConnected && bRequestExist);

        // With a team, the header shows the connect button while logged out and the invite button
        // while logged in.
        teamConnectButton.SetActive(bIdExist && !bConnected);
        teamInviteButton.SetActive(bIdExist && bConnected);

        if (bRequestExist)
        {
            // Only the oldest request is shown. The sender's name comes from the request's nested
            // 'from' dictionary.
            currentRequest = UserSocialManager.Instance.SocialSave.RequestsList[0];
            Dictionary<string, object> from = (currentRequest as Dictionary<string, object>)["from"] as Dictionary<string, object>;
            string name = from["name"] as string;
            requestName.text = name;
        }

        for (int i = 0; i < teamDots.Count; i++)
        {
            teamDots[i].SetActive(bRequestExist);
        }

        // True exactly when the request window is active: no team, logged in and a request
        // waiting.
        return (bIdExist || !bConnected) ? false : bRequestExist;
    }

    bool UpdateTeamPanels()
    {
        selfCell = null;

        // The window result is returned unchanged, so Show and OnTeamConnectEvent can choose the
        // opening panel.
        bool bFull = UpdateTeamWindows(FacebookUtility.IsLoggedIn());
        bool bIdExist = UserStatusManager.Instance.HaveTeamId();
        int exist = teamGrid.childCount;

        int count = UserSocialManager.Instance.SocialSave.TeamMembers.Count;

        bool self = false;

        // Finds the current user by Facebook id. If that entry is the leader, every cell gets
        // leader controls and the rename button appears.
        TeamMember tempMember = UserSocialManager.Instance.SocialSave.TeamMembers.Find(tm =>
        {
            return tm.playerId == UserStatusManager.Instance.GetCurrentUserFBId();
        });

        if (tempMember != null)
        {
            if (tempMember.bLeader)
            {
                self = true;
            }
            // Uses the local star total for the current user instead of the server copy, so the
            // user's own rank reflects progress the server may not have yet.
            tempMember.star = UserDataManager.Instance.LevelDataSave.GetLevelStarTotal();
        }

        // Sorts by stars, highest first (y - x). The rank shown is position + 1, so stars 120, 90,
        // 90 give ranks 1, 2, 3. List.Sort is not stable, so tied members may swap places between
        // redraws.
        UserSocialManager.Instance.SocialSave.TeamMembers.Sort(delegate (TeamMember x, TeamMember y)
        {
            return y.star - x.star;
        });
        for (int i = 0; i < count; i++)
        {
            UITeamCell cell = GetTeamCellAtIndex(i, exist);
            // A reference comparison with the entry found above, so selfCell is the cell built for
            // that exact object after sorting.
            if (UserSocialManager.Instance.SocialSave.TeamMembers[i] == tempMember)
            {
                selfCell = cell;
            }
            cell.UpdateCell(i + 1, self, UserSocialManager.Instance.SocialSave.TeamMembers[i]);
        }
        for (int i = count; i < exist; i++)
        {
            teamGrid.GetChild(i).gameObject.SetActive(false);
        }

        teamNameText.text = UserStatusManager.Instance.GetTeamName();
        // Shows the current list size against the 30 cap used by InviteFacebookFriends.
        teamMemberCount.text = "Members: <color=#FE69D6FF>" + count + "</color>/30";

        teamEditButton.SetActive(self);

        return bFull;
    }

    UITeamCell GetTeamCellAtIndex(int i, int exist)
    {
        UITeamCell cell = null;
        if (i < exist)
        {
            cell = teamGrid.GetChild(i).GetComponent<UITeamCell>();
            cell.gameObject.SetActive(true);
        }
        else
        {
            GameObject go = Instantiate(teamCell, teamGrid, false);
            cell = go.GetComponent<UITeamCell>();
        }
        return cell;
    }

    //chat
    void UpdateChatPanel()
    {
        // Chat needs a team. Without a team id, only the warning shows and the ask-life countdown
        // is not started.
        if (!UserStatusManager.Instance.HaveTeamId())
        {
            chatContent.SetActive(false);
            chatWarning.SetActive(true);
            return;
        }
        chatContent.SetActive(true);
        chatWarning.SetActive(false);

        int exist = chatGrid.childCount;
        chatTeamName.text = UserStatusManager.Instance.GetTeamName();

        int count = UserSocialManager.Instance.SocialSave.ChatInfos.Count;
        // Sorted oldest first, so the newest message ends up at the bottom of the grid.
        UserSocialManager.Instance.SocialSave.ChatInfos.Sort(delegate (ChatInfo x, ChatInfo y)
        {
            return x.SendTime.CompareTo(y.SendTime);
        });
        for (int i = 0; i < count; i++)
        {
            UIChatCell cell = GetChatCellAtIndex(i, exist);
            cell.UpdateCell(UserSocialManager.Instance.SocialSave.ChatInfos[i]);
        }
        for (int i = count; i < exist; i++)
        {
            chatGrid.GetChild(i).gameObject.SetActive(false);
        }

        RectTransform rect = chatGrid as RectTransform;
        // Height grows by 270 per message plus 55. With 4 messages it is 1135, and the position
        // set below is max(0, 1135 - 855.2) = 279.8. With 2 or fewer messages the position is 0.
        float height = 270 * count + 55;
        rect.sizeDelta = new Vector2(rect.sizeDelta.x, height);
        // The position is applied after a 0.2 second timer. The closure keeps rect and height from
        // this call.
        Singleton<UnityTimer>.Instance.StartTimer(0.2f, delegate ()
        {
            rect.anchoredPosition = new Vector2(0, Mathf.Max(0, height - 855.2f));
        });

        // Stops the earlier countdown so each redraw leaves only one loop updating the ask button.
        if (updateLifeCoroutine != null)
        {
            StopCoroutine(updateLifeCoroutine);
        }
        updateLifeCoroutine = StartCoroutine(crUpdateAskLifeButton());
    }

    IEnumerator crUpdateAskLifeButton()
    {
        // Compares against unbiased time, not the raw device clock. Asking is allowed again once a
        // full day has passed since the stored tick.
        DateTime now = UnbiasedTime.Instance.Now();
        // When the stored tick is 0, last is MinValue plus one day, which is always in the past,
        // so the active button shows.
        DateTime last = DateTime.MinValue.AddTicks(UserStatusManager.Instance.GetAskLifeTick()).AddDays(1);
        if (last.CompareTo(now) < 0)
        {
            chatAskLife.SetActive(true);
            chatAskLifeGrey.SetActive(false);
            // After one frame the handle is cleared, because no further re-check is needed.
            yield return null;
            updateLifeCoroutine = null;
        }
        else
        {
            TimeSpan gap = last - now;
            chatAskLife.SetActive(false);
            chatAskLifeGrey.SetActive(true);
            // Shows whole hours from TotalHours plus the minutes part, so a gap of 23 hours 5
            // minutes reads 23h 5min.
            chatNextTime.text = "<color=#D37A2BFF>" + (int)gap.TotalHours + "</color>h  <color=#D37A2BFF>" + gap.Minutes + "</color>min";
            // Re-checks every minute by starting a fresh copy of itself and storing the new
            // handle, so UpdateChatPanel can still stop whichever copy is current.
            yield return new WaitForSeconds(60);
            updateLifeCoroutine = StartCoroutine(crUpdateAskLifeButton());
        }
    }

    UIChatCell GetChatCellAtIndex(int i, int exist)
    {
        UIChatCell cell = null;
        if (i < exist)
        {
            cell = chatGrid.GetChild(i).GetComponent<UIChatCell>();
            cell.gameObject.SetActive(true);
        }
        else
        {
            GameObject go = Instantiate(chatCell, chatGrid, false);
            cell = go.GetComponent<UIChatCell>();
        }
        return cell;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        CitrusEventManager.instance.Raise(new ClearKickButtonEvent(-1));
    }

    IEnumerator crTryToJoinTheTeam()
    {
        // Input stays blocked while the request runs. Every exit path below raises the matching
        // unblock event, including the early one and the timeout.
        CitrusEventManager.instance.Raise(new BlockUserInput(true));

        // Without a Facebook id the server cannot identify the user, so the join is skipped.
        if (!UserStatusManager.Instance.FBIdExsits())
        {
            CitrusEventManager.instance.Raise(new BlockUserInput(false));
            yield break;
        }

        string Url = "https://team-server.example:8443/liteapi/team_accept";

        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict.Add("ProjectName", "FenberioLite");

        List<object> playerList = new List<object>();
        Dictionary<string, object> dicA = new Dictionary<string, object>();
        // add other player info
        Dictionary<string, object> from = (currentRequest as Dictionary<string, object>)["from"] as Dictionary<string, object>;
        // The data string built in InviteFacebookFriends. fields[1] is the inviter's team id and
        // fields[2] their star total, so data_0_130 gives TeamID 0 and Star 130.
        string data = (currentRequest as Dictionary<string, object>)["data"] as string;
        string[] fields = data.Split(new char[] { '_' });
        dicA["UDID"] = from["id"] as string;
        dicA["Name"] = from["name"] as string;
        dicA["TeamID"] = int.Parse(fields[1]);
        dicA["Star"] = int.Parse(fields[2]);
        dicA["Heart"] = 0;

        Dictionary<string, object> dicB = new Dictionary<string, object>();
        // add self player info
        dicB["UDID"] = UserStatusManager.Instance.GetCurrentUserFBId();
        dicB["Name"] = UserStatusManager.Instance.GetName();
        // The accepting player always sends TeamID 0. Only the inviter's entry carries a team id
        // from the request.
        dicB["TeamID"] = 0;
        dicB["Star"] = UserDataManager.Instance.LevelDataSave.GetLevelStarTotal();
        dicB["Heart"] = 0;
        playerList.Add(dicA);
        playerList.Add(dicB);
        // TInfo is a two-entry list, inviter first and the accepting player second.
        dict.Add("TInfo", playerList);

        string jsonStr = MiniJSON.Json.Serialize(dict);
        GameDebug.Log(jsonStr);

        Dictionary<string, string> headers = new Dictionary<string, string>();
        headers.Add("Content-Type", "application/json");
        // Passing a body makes this a POST with the JSON encoded as UTF-8.
        WWW www = new WWW(Url, Encoding.UTF8.GetBytes(jsonStr), headers);

        // The timer adds up frame times. After 5 seconds the coroutine stops waiting and leaves
        // all local state untouched.
        float timeOut = 5.0f;
        float timer = 0f;
        // 超时或失败退出
        while (!www.isDone && string.IsNullOrEmpty(www.error))
        {
            if (timer > timeOut)
            {
                CitrusEventManager.instance.Raise(new BlockUserInput(false));
                yield break;
            }
            timer += Time.deltaTime;
            yield return null;
        }
        if (string.IsNullOrEmpty(www.error))
        {
            GameDebug.Log(www.text);
            JSONObject jsonObj = new JSONObject(www.text);
            int error = (int)jsonObj.GetField("error").n;
            // Both 0 and 22 (logged as already in a team) load the team from the reply. Only 0
            // counts as a new join for team_new_num3.
            if (error == 0 || error == 22)
            {
                if (error == 22)
                {
                    GameDebug.Log("You are already in one team");
                }
                else
                {
                    Singleton<BIUtility>.Instance.TeamNew("team_new_num3", 1);
                }
                UpdateAllTeamInformation(jsonObj);
            }
            else if (error == 23)
            {
                GameDebug.Log("Team is already full");
                // 23 is logged as a full team. The shown request is refused once the message popup
                // has been dismissed.
                StartCoroutine(crTeamFull());
            }
        }
        else
        {
            GameDebug.Log(www.error);
        }
        CitrusEventManager.instance.Raise(new BlockUserInput(false));
    }

    IEnumerator crTeamFull()
    {
        CitrusEventManager.instance.Raise(new ShowMessageEvent("The team you want to join is full now!"));
        // Waits frame by frame until no message popup remains, so RefuseRequest runs only after
        // the user has closed the notice.
        while (UnityScene.GetCurrentSceneWithCommonPopups().HaveMessage())
        {
            yield return null;
        }
        RefuseRequest();
    }

    IEnumerator crAskLife()
    {
        CitrusEventManager.instance.Raise(new BlockUserInput(true));

        if (!UserStatusManager.Instance.FBIdExsits())
        {
            CitrusEventManager.instance.Raise(new BlockUserInput(false));
            yield break;
        }

        string Url = "https://team-server.example:8443/liteapi/team_request";

        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict.Add("ProjectName", "FenberioLite");

        Dictionary<string, object> info = new Dictionary<string, object>();
        // The ask-life payload carries only the user's Facebook id.
        info["UDID"] = UserStatusManager.Instance.GetCurrentUserFBId();
        dict.Add("TInfo", info);

        string jsonStr = MiniJSON.Json.Serialize(dict);
        GameDebug.Log(jsonStr);

        Dictionary<string, string> headers = new Dictionary<string, string>();
        headers.Add("Content-Type", "application/json");
        WWW www = new WWW(Url, Encoding.UTF8.GetBytes(jsonStr), headers);

        float timeOut = 5.0f;
        float timer = 0f;
        // 超时或失败退出
        while (!www.isDone && string.IsNullOrEmpty(www.error))
        {
            if (timer > timeOut)
            {
                CitrusEventManager.instance.Raise(new BlockUserInput(false));
                yield break;
            }
            timer += Time.deltaTime;
            yield return null;
        }
        if (string.IsNullOrEmpty(www.error))
        {
            GameDebug.Log(www.text);
            JSONObject jsonObj = new JSONObject(www.text);
            int error = (int)jsonObj.GetField("error").n;
            // Only 0 counts as success. Any other code leaves the ask time and chat unchanged.
            if (error == 0)
            {
                // Storing the tick restarts the one-day countdown. Any earlier ask entry by this
                // user is then replaced by one with an empty sender list and the current time.
                UserStatusManager.Instance.SetAskLifeTick(UnbiasedTime.Instance.Now().Ticks);
                string fbid = UserStatusManager.Instance.GetCurrentUserFBId();
                UserSocialManager.Instance.SocialSave.ChatInfos.RemoveAll(delegate (ChatInfo chat)
                {
                    return chat.SenderId == fbid;
                });
                UserSocialManager.Instance.SocialSave.ChatInfos.Add(new ChatInfo(fbid, UserStatusManager.Instance.GetName(), new List<JSONObject>(), UnbiasedTime.Instance.Now()));
                UpdateChatPanel();
            }
        }
        else
        {
            GameDebug.Log(www.error);
        }
        CitrusEventManager.instance.Raise(new BlockUserInput(false));
    }

    IEnumerator crChat(string message)
    {
        CitrusEventManager.instance.Raise(new BlockUserInput(true));

        if (!UserStatusManager.Instance.FBIdExsits())
        {
            CitrusEventManager.instance.Raise(new BlockUserInput(false));
            yield break;
        }

        string Url = "https://team-server.example:8443/liteapi/team_sendMsg";

        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict.Add("ProjectName", "FenberioLite");

        Dictionary<string, object> info = new Dictionary<string, object>();
        info["UDID"] = UserStatusManager.Instance.GetCurrentUserFBId();
        // The team id is stored as a string and parsed back to an int for the payload.
        info["TeamID"] = int.Parse(UserStatusManager.Instance.GetTeamId());
        info["Msg"] = message;
        info["Name"] = UserStatusManager.Instance.GetName();
        dict.Add("TInfo", info);

        string jsonStr = MiniJSON.Json.Serialize(dict);
        GameDebug.Log(jsonStr);

        Dictionary<string, string> headers = new Dictionary<string, string>();
        headers.Add("Content-Type", "application/json");
        WWW www = new WWW(Url, Encoding.UTF8.GetBytes(jsonStr), headers);

        float timeOut = 5.0f;
        float timer = 0f;
        // 超时或失败退出
        while (!www.isDone && string.IsNullOrEmpty(www.error))
        {
            if (timer > timeOut)
            {
                CitrusEventManager.instance.Raise(new BlockUserInput(false));
                yield break;
            }
            timer += Time.deltaTime;
            yield return null;
        }
        if (string.IsNullOrEmpty(www.error))
        {
            GameDebug.Log(www.text);
            JSONObject jsonObj = new JSONObject(www.text);
            int error = (int)jsonObj.GetField("error").n;
            if (error == 0)
            {
                string id = UserStatusManager.Instance.GetCurrentUserFBId();
                // The sent message is appended locally with the local time, without waiting for a
                // fetch.
                UserSocialManager.Instance.SocialSave.ChatInfos.Add(new ChatInfo(id, UserStatusManager.Instance.GetName(), message, UnbiasedTime.Instance.Now()));
                UpdateChatPanel();
            }
        }
        else
        {
            GameDebug.Log(www.error);
        }
        CitrusEventManager.instance.Raise(new BlockUserInput(false));
    }

    IEnumerator crEdit(string newName)
    {
        CitrusEventManager.instance.Raise(new BlockUserInput(true));

        if (!UserStatusManager.Instance.FBIdExsits())
        {
            CitrusEventManager.instance.Raise(new BlockUserInput(false));
            yield break;
        }

        string Url = "https://team-server.example:8443/liteapi/team_rename";

        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict.Add("ProjectName", "FenberioLite");

        Dictionary<string, object> info = new Dictionary<string, object>();
        // The rename payload carries only the team id and the new name.
        info["TeamID"] = int.Parse(UserStatusManager.Instance.GetTeamId());
        info["Name"] = newName;
        dict.Add("TInfo", info);

        string jsonStr = MiniJSON.Json.Serialize(dict);
        GameDebug.Log(jsonStr);
        Dictionary<string, string> headers = new Dictionary<string, string>();
        headers.Add("Content-Type", "application/json");
        WWW www = new WWW(Url, Encoding.UTF8.GetBytes(jsonStr), headers);

        float timeOut = 5.0f;
        float timer = 0f;
        // 超时或失败退出
        while (!www.isDone && string.IsNullOrEmpty(www.error))
        {
            if (timer > timeOut)
            {
                CitrusEventManager.instance.Raise(new BlockUserInput(false));
                yield break;
            }
            timer += Time.deltaTime;
            yield return null;
        }
        if (string.IsNullOrEmpty(www.error))
        {
            GameDebug.Log(www.text);
            JSONObject jsonObj = new JSONObject(www.text);
            int error = (int)jsonObj.GetField("error").n;
            if (error == 0)
            {
                // The new name reaches both labels and the saved status only after the server
                // accepts it.
                chatTeamName.text = newName;
                teamNameText.text = newName;
                UserStatusManager.Instance.SetTeamName(newName);
            }
        }
        else
        {
            GameDebug.Log(www.error);
        }
        CitrusEventManager.instance.Raise(new BlockUserInput(false));
    }

    IEnumerator crFetchAll()
    {
        CitrusEventManager.instance.Raise(new BlockUserInput(true));

        if (!UserStatusManager.Instance.FBIdExsits())
        {
            CitrusEventManager.instance.Raise(new BlockUserInput(false));
            yield break;
        }

        string Url = "https://team-server.example:8443/liteapi/team_fetchall";

        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict.Add("ProjectName", "FenberioLite");

        Dictionary<string, object> info = new Dictionary<string, object>();
        // The fetch is keyed only by the user's Facebook id. The reply carries the team, members
        // and messages.
        info["UDID"] = UserStatusManager.Instance.GetCurrentUserFBId();
        dict.Add("TInfo", info);

        string jsonStr = MiniJSON.Json.Serialize(dict);
        GameDebug.Log(jsonStr);

        Dictionary<string, string> headers = new Dictionary<string, string>();
        headers.Add("Content-Type", "application/json");
        WWW www = new WWW(Url, Encoding.UTF8.GetBytes(jsonStr), headers);

        float timeOut = 5.0f;
        float timer = 0f;
        // 超时或失败退出
        while (!www.isDone && string.IsNullOrEmpty(www.error))
        {
            if (timer > timeOut)
            {
                CitrusEventManager.instance.Raise(new BlockUserInput(false));
                yield break;
            }
            timer += Time.deltaTime;
            yield return null;
        }
        if (string.IsNullOrEmpty(www.error))
        {
            GameDebug.Log(www.text);
            JSONObject jsonObj = new JSONObject(www.text);
            int error = (int)jsonObj.GetField("error").n;
            // 24 is logged as not being in any team. The saved team id and name are cleared and
            // the current member count set to 0, while the saved maximum is kept.
            if (error == 24)
            {
                GameDebug.Log("You are not in any team");
                UserStatusManager.Instance.SetTeamId(string.Empty);
                UserStatusManager.Instance.SetTeamName(string.Empty);
                UserStatusManager.Instance.SetCurrentTeamMember(0);
                // fill life inbox
                if (jsonObj.HasField("teamMembers") && jsonObj.GetField("teamMembers").list.Count == 1)
                {
                    // Without a team, the reply may still carry one entry for this user. Its Req
                    // field is itself a JSON string, parsed here to read the received lives.
                    JSONObject req = new JSONObject(jsonObj.GetField("teamMembers").list[0].GetField("Req").str);
                    UserSocialManager.Instance.SocialSave.ExtraLives.AddRange(req.GetField("receive").list);
                }
                // Redraws every panel for the no-team state: the windows fall back to connect,
                // invite or request, and chat shows the warning.
                UpdateRewardsPanel();
                UpdateChatPanel();
                UpdateTeamPanels();
            }
            else if (error == 0)
            {
                UpdateAllTeamInformation(jsonObj);
            }
            else
            {
                // Any other code is only logged, and local state stays as it was.
                GameDebug.Log("The error code is " + error);
            }
        }
        else
        {
            GameDebug.Log(www.error);
        }

        CitrusEventManager.instance.Raise(new BlockUserInput(false));
    }

    void UpdateAllTeamInformation(JSONObject result)
    {
        JSONObject teamInfo = result.GetField("teamInfo");
        // TeamID arrives as a number and is stored as its integer string, so 42.0 becomes "42".
        UserStatusManager.Instance.SetTeamId(((int)teamInfo.GetField("TeamID").n).ToString());
        UserStatusManager.Instance.SetTeamName(teamInfo.GetField("Name").str);
        // Once team info arrives, every pending join request is deleted on the server and the
        // local list is cleared.
        for (int i = 0; i < UserSocialManager.Instance.SocialSave.RequestsList.Count; i++)
        {
            string requestId = (UserSocialManager.Instance.SocialSave.RequestsList[i] as Dictionary<string, object>)["id"] as string;
            Singleton<NetworkHost>.Instance.DeleteMessage(requestId, false);
        }
        UserSocialManager.Instance.SocialSave.RequestsList.Clear();
        // The three cached lists are rebuilt entirely from this reply.
        UserSocialManager.Instance.SocialSave.ExtraLives.Clear();
        UserSocialManager.Instance.SocialSave.TeamMembers.Clear();
        UserSocialManager.Instance.SocialSave.ChatInfos.Clear();

        // Msg is a string list
        List<JSONObject> chats;
        if (teamInfo.HasField("Msg"))
        {
            chats = teamInfo.GetField("Msg").list;
        }
        else
        {
            chats = new List<JSONObject>();
        }
        for (int i = 0; i < chats.Count; i++)
        {
            if (string.IsNullOrEmpty(chats[i].str))
            {
                continue;
            }
            // Each Msg entry is a JSON string with sender id, name, text and a millisecond Unix
            // time, which is converted from the epoch to local time.
            JSONObject chatJO = new JSONObject(chats[i].str);
            UserSocialManager.Instance.SocialSave.ChatInfos.Add(new ChatInfo(chatJO.GetField("UDID").str, chatJO.GetField("Name").str, chatJO.GetField("Msg").str, new DateTime(1970, 1, 1).AddMilliseconds((long)chatJO.GetField("Time").n).ToLocalTime()));
        }

        JSONObject teamMembers = result.GetField("teamMembers");
        int count = teamMembers.Count;
        // The saved maximum only ever grows, so rewards unlocked by a larger team stay unlocked
        // after members leave. The current count is always overwritten.
        if (count > UserStatusManager.Instance.GetMaxTeamMember())
        {
            UserStatusManager.Instance.SetMaxTeamMember(count);
        }
        UserStatusManager.Instance.SetCurrentTeamMember(count);
        for (int i = 0; i < teamMembers.Count; i++)
        {
            JSONObject orgMember = teamMembers[i];
            // Star and Heart are cast to int from JSON numbers. IsLeader is numeric, and only 1
            // marks the leader.
            TeamMember member = new TeamMember(orgMember.GetField("UDID").str, orgMember.GetField("Name").str, (int)orgMember.GetField("Star").n, (int)orgMember.GetField("Heart").n, (int)orgMember.GetField("IsLeader").n == 1);
            UserSocialManager.Instance.SocialSave.TeamMembers.Add(member);
            // Req is a JSON string nested in each member, with the received lives list, an ask
            // time and the senders list.
            JSONObject req = new JSONObject(teamMembers[i].GetField("Req").str);
            // for self
            if (member.playerId == UserStatusManager.Instance.GetCurrentUserFBId())
            {
                // Only the current user's received lives go into the inbox. Only their Invites
                // count is saved, as 0 when the field is absent.
                UserSocialManager.Instance.SocialSave.ExtraLives.AddRange(req.GetField("receive").list);
                if (teamMembers[i].HasField("Invites"))
                {
                    int invite = (int)teamMembers[i].GetField("Invites").n;
                    GameDebug.Log("Total Invite Count is " + invite);
                    UserStatusManager.Instance.SetTeamInvites(invite);
                }
                else
                {
                    UserStatusManager.Instance.SetTeamInvites(0);
                }
            }
            // A positive time marks this member's open life request. It becomes a chat entry dated
            // from its millisecond timestamp.
            long askTime = (long)req.GetField("time").n;
            if (askTime > 0)//exits ask life log
            {
                List<JSONObject> sender = req.GetField("sender").list;
                // Requests with 0, 1 or 2 senders are shown. From 3 senders on, the member's
                // request gets no chat entry at all.
                if (sender.Count < 3)
                {//if ask life user was 3, dont show button
                    UserSocialManager.Instance.SocialSave.ChatInfos.Add(new ChatInfo(member.playerId, member.playerName, sender, new DateTime(1970, 1, 1).AddMilliseconds(askTime).ToLocalTime()));
                }
            }
        }
        // Redraws in the same order as the no-team branch of crFetchAll: rewards, then chat, then
        // team.
        UpdateRewardsPanel();
        UpdateChatPanel();
        UpdateTeamPanels();
    }
}
