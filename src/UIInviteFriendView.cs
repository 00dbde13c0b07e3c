/*
 * Lists pending friends as selectable rows and sends invites to the checked ones. RefreshGrid runs
 * before each Show. It reuses existing rows by index, creates missing ones and hides the rest, and
 * the check-all and send steps skip hidden rows.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIInviteFriendView : UIMoveAnimationView
{
	public GameObject pendingFriendPrefab;
	public GameObject grid;
	public GameObject checkAllMark;

	void Start()
	{
    }

	void Update()
	{
	}

	public override void Show()
	{
		RefreshGrid();
		base.Show();
	}

	public void RefreshGrid()
    {
        var pendingFriends = UserSocialManager.Instance.SocialSave.PendingFriendList;

        var childCount = grid.transform.childCount;

        for (var i = 0; i < pendingFriends.Count; i++)
        {
			UIPendingFriend ui = null;
            // exisiting grid
            if (i < childCount)
            {
                grid.transform.GetChild(i).gameObject.SetActive(true);
                ui = grid.transform.GetChild(i).GetComponent<UIPendingFriend>();
            }
            else // create new
            {
                var o = Instantiate(pendingFriendPrefab);
                o.transform.SetParent(grid.transform, false);
                ui = o.GetComponent<UIPendingFriend>();
            }

            // Each entry must be a dictionary holding name, id and picture.data.url. A missing key
            // throws, and a value of the wrong type becomes null through the as casts.
            var data = pendingFriends[i] as Dictionary<string, object>;
            var userName = data["name"] as System.String;
            var picture = data["picture"] as Dictionary<string, object>;
            var picData = picture["data"] as Dictionary<string, object>;;
            var id = data["id"] as string;

            ui.UpdateInformation(userName, picData["url"] as string, id);
        }

		// 已經沒有朋友可以邀請了
		for (var i = pendingFriends.Count; i < childCount; i++)
        {
            // Extra rows are hidden rather than destroyed, so a longer list later reuses them.
            grid.transform.GetChild(i).gameObject.SetActive(false);
        }
    }

	public void ToggleCheckAll()
	{
		// Flips the master mark, then copies its new state to every active row.
		if (checkAllMark.activeInHierarchy)
		{
			checkAllMark.SetActive(false);
		}
		else
		{
			checkAllMark.SetActive(true);
		}

		foreach (var ui in grid.GetComponentsInChildren<UIPendingFriend>())
		{
			if (!ui.gameObject.activeInHierarchy)
			{
				continue;
			}

            ui.checkMark.gameObject.SetActive(checkAllMark.activeInHierarchy);
        }
	}

	public void SendInvite()
	{
		List<string> toUdids = new List<string>();

		foreach (var ui in grid.GetComponentsInChildren<UIPendingFriend>())
        {
			// 不存在的朋友
            if (!ui.gameObject.activeInHierarchy)
            {
				continue;
            }

			// 假如被選中要邀請
			if (ui.checkMark.gameObject.activeInHierarchy)
			{
				string id = ui.GetInviteID();

				// Rows without an invite id are dropped. The request is sent even when no row is
				// checked.
				if (!string.IsNullOrEmpty(id))
				{
					toUdids.Add(id);
				}
			}
        }

		PelviRio.Singleton<NetworkHost>.Instance.InviteFriends(toUdids);
	}
}
