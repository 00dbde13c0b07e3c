/*
 * Mail screen controller. Init rebuilds the friend mail list from the social save's four message
 * lists, tab handlers make one of four views visible or none, and the stamina request panel lets
 * the player tick friends and send one request each. The "new" badge is set both from the pending
 * request count and from how many friend mail items exist, and whichever ran last wins. An
 * UpdateMailEvent listener, held only while enabled, refreshes the badge.
 */
using PelviRio;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SetNoticeEvent:CitrusGameEvent
{
}

public class UpdateMailEvent : CitrusGameEvent
{
}

public class GameMailMain : MonoBehaviour
{
    private static GameMailMain sSelf = null;
    public static GameMailMain Instance
    {
        get
        {
            if (sSelf == null)
            {
                sSelf = FindObjectOfType<GameMailMain>();
            }
            return sSelf;
        }
    }
    public Transform systemMailsGrid;
    public Transform friendMailsGrid;
    public GameObject mailPrefab;
    public Transform selectFriendGrid;
    public GameObject selectFriendPrefab;
    public Transform requestStaminaInfo;

    public GameObject systemMailsView;
    public GameObject friendMailsView;
    public GameObject mapIndexView;
    public GameObject settingView;
    public GameObject requestStaminaView;
    public GameObject friendMailNew;
    public Toggle friendToggle;

    enum MailViewType
    {
        System,
        Friend,
        Map,
        Setting,
        None,
    };
    /// <summary>
    /// Built items grouped by mail type; Init rebuilds the entries, and a type with no entry yields
    /// null from GetMailItemList.
    /// </summary>
    private Dictionary<MailType, List<UIMailItem>> mailItemDict = new Dictionary<MailType, List<UIMailItem>>();
    /// <summary>
    /// Friend ids ticked in the stamina panel, filled through ChangeSelectFriend and cleared
    /// whenever the panel opens or a send completes.
    /// </summary>
    private List<string> selectFriendIds = new List<string>();

    /// <summary>
    /// Starts at None, so Start hides all four views until a tab is chosen.
    /// </summary>
    private MailViewType viewType = MailViewType.None;

    private void Start()
    {
        ShowMailView(viewType);
        UpdateNewLabel();
    }

    private void UpdateNewLabel()
    {
        friendMailNew.SetActive(UserSocialManager.Instance.SocialSave.RequestsList.Count > 0);
    }

    /// <summary>
    /// Every list goes into the same friend grid; only the added-stamina list is passed
    /// needConfirm, while the other three lists use the default filter.
    /// </summary>
    public void Init(SetNoticeEvent e)
    {
        Reset();
        InitMailItems(UserSocialManager.Instance.SocialSave.RequestStaminas, friendMailsGrid, MailType.RequestStamina);
        InitMailItems(UserSocialManager.Instance.SocialSave.AddStaminas,friendMailsGrid, MailType.StaminaResult, true);
        InitMailItems(UserSocialManager.Instance.SocialSave.RequestUnloakLevels, friendMailsGrid, MailType.RequestUnlockLevel);
        InitMailItems(UserSocialManager.Instance.SocialSave.AddUnloakLevels, friendMailsGrid, MailType.UnlockResult);
        UpdateFriendView();
        UserSocialManager.Instance.FetchWaitingFriendInfos();
    }

    public void UpdateFriendView()
    {
        // The group view is told whether the grid is empty, and the badge follows whether any item
        // exists.
        friendMailsView.GetComponent<UIFriendMailView>().UpdateGroup(friendMailsGrid.childCount == 0);
        friendMailNew.SetActive(friendMailsGrid.childCount > 0);
    }

    private void Reset()
    {
        // Clearing the groups along with the grid children keeps the dictionary from holding items
        // of an earlier Init.
        mailItemDict.Clear();
        TransformUtility.KillChildren(friendMailsGrid);
    }

    private void InitMailItems(List<MessageData> messages, Transform parent, MailType mailType, bool needConfirm = false)
    {
        for(int i = 0; i < messages.Count; i++)
        {
            MessageData message = messages[i];

            // needConfirm flips the filter: with it set only Request (not yet confirmed) messages
            // pass, without it Request messages are skipped.
            if(needConfirm && message.State != (byte)MessageData.MState.Request)
                continue;

            if(!needConfirm && message.State == (byte)MessageData.MState.Request)
                continue;

            GameObject goItem = Instantiate(mailPrefab);
            TransformUtility.SetParent(goItem.transform, parent, false);
            UIMailItem ui = goItem.GetComponent<UIMailItem>();
            ui.SetMail(message.FriendUDID, mailType, message.Value);
            // The first item of a type creates its list, and later items append to it.
            if (mailItemDict.ContainsKey(mailType))
            {
                mailItemDict[mailType].Add(ui);
            }
            else
            {
                List<UIMailItem> list = new List<UIMailItem>();
                list.Add(ui);
                mailItemDict.Add(mailType, list);
            }
        }
    }

