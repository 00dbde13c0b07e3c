/*
 * Popup for unlocking the next world by stars, by friend help, or by spending item 1.
 * UpdateWithWorld fills one slot per helped friend from the social save, loads their pictures, and
 * shows the unlock text only when every slot is filled. A purchase without enough items sets the
 * diamond status and opens the diamond view; when that view's post-close event arrives, the
 * purchase is retried. Each successful route goes through UnlockLevel, whose flag stops PostClose
 * from resuming the main-menu window flow.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;

using PelviRio;

public class PurchaseUnlockEvent : CitrusGameEvent {
    public PurchaseUnlockEvent() { }
}

public class UIUnlockWorldView : UIMoveAnimationView {

    public GameObject AskText;
    public GameObject UnlockText;
    public Text UnlockPrice;

    /// <summary>
    /// The slot count is the number of helped friends needed to unlock.
    /// </summary>
    public List<UICurrentFriend> friendList = new List<UICurrentFriend>();

    private const float MinBarLength = 100f;

    private int worldIndex;
    private bool bEnoughHelpers;
    /// <summary>
    /// Read once in Start from game value 57; TryPurchase compares the item count against it.
    /// </summary>
    private int price;

    private bool bUnlockLevel;

    void Start() {
        price = GameValueManager.Instance.GetValue(57).Value;

        UnlockPrice.text = price.ToString();
    }

    void Update() {

    }

    void OnEnable() {
        CitrusEventManager.instance.AddListener<PurchaseUnlockEvent>(OnPurchaseUnlockEvent);
        CitrusEventManager.instance.AddListener<DiamondViewPostCloseEvent>(OnDiamondViewPostCloseEvent);

    }

    void OnDisable() {
        CitrusEventManager.instance.RemoveListener<PurchaseUnlockEvent>(OnPurchaseUnlockEvent);
        CitrusEventManager.instance.RemoveListener<DiamondViewPostCloseEvent>(OnDiamondViewPostCloseEvent);

    }

    private void OnPurchaseUnlockEvent(PurchaseUnlockEvent e) {
        BIUtility.Instance.UnlockWithType(BIUtility.BIUnlockType.ShopPurchase);
        UnlockLevel();
    }

    /// <summary>
    /// Retries the purchase after the diamond view closes; nothing happens if the count still falls
    /// short.
    /// </summary>
    private void OnDiamondViewPostCloseEvent(DiamondViewPostCloseEvent e) {
        TryPurchase();
    }

    public void UpdateWithWorld(int index) {
        // Reset on each call, so closing without an unlock resumes the menu flow.
        bUnlockLevel = false;

        worldIndex = index;

        var friendIDList = UserSocialManager.Instance.SocialSave.HelpedFriends;

        int totalHelper = 0;

        for (int i = 0; i < friendList.Count; i++) {
            // Slot i shows helped friend i. Helped friends beyond the slot count are ignored, and
            // unused slots show a question mark.
            if (i < friendIDList.Count) {
                string friendFBID = friendIDList[i];
                friendList[i].image.gameObject.SetActive(true);
                friendList[i].questionMark.gameObject.SetActive(false);
                totalHelper += 1;
                // The default image shows first. The real picture is fetched only if the friend is
                // found in CurrentFriendList, whose entries are dictionaries holding an id and
                // picture.data.url.
                friendList[i].image.sprite = friendList[i].defaultImage;
                object temp = UserSocialManager.Instance.SocialSave.CurrentFriendList.Find((object friend) => {
                    return (friend as Dictionary<string, object>)["id"] as string == friendFBID;
                });
                if (temp != null) {
                    Dictionary<string, object> friendData = temp as Dictionary<string, object>;
                    Dictionary<string, object> friendPicture = friendData["picture"] as Dictionary<string, object>;
                    Dictionary<string, object> pictureData = friendPicture["data"] as Dictionary<string, object>;
                    NetworkHost.Instance.StartCoroutine( NetworkHost.Instance.UpdateImage( pictureData["url"] as string, friendList[i].image, false, friendFBID));
                }

            }
            else {
                friendList[i].image.gameObject.SetActive(false);
                friendList[i].questionMark.gameObject.SetActive(true);
            }
        }

        // Example: with three slots and two helpers this is false, so the ask text shows; three or
        // more helpers fill every slot and give true.
        bEnoughHelpers = (totalHelper == friendList.Count);

        AskText.SetActive(!bEnoughHelpers);
        UnlockText.SetActive(bEnoughHelpers);


    }

    private void UnlockLevel() {
        bUnlockLevel = true;

        // Close runs before UnlockNextWorld, with bUnlockLevel already set so PostClose skips the
        // window flow.
        Close();
        GameMenuMain.Instance.UnlockNextWorld();
    }

    public void StarUnlock() {
        BIUtility.Instance.UnlockWithType(BIUtility.BIUnlockType.Star);
        UnlockLevel();
    }

    public void RequestFriendHelp() {
        // Without enough helpers, this asks friends when logged in to Facebook, and otherwise
        // starts a Facebook login with this world's index. With enough helpers, it unlocks
        // directly.
        if (!bEnoughHelpers) {
            if (FB.IsLoggedIn) {
                GameMenuMain.Instance.ShowFriendHelpView(UIFriendHelpView.FriendHelpMode.AskForUnlockWorld, worldIndex);
            }
            else {
                NetworkHost.Instance.LoginWithFB(FacebookLogInPlace.AskForUnlock, worldIndex);
            }
        }
        else {
            BIUtility.Instance.UnlockWithType(BIUtility.BIUnlockType.Help);
            UnlockLevel();
        }

    }

    public void UnlockByPurchase() {
        if (!TryPurchase()) {
            // On a shortfall, records unlock_level as the diamond status before opening the
            // diamond view.
            UserStatusManager.currentDiamondStatus = UserStatusManager.DiamondStatus.unlock_level;
            CitrusEventManager.instance.Raise(new ShowDiamondEvent(false));
        }

    }

    private bool TryPurchase() {
        int currentCount = UserItemManager.Instance.GetCount(1);
        // Example: a price of 30 with a count of 45 spends 30 and unlocks; a count of 20 returns
        // false and changes nothing.
        if (price <= currentCount) {
            UserItemManager.Instance.TryRemoveItem(1, price);
            CitrusEventManager.instance.Raise(new ResourceUpdateEvent());
            UnlockLevel();
            return true;
        }
        return false;
    }

    public void InactiveButtonPressed() {
        GameSoundManager.Instance.PlaySFX(GameSoundManager.Instance.defaultButtonInvalidSoundName);
    }

    public override void PostClose() {
        base.PostClose();

        // Resumes the main-menu window flow only when no unlock happened and the current scene is
        // the main menu.
        if(!bUnlockLevel && UnityScene.GetCurrentScene().CurrentSceneType == UnityScene.SceneType.GameMainMenu)
            GameMenuMain.Instance.StartCoroutine(GameMenuMain.Instance.crProcessWindowPostClose(false));
    }
}
