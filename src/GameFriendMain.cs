/*
 * Runs the friends menu. It shows a ranked friend list that is rebuilt every seven seconds while
 * enabled, plus a select mode for adding or deleting friends. OnEnable registers the FetchFriends
 * network command and starts the refresh coroutine; OnDisable unregisters the command and stops
 * all coroutines. Add or delete mode puts every listed item into select mode and shows the
 * matching button group. Items report taps through ChangeSelectFriend, and each Finish handler
 * sends one network request per selected id, then clears the selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using Random = UnityEngine.Random;
using System.Collections;
using System.Collections.Generic;
using PelviRio;
public class GameFriendMain : MonoBehaviour
{
    private static GameFriendMain sSelf;
    public static GameFriendMain Instance
    {
        get
        {
            if (sSelf == null)
            {
                sSelf = GameObject.FindObjectOfType(typeof(GameFriendMain)) as GameFriendMain;
            }
            return sSelf;
        }
    }

    public Transform friendItemGrid;
    public GameObject friendItemPrefab;

    public GameObject defaultGroup;
    public GameObject addFriendsGroup;
    public GameObject delFriendsGroup;

    /// <summary>
    /// Items bound to ranked friends in the latest pass; SetSelectFriend reaches only these.
    /// </summary>
    List<UIMenuFriendItem> friends = new List<UIMenuFriendItem>();
    /// <summary>
    /// Ids toggled by ChangeSelectFriend; a second toggle removes the id, so there are no
    /// duplicates.
    /// </summary>
    List<string> selectFriendIds = new List<string>();

    void Start()
    {
        UserSocialManager.Instance.FetchWaitingFriendInfos();
    }
    IEnumerator RefreshFriendRank()
    {
        List<FriendInfo> rankFriends = UserSocialManager.Instance.GetFriendsRank();
        // Cleared first so the list holds only the items bound in this pass.
        friends.Clear();
        for (int i = 0; i < rankFriends.Count; i++)
        {
            FriendInfo f = rankFriends[i];
            GameObject obj;
            // Grid children are reused by rank index; new items are instantiated when the ranking
            // is longer than the grid.
            if (i < friendItemGrid.childCount)
            {
                obj =  friendItemGrid.GetChild(i).gameObject;
                obj.SetActive(true);
            }
            else
            {
                obj = GameObject.Instantiate(friendItemPrefab);
    
            }
            UIMenuFriendItem friendItem = obj.GetComponent<UIMenuFriendItem>();
            // Parenting also runs for reused children, with worldPositionStays false.
            TransformUtility.SetParent(obj.transform, friendItemGrid, false);
            friendItem.SetFriend(f.UDID, f, i);
            friends.Add(friendItem);
        }
        // Children beyond the ranking length are hidden, not destroyed, so later passes can reuse
        // them.
        for (int i = rankFriends.Count; i < friendItemGrid.childCount; i++)
        {
            friendItemGrid.GetChild(i).gameObject.SetActive(false);
        }
        yield return new WaitForSeconds(7.0f);
        // Starts a fresh coroutine after the 7-second wait; StopAllCoroutines in OnDisable ends
        // the chain.
        StartCoroutine(RefreshFriendRank());

    }

    void OnEnable()
    {
        Singleton<NetworkHost>.Instance.StartNeedCallCmd(CmdType.FetchFriends);
        StartCoroutine(RefreshFriendRank());
    }

    void OnDisable()
    {
        Singleton<NetworkHost>.Instance.EndNeedCallCmd(CmdType.FetchFriends);
        StopAllCoroutines();
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void OnAddFriends()
    {
        SetSelectFriend(true);
        ShowFriendBtnGroup(1);
    }

    public void OnDelFriends()
    {
        SetSelectFriend(true);
        ShowFriendBtnGroup(2);
    }
    public void OnAddFriendsFinish()
    {
        SetSelectFriend(false);
        foreach (var id in selectFriendIds)
        {
            Singleton<NetworkHost>.Instance.AddFriend(id);
        }
        selectFriendIds.Clear();
        ShowFriendBtnGroup(0);
    }
    public void OnDelFriendsFinish()
    {
        SetSelectFriend(false);
        foreach (var id in selectFriendIds)
        {
            Singleton<NetworkHost>.Instance.DelFriend(id);
        }
        selectFriendIds.Clear();
        ShowFriendBtnGroup(0);
    }
    public void OnCancelSelect()
    {
        SetSelectFriend(false);
        selectFriendIds.Clear();
        ShowFriendBtnGroup(0);
    }

    void SetSelectFriend(bool beginSelect)
    {
        foreach (var friend in friends)
        {
            friend.SetSelect(beginSelect);
        }
    }

    /// <summary>
    /// Toggles membership: the first call for an id adds it and the next removes it.
    /// </summary>
    public void ChangeSelectFriend(string friendItemId){
        if (!selectFriendIds.Contains(friendItemId))
        {
            selectFriendIds.Add(friendItemId);
        }
        else
        {
            selectFriendIds.Remove(friendItemId);
        }
    }


    /// <summary>
    /// 0 shows the default group, 1 the add group and 2 the delete group; for those values exactly
    /// one group is active.
    /// </summary>
    void ShowFriendBtnGroup(int stateIndex)
    {
        defaultGroup.SetActive(stateIndex == 0);
        addFriendsGroup.SetActive(stateIndex == 1);
        delFriendsGroup.SetActive(stateIndex == 2);
    }

    public void GotoMainMenu()
    {
        UILoadLevelManager.LoadMainMenu();
    }
}
