/*
 * Renders one entry of a chat list and can send a help request for another member's entry.
 * UpdateCell stores the ChatInfo in cInfo and picks one of three layouts: a plain chat message,
 * the current user's own request, or another member's request. It then fills that layout. The
 * elapsed-time label is computed only there, so it stays fixed until UpdateCell runs again.
 * SendLife posts to the team-help endpoint in a coroutine and, on a zero error code, adds the
 * current user to the entry's Lifes list and redraws through UpdateCell, so UpdateCell must have
 * run first to set cInfo.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PelviRio;
using UnityEngine;
using UnityEngine.UI;

public class UIChatCell : MonoBehaviour
{
    /// <summary>
    /// Selects which of chatGroup, selfGroup and otherGroup is shown; Chat takes priority over the
    /// sender comparison whenever ChatInfo.isChat is set.
    /// </summary>
    public enum ChatType
    {
        Chat,
        Self,
        Other
    }

    private ChatType type;

    public GameObject chatGroup;
    public GameObject selfGroup;
    public GameObject otherGroup;

    public Text selfName;
    public Text otherName;

    /// <summary>
    /// Life icons for the two request layouts; icon i is shown when the entry's Lifes list has more
    /// than i items, so 3 icons and 2 Lifes show the first two.
    /// </summary>
    public List<GameObject> currentLifeSelf;
    public List<GameObject> currentLifeOther;

    public Text chatText;
    public Text chatTime;
    public Text chatName;

    /// <summary>
    /// helpButton and helpGrey are toggled as a pair in UpdateCell: exactly one is active for an
    /// Other entry, depending on whether the current user already appears in Lifes.
    /// </summary>
    public GameObject helpButton;
    public GameObject helpGrey;

    /// <summary>
    /// Last ChatInfo passed to UpdateCell; UpdateTime and crSendLife read it, and crSendLife
    /// appends to its Lifes list in place.
    /// </summary>
    private ChatInfo cInfo;

    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void UpdateCell(ChatInfo chatInfo)
    {
        cInfo = chatInfo;
        if (chatInfo.isChat)
        {
            type = ChatType.Chat;
        }
        else
        {
            if (chatInfo.SenderId == UserStatusManager.Instance.GetCurrentUserFBId())
            {
                type = ChatType.Self;
            }
            else
            {
                type = ChatType.Other;
            }
        }
        // All three groups are set on every call, so a layout enabled by an earlier call is
        // switched off.
        chatGroup.SetActive(type == ChatType.Chat);
        selfGroup.SetActive(type == ChatType.Self);
        otherGroup.SetActive(type == ChatType.Other);

        if (type == ChatType.Chat)
        {
            chatName.text = chatInfo.SenderName;
            chatText.text = chatInfo.ChatText;
            UpdateTime();
        }
        else if (type == ChatType.Self)
        {
            selfName.text = chatInfo.SenderName;
            for (int i = 0; i < currentLifeSelf.Count; ++i)
            {
                currentLifeSelf[i].SetActive(i < chatInfo.Lifes.Count);
            }
        }
        else
        {
            otherName.text = chatInfo.SenderName;
            for (int i = 0; i < currentLifeOther.Count; ++i)
            {
                currentLifeOther[i].SetActive(i < chatInfo.Lifes.Count);
            }
            // Lifes holds JSON objects with a UDID field; a match on the current user's id means
            // this user is already listed, so the grey placeholder replaces the active button.
            JSONObject res = chatInfo.Lifes.Find(jo => jo.GetField("UDID").str == UserStatusManager.Instance.GetCurrentUserFBId());
            helpButton.SetActive(res == null);
            helpGrey.SetActive(res != null);
        }
    }

    private void UpdateTime()
    {
        // Uses UnbiasedTime instead of the device clock; a SendTime later than that now is shown
        // as Just Now rather than as a negative span.
        var now = UnbiasedTime.Instance.Now();
        var sendTime = cInfo.SendTime;
        if (sendTime.CompareTo(now) > 0)
        {
            chatTime.text = "Just Now";
        }
        else
        {
            var diffTimeSpan = now - sendTime;
            // Branches go from the largest unit down and truncate to whole units: 3.2 days gives
            // "3 days ago", 150 minutes (TotalHours 2.5) gives "2 hours ago", under one minute
            // gives Just Now; the >= 1 branches catch a value of exactly 1 in that unit.
            if (diffTimeSpan.TotalDays > 1)
            {
                chatTime.text = ((int) diffTimeSpan.TotalDays) + " days ago";
            }
            else if (diffTimeSpan.TotalDays >= 1)
            {
                chatTime.text = ((int) diffTimeSpan.TotalDays) + " day ago";
            }
            else if (diffTimeSpan.TotalHours > 1)
            {
                chatTime.text = ((int) diffTimeSpan.TotalHours) + " hours ago";
            }
            else if (diffTimeSpan.TotalHours >= 1)
            {
                chatTime.text = ((int) diffTimeSpan.TotalHours) + " hour ago";
            }
            else if (diffTimeSpan.TotalMinutes > 1)
            {
                chatTime.text = ((int) diffTimeSpan.TotalMinutes) + " minutes ago";
            }
            else if (diffTimeSpan.TotalMinutes >= 1)
            {
                chatTime.text = ((int) diffTimeSpan.TotalMinutes) + " minute ago";
            }
            else
            {
                chatTime.text = "Just Now";
            }
        }
    }

    public void SendLife()
    {
        StartCoroutine(crSendLife());
    }

    private IEnumerator crSendLife()
    {
        // Input stays blocked for the whole request; each return path below raises
        // BlockUserInput(false) again, including the missing-id and timeout exits.
        CitrusEventManager.instance.Raise(new BlockUserInput(true));
        if (!UserStatusManager.Instance.FBIdExsits())
        {
            CitrusEventManager.instance.Raise(new BlockUserInput(false));
            yield break;
        }
        else
        {
            string Url = "https://game-api.example:8443/liteapi/team_help";
            {
                // Request body is a JSON object with ProjectName and a nested TInfo holding the
                // helper's id and name, plus the entry's sender id in From.
                var dict = new Dictionary<string, object>();
                dict.Add("ProjectName", "FenberioLite");
                {
                    var info = new Dictionary<string, object>();
                    info["UDID"] = UserStatusManager.Instance.GetCurrentUserFBId();
                    info["From"] = cInfo.SenderId;
                    info["Name"] = UserStatusManager.Instance.GetName();
                    dict.Add("TInfo", info);
                }

                string jsonStr = MiniJSON.Json.Serialize(dict);
                GameDebug.Log(jsonStr);
                var headers = new Dictionary<string, string>();
                headers.Add("Content-Type", "application/json");
                
                // Passing a body makes WWW send a POST; the Content-Type header marks the body as
                // JSON.
                WWW www = new WWW(Url, System.Text.Encoding.UTF8.GetBytes(jsonStr), headers);
                // Timeout sums Time.deltaTime each frame, so it follows scaled game time; after
                // about 5 seconds without completion the coroutine unblocks input and exits
                // without changing the cell.
                var timeOut = 5f;
                var timer = 0f;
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
                    JSONObject jsonRes = new JSONObject(www.text);
                    // Only an error field of 0 counts as success; any other value leaves the cell
                    // and counters unchanged.
                    int error = (int) jsonRes.GetField("error").n;
                    if (error == 0)
                    {
                        // On success the local data is updated: the current user is appended to
                        // Lifes and UpdateCell redraws, which switches the help button to grey.
                        var lifeInfo = new JSONObject();
                        string fbid = UserStatusManager.Instance.GetCurrentUserFBId();
                        lifeInfo.SetField("UDID", fbid);
                        lifeInfo.SetField("Name", UserStatusManager.Instance.GetName());
                        cInfo.Lifes.Add(lifeInfo);
                        UpdateCell(cInfo);
                        // Finds the current user's own entry in the saved team list by id and
                        // bumps its life count if present, then increments the stored team-help
                        // total and raises UpdateSelfCellEvent.
                        var teamMember = UserSocialManager.Instance.SocialSave.TeamMembers.Find(tm=>tm.playerId == fbid);
                        if (teamMember != null)
                        {
                            teamMember.life++;
                        }
                            
                        UserStatusManager.Instance.SetTeamHelps(UserStatusManager.Instance.GetTeamHelps()+1);
                        CitrusEventManager.instance.Raise(new UpdateSelfCellEvent());
                    }
                }
                else
                {
                    GameDebug.Log(www.error);
                }
                CitrusEventManager.instance.Raise(new BlockUserInput(false));
            }
        }
    }
}
