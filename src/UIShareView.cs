/*
 * Share popup for a completed level or a beaten friend. The setup methods fill the level text,
 * scores and images and report which page was shown. The share methods send the matching share
 * mode with the stored level id. Closing raises ShareFinishedEvent with mode None instead of
 * running the base close, and each ShareFinishedEvent received while enabled deactivates this
 * view's buttons.
 */
using UnityEngine;
using PelviRio;
using UnityEngine.UI;

public class ShareFinishedEvent : CitrusGameEvent
{
    /// <summary>
    /// Set to None by this view's Close.
    /// </summary>
    public FacebookShareMode mode;

    public ShareFinishedEvent(FacebookShareMode shareMode)
    {
        mode = shareMode;
    }
}

public class UIShareView : UIMoveAnimationView
{
    public Text levelInfo;
    public Sprite defaultSprite;
    public Image selfImage;
    public Image friendImage;
    public Text selfScore;
    public Text friendName;
    public Text friendScore;

    int levelId;
    /// <summary>
    /// Only the beaten-friend setup fills this; a level-complete share passes an empty name
    /// directly.
    /// </summary>
    string defeatFriendName = string.Empty;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnEnable()
    {
        CitrusEventManager.instance.AddListener<ShareFinishedEvent>(OnShareFinishedEvent);
    }

    private void OnDisable()
    {
        CitrusEventManager.instance.RemoveListener<ShareFinishedEvent>(OnShareFinishedEvent);
    }

    public void SetUpInformation(int id)
    {
        Singleton<BIUtility>.Instance.ShareContent("level_page");
        this.levelId = id;
        levelInfo.text = "Level " + id +" Completed!";
    }

    public void SetUpDefeatFriendInformation(int id)
    {
        Singleton<BIUtility>.Instance.ShareContent("friend_beaten_page");
        this.levelId = id;
        levelInfo.text = "Friend beaten at level " + id + " !";

        FriendScore friend = Singleton<RankUtility>.Instance.GetDefeatedFriendScore();
        defeatFriendName = friend.Name;

        friendName.text = defeatFriendName;
        friendScore.text = friend.Score;
        // Both images show defaultSprite until the NetworkHost coroutines replace them from the
        // friend's and the player's image URLs.
        friendImage.sprite = defaultSprite;
        Singleton<NetworkHost>.Instance.StartCoroutine(Singleton<NetworkHost>.Instance.UpdateImage(friend.Image, friendImage, FacebookID :friend.UDID));

        // The player's score is the saved score for the same level id.
        selfScore.text = UserDataManager.Instance.LevelDataSave.GetLevelScores(id).ToString();
        selfImage.sprite = defaultSprite;
        Singleton<NetworkHost>.Instance.StartCoroutine(Singleton<NetworkHost>.Instance.UpdateImage(UserStatusManager.Instance.GetIconUrl(), selfImage, true, UserStatusManager.Instance.GetCurrentUserFBId()));

    }

    public void ShareNewRecord()
    {
        Singleton<NetworkHost>.Instance.TryToShare(FacebookShareMode.PassLevel, levelId, 0, string.Empty);


        Singleton<BIUtility>.Instance.ShareContent("share_levels");
    }

    public void ShareDefeatFriend()
    {
        Singleton<NetworkHost>.Instance.TryToShare(FacebookShareMode.PassFriend, levelId, 0, defeatFriendName);

        Singleton<BIUtility>.Instance.ShareContent("share_friends_beaten");
    }

    public override void Close()
    {
        CitrusEventManager.instance.Raise(new ShareFinishedEvent(FacebookShareMode.None));
    }

    void OnShareFinishedEvent(ShareFinishedEvent e)
    {
        ToggleButtonActive(false);
    }
}
