/*
 * Shows a level's leaderboard in two tabs, friends and world, with rank rows laid over a grid of
 * background tiles. Show records the level and marks the data stale when the level changes.
 * OnEnable starts network fetches at most once per 60-second window, then starts a coroutine that
 * redraws both tabs from the cached social save every 3 seconds until the view is disabled. Rows
 * are reused by index and created only when a grid has too few, and none are ever removed.
 */
using UnityEngine;
using System.Collections;
using PelviRio;
using System.Collections.Generic;
using ES2Internal;
using DG.Tweening;

public class UIFriendsView : UIMoveAnimationView
{
    public UIFriend player;

    public GameObject friendGroup;
    public GameObject worldGroup;

    public Transform friendBgGrid;
    public Transform friendRankGrid;
    public Transform worldBgGrid;
    public Transform worldRankGrid;

    public GameObject bgPrefab;
    public GameObject friendPrefab;

    private const int MaxWorldRankNum = 30;

    private int mLevelId;
    /// <summary>
    /// Starts true so the first enable fetches. It is cleared on each fetch and set again by the
    /// 60-second timer or by Show with a new level.
    /// </summary>
    private bool needRefreshFriendDatas = true;

	private void Start ()
    {
        // Fills the player's own row from the local user and the saved score for mLevelId, with
        // 100 passed in the rank slot.
        FriendInfo friendInfo = new FriendInfo();
        friendInfo.UDID = UserStatusManager.Instance.GetCurrentUserId();
        friendInfo.Name = UserStatusManager.Instance.GetName();
        friendInfo.Icon = UserStatusManager.Instance.GetIcon();
        player.SetFriend(friendInfo.UDID, friendInfo, UserDataManager.Instance.LevelDataSave.GetLevelScores(mLevelId).ToString(), 100);
	}

    public void Show(int levelId)
    {
        // Comparing before assigning lets a level switch force a fetch on the next enable, even
        // inside the 60-second window.
        if(mLevelId != levelId)
        {
            ResetNeedRefreshFriendDatas();
        }

        mLevelId = levelId;

        base.Show();
    }

	private void OnEnable()
    {
        if(needRefreshFriendDatas)
        {
            // Cleared first, so enabling again within the window only redraws from cached data.
            needRefreshFriendDatas = false;

            Singleton<NetworkHost>.Instance.FetchFriendsScore(mLevelId, UserSocialManager.Instance.SocialSave.FriendIDs);
            Singleton<NetworkHost>.Instance.FetchRank(mLevelId);

            UserSocialManager.Instance.FetchAllFriendInfos();

            // The timer only raises the flag again; the actual fetch waits for the next OnEnable.
            Singleton<UnityTimer>.Instance.StartTimer(this, 60f, ResetNeedRefreshFriendDatas);
        }
        
        // update view
        StartCoroutine(UpdateViews());
	}

    private void OnDisable()
    {
        // Also ends the 3-second redraw loop, which the next OnEnable restarts.
        StopAllCoroutines();
    }

    private void ResetNeedRefreshFriendDatas()
    {
        needRefreshFriendDatas = true;
    }
    
	private IEnumerator UpdateViews()
    {
		RefreshFriendsView(UserSocialManager.Instance.SocialSave.FriendIDs.Count);
        RefreshWorldView(MaxWorldRankNum);

		yield return new WaitForSeconds(3f);

        // Each pass starts a fresh coroutine rather than looping, and the current one ends here.
        StartCoroutine(UpdateViews());
	}

    public void RefreshFriendsView(int count)
    {
        RefreshFriendBgs(count);

        List<FriendScore> friendScores = null;

        if(UserSocialManager.Instance.SocialSave.TrytoGetFriendScores(mLevelId.ToString(), out friendScores))
        {
            var ranks = UserSocialManager.Instance.GetFriendsLevelRank(mLevelId, friendScores);

            // Rows are capped at count. For example, 5 friends with 8 ranked entries fills ranks 1
            // to 5 only. Nothing is drawn when no scores are cached for the level.
            for(int i = 0, len = ranks.Count; i < len; i++)
            {
                if(i >= count)
                {
                    break;
                }
                
                RefreshRank(friendRankGrid, i, friendScores, ranks[i]);
            }
        }
    }

    public void RefreshWorldView(int count)
    {
        RefreshWorldBgs(count);

        List<FriendScore> friendScores = null;

        if(UserSocialManager.Instance.SocialSave.TrytoGetWorldScores(mLevelId.ToString(), out friendScores))
        {
            var ranks = UserSocialManager.Instance.GetLevelRank(mLevelId, friendScores);

            for(int i = 0, len = ranks.Count; i < len; i++)
            {
                if(i >= count)
                {
                    break;
                }

                RefreshRank(worldRankGrid, i, friendScores, ranks[i]);
            }
        }
    }

    private void RefreshFriendBgs(int idx)
    {
        RefreshBgs(friendBgGrid, idx);
    }

    private void RefreshWorldBgs(int idx)
    {
        RefreshBgs(worldBgGrid, idx);
    }

    private void RefreshBgs(Transform grid, int count)
    {
        // One tile is kept per two rows. For count 5, three tiles are made, because 0, 2 and 4 are
        // each below 5. Tiles are never removed.
        while(grid.childCount * 2 < count)
        {
            var background = Instantiate(bgPrefab) as GameObject;
            background.transform.SetParent(grid, false);
        }
    }

    private void RefreshRank(Transform grid, int idx, List<FriendScore> scores, FriendInfo friend)
    {
        // A rank entry with no matching UDID in scores leaves the row at idx as it was.
        var score = scores.Find(s => s.UDID == friend.UDID);

        if(score != null)
        {
            // Creates rows until one exists at idx and fills each new row with this entry. The
            // rank shown is idx + 1, so index 0 reads 1.
            if (grid.childCount <= idx)
            {
                while(grid.childCount <= idx)
                {
                    var friendView = Instantiate(friendPrefab) as GameObject;
                    friendView.transform.SetParent(grid, false);

                    var uiFriend = friendView.GetComponent<UIFriend>();

                    uiFriend.SetFriend(score.UDID, friend, score.Score, idx + 1);
                }
            }
            else 
            {
                Transform rankFrameTransform = grid.GetChild(idx);
                UIFriend uiFriend = rankFrameTransform.GetComponent<UIFriend>();
                uiFriend.SetFriend(score.UDID, friend, score.Score, idx + 1);
            }
        }
    }
 
    private void ShowSubViews(int type)
    {
        // 0 shows the friends tab and 1 the world tab; any other value hides both.
        friendGroup.SetActive(type == 0);
        worldGroup.SetActive(type == 1);
    }

    public void OnFriends()
    {
        var friendCount = UserSocialManager.Instance.SocialSave.FriendIDs.Count;

        // Rebuilds only when the row count differs from the friend count; otherwise the redraw
        // loop keeps the rows current.
        if(friendRankGrid.childCount != friendCount)
        {
            RefreshFriendsView(friendCount);
        }

        ShowSubViews(0);
    }

    public void OnWorld()
    {
        // The world tab is filled here only the first time it opens; after that the redraw loop
        // updates it.
        if(worldRankGrid.childCount == 0)
        {
            RefreshWorldView(MaxWorldRankNum);
        }

        ShowSubViews(1);
    }
}
