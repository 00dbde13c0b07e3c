/*
 * A level button on the map. It shows the level number, earned stars, a top sprite, a highlight
 * ring for the current level, and a friend's avatar when a friend has reached the level. Refresh
 * binds it to a level id and redraws everything. A click opens the load view only for levels up to
 * one past the last cleared. While enabled, it listens for icon move start and finish events to
 * move the ring and play the unlock effect. From Start until destruction it also listens for
 * friend icon refreshes. Each frame it hides its children while its position is off screen
 * vertically.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using System.Collections.Generic;

using PelviRio;
using UnityEngine.UI;
public class GameLevel : MonoBehaviourEx
{
    public Transform numberText;
    public Image starsImg;
    public Image TopImg;
    public GameObject RewardAnimPrefab;
    public GameObject circleEffect;
    public GameObject unlockEffect;
    public GameObject friendProgress;
    public Image friendImage;
    [HideInInspector]
    public int Id = -1;
    GameDataMapReward rewardData;
    private const float TopGroupHalfHeight = 30f;
    void Awake()
    {
        // The click listener goes on the first Button found among this object and its children.
        this.GetComponentInChildren<Button>().onClick.AddListener(OnClick);
    }
    public void OnClick()
    {
        GameTutorialMain.Instance.CheckIsTutorialBtn(1);
        // A level is playable when Id <= cleared + 1: with 12 cleared, levels up to 13 open and 14
        // does not; a locked screen blocks all of them.
        if (Id <= UserStatusManager.Instance.GetClearedLevel() + 1 && !GameMenuMain.Instance.bLockScreen)
        {
            GameMenuMain.Instance.ShowLoadLevelView(this);
        }
    }
    void Start()
    {
        // Registered in Start and removed in OnDestroy, so this listener stays on while the button
        // is disabled, unlike the three in OnEnable.
        CitrusEventManager.instance.AddListener<RefreshFriendIcon>(OnRefreshFriendIcon);
    }
    void OnDestroy()
    {
        CitrusEventManager.instance.RemoveListener<RefreshFriendIcon>(OnRefreshFriendIcon);
    }
    void OnEnable()
    {
        unlockEffect.SetActive(false);
        CitrusEventManager.instance.AddListener<MapRewardCollectEvent>(OnMapRewardCollectEvent);
        CitrusEventManager.instance.AddListener<IconMoveFinishEvent>(OnIconMoveFinishEvent);
        CitrusEventManager.instance.AddListener<IconMoveStartEvent>(OnIconMoveStartEvent);
    }
    void OnDisable()
    {
        CitrusEventManager.instance.RemoveListener<MapRewardCollectEvent>(OnMapRewardCollectEvent);
        CitrusEventManager.instance.RemoveListener<IconMoveFinishEvent>(OnIconMoveFinishEvent);
        CitrusEventManager.instance.RemoveListener<IconMoveStartEvent>(OnIconMoveStartEvent);
    }
    void OnRefreshFriendIcon(RefreshFriendIcon e)
    {
        RefreshFriendProgress();
    }

    void RefreshFriendProgress()
    {
        // FriendProgress maps a level id to a friend key; the avatar URL is read from that
        // friend's picture, data, url entries.
        if (UserSocialManager.Instance.SocialSave.FriendProgress.ContainsKey(Id))
        {
            friendProgress.SetActive(true);
            var keyStr = UserSocialManager.Instance.SocialSave.FriendProgress[Id];        
            var friendDictionary = UserSocialManager.Instance.SocialSave.CurrentFriendDictionary;
            // When the key is missing from the friend dictionary, the marker is still shown but no
            // new image is requested.
            if(friendDictionary.ContainsKey(keyStr)){
                var f = friendDictionary[keyStr] as Dictionary<string, object>;
                var p = f["picture"] as Dictionary<string, object>;
                var d = p["data"] as Dictionary<string, object>;
                // The image coroutine runs on NetworkHost, so it is not tied to this button's
                // active state.
                Singleton<NetworkHost>.Instance.StartCoroutine(Singleton<NetworkHost>.Instance.UpdateImage(d["url"] as string, friendImage, false));
            }            
        }
        else
        {
            friendProgress.SetActive(false);
        }
    }

    void Update()
    {
        // Shows children only when the screen y is strictly between 0 and Screen.height; x is not
        // tested. The children are toggled rather than this object, so Update keeps running.
        Vector3 loc = Camera.main.WorldToScreenPoint(this.transform.position);
        bool show = loc.y > 0 && loc.y < Screen.height;
        for (int i = 0; i < this.transform.childCount; i++)
        {
            var child = transform.GetChild(i);
            child.gameObject.SetActive(show);
        }
    }

    public void ShowMapReward()
    {
        if (GameMenuMain.Instance.bLockScreen)
        {
            return;
        }
        GameTutorialMain.Instance.CheckIsTutorialBtn(1);
        // Needs reward data with at least one content entry; the first entry's item type picks the
        // chest view or the plain message.
        if (rewardData != null && rewardData.mapReward.Content.Count > 0)
        {
            if (GameItemManager.Instance.GetItem(rewardData.mapReward.Content[0]).Type == (int)ItemType.Chest)
            {
                GameMenuMain.Instance.ShowMapRewardView(Id);
            }
            else
            {
                GameMenuMain.Instance.ShowMessage("Map_Reward_Des");
            }
        }
    }

    void OnMapRewardCollectEvent(MapRewardCollectEvent e)
    {
    }

    public void Refresh(int levelId)
    {
        this.Id = levelId;

        int clearedLevel = UserStatusManager.Instance.GetClearedLevel();
        // Ring rule: while GoToNextLevel or an unlock is pending, it sits on the cleared level;
        // otherwise on the next one. With 7 cleared, that is level 7 or level 8.
        bool needUnlock = GameMenuMain.Instance.NeedUnlockEnteringMap(clearedLevel);

        // Fade geffect light
        if (GameLevelManager.Instance.GoToNextLevel || needUnlock)
        {
            if (Id == clearedLevel)
            {
                circleEffect.SetActive(true);
            }
            else
            {
                circleEffect.SetActive(false);
            }
        }
        else
        {
            if (Id == clearedLevel + 1)
            {
                circleEffect.SetActive(true);
            }
            else
            {
                circleEffect.SetActive(false);
            }
        }
        TopImg.sprite = GameMenuMain.Instance.GetLevelSprite(levelId);
        TopImg.SetNativeSize();
        AddLevelNumAndStars();
        RefreshFriendProgress();

    }
    public void OnIconMoveFinishEvent(IconMoveFinishEvent e)
    {
        // On move finish the ring moves to cleared + 1 and is turned off on the cleared level;
        // other levels keep their state.
        int clearedLevel = UserStatusManager.Instance.GetClearedLevel();
        if (Id == clearedLevel + 1)
        {
            circleEffect.SetActive(true);
        }
        else if (Id == clearedLevel)
        {
            circleEffect.SetActive(false);
        }
    }
    public void OnIconMoveStartEvent(IconMoveStartEvent e)
    {
        int clearedLevel = UserStatusManager.Instance.GetClearedLevel();
        // The next level plays the unlock effect for 1.5 seconds and clears GoToNextLevel, so
        // later Refresh calls use the normal ring rule.
        if (Id == clearedLevel + 1)
        {
            unlockEffect.SetActive(true);
            UnityTimer.Start(this, 1.5f, delegate
            {
                unlockEffect.SetActive(false);
            });
            GameLevelManager.Instance.GoToNextLevel = false;
            TopImg.sprite = GameMenuMain.Instance.GetLevelSprite(Id);
        }
    }

    public void UpdateTopGroup()
    {
 
    }

    protected void AddLevelNumAndStars()
    {
        numberText.GetComponent<Text>().text = Id.ToString();
        Shadow shadow = (numberText.GetComponent<Shadow>() as Shadow);
        // Cleared levels show the saved star sprite, or none at zero stars, over a green number
        // shadow; later levels get a gray shadow and no stars.
        if (Id <= UserStatusManager.Instance.GetClearedLevel())
        {
            // Levels is Reached
            int starNum = UserDataManager.Instance.LevelDataSave.GetLevelStarNum(Id);
            if (starNum > 0)
            {
                starsImg.enabled = true;
                starsImg.sprite = GameMenuMain.Instance.GetlevelStarSprite(starNum);
                starsImg.SetNativeSize();
            }
            else
            {
                starsImg.enabled = false;
            }
            shadow.effectColor = new Color(0.16f, 0.52f, 0.17f);
        }
        else
        {
            // Levels Not Reached
            starsImg.enabled = false;
            shadow.effectColor = new Color(0.29f, 0.29f, 0.29f);
        }
    }

    public float PlayLevelRewardAnimation()
    {
        return 0.0f;
    }
}