    private void OnEnable()
    {
        // Paired with the removal in OnDisable, so a disabled screen gets no mail updates.
        CitrusEventManager.instance.AddListener<UpdateMailEvent>( OnUpdateMailEvent, false );
    }

    private void OnDisable()
    {
        CitrusEventManager.instance.RemoveListener<UpdateMailEvent>( OnUpdateMailEvent );
    }

    private void OnUpdateMailEvent(UpdateMailEvent e)
    {
        UpdateNewLabel();
    }

    private void OnFacebookLogOutEvent(FacebookLogOutEvent e)
    {
        UpdateNewLabel();
    }

    private void Update()
    {

    }

    #region UI Events
    public void OnShowFriendMails(bool isShow)
    {
        ShowMailView(MailViewType.Friend);
    }

    public void OnShowSystemMails(bool isShow)
    {
        ShowMailView(MailViewType.System);
    }

    public void OnShowMapIndex(bool isShow)
    {
        ShowMailView(MailViewType.Map);
    }

    public void OnShowSetting(bool isShow)
    {
        ShowMailView(MailViewType.Setting);
    }

    public void HideAllViews()
    {
        ShowMailView(MailViewType.None);
    }

    private void ShowMailView(MailViewType type)
    {
        // Exactly one of the four views ends up active, or none for None; the stamina request
        // panel is not touched here.
        viewType = type;
        friendMailsView.SetActive(viewType == MailViewType.Friend);
        systemMailsView.SetActive(viewType == MailViewType.System);
        mapIndexView.SetActive(viewType == MailViewType.Map);
        settingView.SetActive(viewType == MailViewType.Setting);
    }

    private List<UIMailItem> GetMailItemList(MailType mailType)
    {
        if(mailItemDict.ContainsKey(mailType))
        {
            return mailItemDict[mailType];
        }
        return null;
    }
#endregion
#region Request Stamina UI
    public void OnRequestStamina()
    {
        requestStaminaView.SetActive(true);
        selectFriendIds.Clear();

        int times = UserSocialManager.Instance.SocialSave.GetRequestStaminaTimes();
        int limit = 0;
        UIUtility.SetText(requestStaminaInfo, "今日还可向好友索要体力剩余次数: " + times + "/" + limit);

        // Existing grid children are reused by position and only the shortfall is instantiated;
        // with three children and five friends, three are reused and two created, and with three
        // children and two friends the loop below hides the third.
        int childCount = 0;
        foreach(var id in UserSocialManager.Instance.SocialSave.FriendIDs)
        {
            GameObject goItem;
            if(selectFriendGrid.childCount > childCount)
            {
                goItem = selectFriendGrid.transform.GetChild(childCount).gameObject;
                goItem.SetActive(true);
            }
            else
            {
                goItem = Instantiate(selectFriendPrefab);
            }
            UIMailRequestItem ui = goItem.GetComponent<UIMailRequestItem>();
            TransformUtility.SetParent(goItem.transform, selectFriendGrid, false);
            ui.SetFriend(id);
                
            childCount ++;
        }

        while(selectFriendGrid.childCount > childCount)
        {
            Transform trans = selectFriendGrid.transform.GetChild(childCount);
            trans.gameObject.SetActive(false);
            childCount++;
        }
    }

    /// <summary>
    /// Sends one stamina request per ticked friend, saves the social data once afterward, then
    /// clears the selection and closes the panel.
    /// </summary>
    public void OnSendRequestStamina()
    {
        foreach(var id in selectFriendIds)
        {
            Singleton<NetworkHost>.Instance.RequestStamina(id);
        }
        UserSocialManager.Instance.SaveData();
        selectFriendIds.Clear();
        HidderRequestStaminaView();
    }

    public void HidderRequestStaminaView()
    {
        requestStaminaView.SetActive(false);
    }

    /// <summary>
    /// Adding an id already present or removing an absent one hits the assert and leaves the list
    /// unchanged, so the list never holds duplicates.
    /// </summary>
    public void ChangeSelectFriend(string friendItemId, bool bToAdd)
    {
        if (!selectFriendIds.Contains(friendItemId) && bToAdd == true)
        {
            selectFriendIds.Add(friendItemId);
        }
        else if(selectFriendIds.Contains(friendItemId) && bToAdd == false)
        {
            selectFriendIds.Remove(friendItemId);
        }
        else
        {
            GameDebug.Assert(false, "Friend selection has something wrong");
        }
    }

#endregion

    public void GotoMainMenu()
    {
        UILoadLevelManager.LoadMainMenu();
    }
}
