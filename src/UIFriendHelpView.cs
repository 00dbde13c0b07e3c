/*
 * Facebook friend picker with four modes: asking for stamina, asking to unlock a world, inviting,
 * and sending stamina. UpdateWithMode sets the title, header and button groups and resets the
 * invite flags. RefreshGrid runs from Start and CommonPopupShow and fills reusable cells from the
 * pending list in Invite mode, or from the current friend list otherwise. SendRequest sends the
 * checked IDs according to the mode. When a logged-in player has no current friends, the view
 * becomes an invite prompt, and pressing send closes it so PostClose can reopen it in Invite mode.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HelpViewCloseEvent : PelviRio.CitrusGameEvent
{
	
}

public class UIFriendHelpView : UIMoveAnimationView {
    /// <summary>
    /// Holds one UICurrentFriend cell per list entry; cells are reused by child index, and surplus
    /// ones are hidden, never destroyed.
    /// </summary>
    public GameObject currentFriendPrefab;
    public GameObject grid;
	public GameObject checkAllMark;
	public GameObject selectAll;
	public Text title;
	public Text warningText;

	// modes
	public enum FriendHelpMode
	{
		AskForStamina,
		AskForUnlockWorld,
		Invite,
		SendStamina
	};
	/// <summary>
	/// Read by RefreshGrid and SendRequest, so UpdateWithMode must run before RefreshGrid for the
	/// right list to load.
	/// </summary>
	FriendHelpMode helpMode;
	/// <summary>
	/// Used only by the unlock request, which passes it plus 2.
	/// </summary>
	int worldIndex;

	public GameObject topInvite;
	public GameObject topAsk;
	public GameObject topSend;

	public GameObject refillGroup;
	public GameObject unlockGroup;
	public GameObject inviteGroup;

	// Use this for initialization
    void Start ()
    {
        RefreshGrid();
    }

    // Update is called once per frame
    void Update()
    {

	}

    void OnEnable()
    {
		PelviRio.CitrusEventManager.instance.AddListener<HelpViewCloseEvent>(this.OnHelpViewCloseEvent);
		PelviRio.CitrusEventManager.instance.AddListener<FacebookLogOutEvent>(this.OnFacebookLogOutEvent);
    }

    void OnDisable()
    {
		PelviRio.CitrusEventManager.instance.RemoveListener<HelpViewCloseEvent>(this.OnHelpViewCloseEvent);
		PelviRio.CitrusEventManager.instance.RemoveListener<FacebookLogOutEvent>(this.OnFacebookLogOutEvent);
    }

	/// <summary>
	/// Logging out hides every cell without destroying it, so a later RefreshGrid reuses them.
	/// </summary>
	void OnFacebookLogOutEvent (FacebookLogOutEvent e)
	{
		int count = grid.transform.childCount;
		for (int i = 0 ; i < count ; i++) {
			grid.transform.GetChild (i).gameObject.SetActive (false);
		}
	}

	void OnHelpViewCloseEvent(HelpViewCloseEvent e)
	{
		Close ();
	}

	public override void CommonPopupShow (bool bNoFade = false, PelviRio.Callback onClosed = null)
    {
        RefreshGrid();
        base.CommonPopupShow(bNoFade);
    }

    public override void Close()
    {
		base.CommonPopupClose();
    }

	/// <summary>
	/// Clears bChangeSendToInvite and resets the groups, so an invite fallback from an earlier
	/// RefreshGrid is undone until RefreshGrid runs again.
	/// </summary>
	public void UpdateWithMode(FriendHelpMode mode, int index = 0)
	{
		helpMode = mode;
		worldIndex = index;

		switch (helpMode) {
		case FriendHelpMode.AskForStamina:
			title.text = I2.Loc.ScriptLocalization.Get ("Ask_Friend_Des_1");
			break;
		case FriendHelpMode.AskForUnlockWorld:
			title.text = I2.Loc.ScriptLocalization.Get ("Invite_Friend_unlockDes");
			break;
		case FriendHelpMode.Invite:
			title.text = I2.Loc.ScriptLocalization.Get ("Invite_Friend_Des");
			break;
		case FriendHelpMode.SendStamina:
			title.text = I2.Loc.ScriptLocalization.Get ("Send_Stamina_Des");
			break;
		}

		topInvite.SetActive (helpMode == FriendHelpMode.Invite);
		// topAsk covers both ask modes, while unlockGroup serves both AskForUnlockWorld and
		// SendStamina.
		topAsk.SetActive (helpMode != FriendHelpMode.Invite && helpMode != FriendHelpMode.SendStamina);
		topSend.SetActive (helpMode == FriendHelpMode.SendStamina);

		title.gameObject.SetActive (true);
		selectAll.SetActive (true);
		warningText.gameObject.SetActive (false);

		bChangeSendToInvite = false;
		bShowPostInvite = false;

		refillGroup.SetActive (helpMode == FriendHelpMode.AskForStamina);
		unlockGroup.SetActive (helpMode == FriendHelpMode.AskForUnlockWorld || helpMode == FriendHelpMode.SendStamina);
		inviteGroup.SetActive (helpMode == FriendHelpMode.Invite);

		checkAllMark.SetActive (true);
	}

    public void RefreshGrid()
    {
        List<object> noReadRequestList = new List<object>();

		if (helpMode == FriendHelpMode.Invite) {
			noReadRequestList.AddRange (UserSocialManager.Instance.SocialSave.PendingFriendList);
		} else {
			noReadRequestList.AddRange (UserSocialManager.Instance.SocialSave.CurrentFriendList);
			// Only non-Invite modes fall back to inviting, and only when logged in to Facebook
			// with an empty current list.
			if (Facebook.Unity.FB.IsLoggedIn && noReadRequestList.Count <= 0) {
				bChangeSendToInvite = true;
			}
		}
		int count = grid.transform.childCount;
        for (int i = 0; i < noReadRequestList.Count; i++)
        {
            UICurrentFriend cell = null;

            if (i < count)
            {
                grid.transform.GetChild(i).gameObject.SetActive(true);
                cell = grid.transform.GetChild(i).GetComponent<UICurrentFriend>();
            }
            else
            {
                // New cells are parented with worldPositionStays false so they take the grid's
                // layout.
                GameObject result = GameObject.Instantiate(currentFriendPrefab) as GameObject;
                result.transform.SetParent(grid.transform, false);
                cell = result.GetComponent<UICurrentFriend>();
            }

            // Each entry must be a dictionary with name, id and picture.data.url; the Dictionary
            // indexer throws KeyNotFoundException if a key is missing.
            Dictionary<string, object> dict = noReadRequestList[i] as Dictionary<string, object>;


            string name = dict["name"] as string;
            Dictionary<string, object> picture = dict["picture"] as Dictionary<string, object>;
            Dictionary<string, object> data = picture["data"] as Dictionary<string, object>;
            string id = dict["id"] as string;




            cell.UpdateInformation(name, data["url"] as string, id);

        }

        // Cells beyond the list length are hidden, e.g. 5 cells and 3 friends hides children 3 and
        // 4.
        for (int i = noReadRequestList.Count; i < count; i++)
        {
            grid.transform.GetChild(i).gameObject.SetActive(false);
        }

        // update UI and variable for invite
		if (bChangeSendToInvite) {
			refillGroup.SetActive (false);
			unlockGroup.SetActive (false);
			inviteGroup.SetActive (true);

			warningText.gameObject.SetActive (true);
			title.gameObject.SetActive (false);
			selectAll.SetActive (false);
		}

    }



    public void ToggleCheckAll()
    {
        // Flips the master mark, then copies its new state onto the check mark of every active
        // cell; hidden cells keep theirs.
        if(checkAllMark.activeInHierarchy)
        {
            checkAllMark.SetActive(false);
        }
        else
        {
            checkAllMark.SetActive(true);
        }
        UICurrentFriend[] cells = grid.GetComponentsInChildren<UICurrentFriend>();
        foreach(UICurrentFriend cell in cells)
        {
            if (!cell.gameObject.activeInHierarchy)
                continue;
            cell.checkMark.gameObject.SetActive(checkAllMark.activeInHierarchy);
        }
    }

    public void SendRequest()
    {

		// Go to invite mode
		if (bChangeSendToInvite) {
			bShowPostInvite = true;
			Close ();
            return;
        }

        // Collect friends that has checked
        List<string> friendsIDList = new List<string>();
        UICurrentFriend[] cells = grid.GetComponentsInChildren<UICurrentFriend>();
        foreach (UICurrentFriend cell in cells)
        {
            // Hidden cells are skipped so stale selections from earlier refreshes are not sent;
            // empty IDs are dropped too.
            if (!cell.gameObject.activeInHierarchy)
                continue;
            if(cell.checkMark.gameObject.activeInHierarchy)
            {
                string id = cell.GetFriendFacebookID();
                if(!string.IsNullOrEmpty(id))
                {
                    friendsIDList.Add(id);
                }
            }
        }

        // With nothing checked, the view just closes without any request.
        if(friendsIDList.Count <= 0)
        {
			Close();
            return;
        }

		// Both ask modes append the requested IDs to the social save and write it at once. Every
		// mode except Invite closes the view after sending; Invite leaves it open.
		if (helpMode == FriendHelpMode.AskForStamina)
		{
			// Request Stamina
			PelviRio.Singleton<NetworkHost>.Instance.FacebookRequestStamina(friendsIDList);
			// Record which friends has been requested to accept stamina

			UserSocialManager.Instance.SocialSave.RequestStaminaFacebookIds.AddRange(friendsIDList);
			UserSocialManager.Instance.SocialSave.Save();

			Close();
		}
		else if (helpMode == FriendHelpMode.AskForUnlockWorld)
		{
			// Request Unlock
			PelviRio.Singleton<NetworkHost>.Instance.FacebookRequestUnlock(friendsIDList,worldIndex+2);
			// Record which friends has been requested to unlock
			UserSocialManager.Instance.SocialSave.RequestUnlockFacebookIds.AddRange(friendsIDList);
			UserSocialManager.Instance.SocialSave.Save();

			Close();
		}
		else if (helpMode == FriendHelpMode.SendStamina)
		{
			PelviRio.Singleton<NetworkHost>.Instance.FacebookGrantStamina (friendsIDList);
			Close();
		}
		else
		{
			// FriendHelpMode.Invite
			PelviRio.Singleton<NetworkHost>.Instance.InviteFriends(friendsIDList);
		}
    }

	public override void PostClose ()
	{
		base.PostClose ();

		// The reopen is delayed 0.2 s on a timer owned by the current scene, not this closing
		// view, with user input blocked in between. It opens through GameMain in the puzzle scene
		// and through GameMenuMain elsewhere.
		if (bShowPostInvite) {
			PelviRio.CitrusEventManager.instance.Raise (new BlockUserInput (true, false));
			PelviRio.UnityTimer.Start (UnityScene.GetCurrentScene (), 0.2f, delegate {
				if (UnityScene.GetCurrentScene ().CurrentSceneType == UnityScene.SceneType.GamePuzzleMain) {
					GameMain.Instance.ShowFriendHelpView (FriendHelpMode.Invite, 0);	
				} else {
					GameMenuMain.Instance.ShowFriendHelpView (FriendHelpMode.Invite, 0);	
				}
				PelviRio.CitrusEventManager.instance.Raise (new BlockUserInput (false, false));
			});
		}
	}

	/// <summary>
	/// Set only by RefreshGrid and cleared only by UpdateWithMode; bShowPostInvite is set by
	/// SendRequest and read in PostClose.
	/// </summary>
	bool bChangeSendToInvite = false;
	bool bShowPostInvite = false;

}
