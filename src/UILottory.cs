/*
 * Runs the claw-machine draw screen. OnEnable subscribes to events, sets up the view and blocks
 * the buttons for one second. SetUpView starts two self-restarting coroutines: one refreshes the
 * free-draw button every half second, and one advances the shown pet after ten seconds. A paid
 * draw starts from StartLottoryPaid; a free draw starts from StartLottoryFree, which shows a
 * rewarded ad, and the draw itself runs on ClawMachineVideoEvent. StartLottory grants rewards and
 * plays the animator, and ResetLottoryEvent brings the buttons back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using PelviRio;

/// <summary>
/// Handled by OnResetLottoryEvent, which restores the button group and resets the animator.
/// </summary>
public class ResetLottoryEvent : CitrusGameEvent { }
/// <summary>
/// Handled by OnClawMachineVideoEvent, which runs a free draw.
/// </summary>
public class ClawMachineVideoEvent : CitrusGameEvent { }

public class UILottory : MonoBehaviour {
    public Animator anim;
    public Text PriceLabel;
    public Text CurrentDiamond;
    public GameObject FreeButton;
    public GameObject PaidButton;
    public GameObject DescGroup;
    public GameObject AllGroup;
    public GameObject TextGroup;
    /// <summary>
    /// ToggleButtons blocks these by switching each Button component's enabled flag, without hiding
    /// them.
    /// </summary>
    public List<Button> Buttons;
    public GameObject NonFreeGroup;
    public GameObject FreeGroup;
    public GameObject Hand;
    public Text WaitingTime;
    public List<RectTransform> locators;
    public string SmallClipName;
    public string LargeClipName;

    //char display
    public GameObject charAnchor;
    public Text charName;
    public Text charDesc;
    public Button leftArrow;
    public Button rightArrow;

    public Sprite BigPackageSprite;
    public Sprite SkillPackageSprite;
    public Sprite ItemPackageSprite;
    public Sprite DiamondPackageSprite;
    public Image PackageImage;

    /// <summary>
    /// -1 marks the price as not yet read. SetUpView reads it once and keeps it for later enables.
    /// </summary>
    private int cost = -1;
    /// <summary>
    /// The shown pet id, which crMoveChar's wrap keeps in the range 1 to the pet count.
    /// </summary>
    private int currentCharId;
    private GameObject currentChar;
    /// <summary>
    /// Holds the outgoing pet only during a slide. crMoveChar despawns it and then resets it to
    /// null.
    /// </summary>
    private GameObject previousChar;
    /// <summary>
    /// Set when a paid draw lacked diamonds and opened the diamond view, so that closing the view
    /// retries the draw once.
    /// </summary>
    private bool bPendingPurchase;

    //tutorial
    private bool bShouldShowTutor;
    /// <summary>
    /// bShouldShowTutor makes the first draw of a tutorial visit free and fixed, and is cleared
    /// after that draw. This flag keeps the visit's tutorial state for the hand hint and IsInTutor.
    /// </summary>
    private bool bIsInTutorThisEntry;

    //timer
    private bool bAvailableInTime;

    void Update() {

    }

    void OnEnable() {
        CitrusEventManager.instance.AddListener<ResetLottoryEvent>(OnResetLottoryEvent);
        CitrusEventManager.instance.AddListener<ResourceUpdateEvent>(OnResourceUpdateEvent);
        CitrusEventManager.instance.AddListener<DiamondViewPostCloseEvent>(OnDiamondViewPostCloseEvent);
        CitrusEventManager.instance.AddListener<ClawMachineVideoEvent>(OnClawMachineVideoEvent);

        // Tutorial entry 53 below 1 makes this visit a tutorial visit.
        bShouldShowTutor = UserStatusManager.Instance.GetTutorials()[53] < 1;
        bIsInTutorThisEntry = bShouldShowTutor;

        SetUpView();
        // Buttons stay blocked for one second, then re-enable, and the tutorial check runs.
        ToggleButtons(false);
        UnityTimer.Start(this, 1f, delegate {
            ToggleButtons(true);
            GameTutorialMain.Instance.CheckTutorialLottory(UserStatusManager.Instance.GetClearedLevel());
        });
    }

    void OnDisable() {
        CitrusEventManager.instance.RemoveListener<ResetLottoryEvent>(OnResetLottoryEvent);
        CitrusEventManager.instance.RemoveListener<ResourceUpdateEvent>(OnResourceUpdateEvent);
        CitrusEventManager.instance.RemoveListener<DiamondViewPostCloseEvent>(OnDiamondViewPostCloseEvent);
        CitrusEventManager.instance.RemoveListener<ClawMachineVideoEvent>(OnClawMachineVideoEvent);

        //remove char
        PoolManager.Despawn(currentChar.transform);
        if(previousChar != null) {
            PoolManager.Despawn(previousChar.transform);
        }
    }

    public void SetUpView() {
        ToggleButtonGroup(true);
        ResetAnim();
        // Only the first call reads the value, because cost starts at -1.
        if(cost <= 0) {
            cost = GameValueManager.Instance.GetValue(65).Value;
        }
        PriceLabel.text = cost.ToString();
        SetDiamond();

        //setup char
        currentCharId = Random.Range(1, GameSkillManager.Instance.GetPetCount() + 1);
        SetupChar(currentCharId);
        SetupCharText(currentCharId);

        // CharMoveLeft and CharMoveRight stop every coroutine and restart only this one.
        // crMoveChar re-arms the auto-move timer itself.
        StartCoroutine(this.UpdateAdsGroup());

        //setup auto timer
        StartCoroutine(this.crAutoMoveChar());
    }

    public void CloseView() {
        GameTutorialMain.Instance.CheckIsTutorialBtn(1);

        ToggleButtons(false);
        UnityScene.GetCurrentSceneWithCommonPopups().ShowLottoryView(false);
    }

    public void StartLottoryPaid(bool bShowPopup = true) {
        GameTutorialMain.Instance.CheckIsTutorialBtn(1);

        int numDiamond = UserItemManager.Instance.GetCount(1);
        // In the tutorial no diamonds are taken, and the draw goes ahead.
        if(bShouldShowTutor) { }
        else if(numDiamond >= cost) {
            UserItemManager.Instance.TryRemoveItem(1, cost);
        }
        //not enough diamond
        else {
            // Only the first shortfall opens the diamond view. The retry from
            // OnDiamondViewPostCloseEvent passes false, so a second shortfall returns quietly.
            if(bShowPopup) {
                bPendingPurchase = true;
                CitrusEventManager.instance.Raise(new ShowDiamondEvent(false));
            }
            return;
        }

        this.StartLottory(GameLottoryManager.LottoryType.Paid);
    }

    /// <summary>
    /// The ad result is not awaited here; the draw runs later in OnClawMachineVideoEvent.
    /// </summary>
    public void StartLottoryFree() {
        if(!bAvailableInTime) {
            return;
        }

        //no rewarded
        if(!Singleton<AdsUtility>.Instance.HaveRewarded()) {
            CitrusEventManager.instance.Raise(new ShowMessageEvent("No_Ads_Available", null));
            return;
        }

        //reset timer
        UserStatusManager.Instance.SetClawMachinePopup(0L);

        //change free count
        int freeCount = UserStatusManager.Instance.GetFreeClawCount();
        // The popup value, the free count and the stored time all change before the ad is shown,
        // whatever the ad's outcome.
        UserStatusManager.Instance.SetFreeClawCount(freeCount + 1);

        //generate next free event's ticks
        System.DateTime ticks = UnbiasedTime.Instance.Now();
        UserStatusManager.Instance.SetClawMachineTicks(ticks.Ticks);

        Singleton<AdsUtility>.Instance.ShowRewarded(AdsUtility.AdLocation.ClawMachine);
    }

    private void StartLottory(GameLottoryManager.LottoryType type) {
        //play anim
        ResetAnim();

        //hide buttons. affect UI
        ToggleButtonGroup(false);

        //play claw anim 
        GameDataLottory result = null;

        if(!bShouldShowTutor) {
            result = GameLottoryManager.Instance.StartLottory(type, true);
        }
        else {
            // The tutorial always draws the first entry of LottoryDic instead of a random result.
            result = GameLottoryManager.Instance.LottoryDic[0] as GameDataLottory;
        }

        //BI
        if(type == GameLottoryManager.LottoryType.Paid) {
            Singleton<BIUtility>.Instance.HaveLottoryPaid(result.Id, bShouldShowTutor);
        }
        else if(type == GameLottoryManager.LottoryType.Free) {
            //free from popup or default
            if(UnityScene.GetCurrentScene().CurrentSceneType == UnityScene.SceneType.GameMainMenu
                && GameMenuMain.Instance.bPressClawMachinePopup) {
                Singleton<BIUtility>.Instance.WatchLottoryAds(result.Id, "popup_window");
                GameDebug.Log("start free lottory from popup");
            }
            else {
                Singleton<BIUtility>.Instance.WatchLottoryAds(result.Id, "default");
                GameDebug.Log("start free lottory from default");
            }
        }

        // The reward id is stored before any item is granted.
        UserStatusManager.Instance.SetUnfinishedClawRewardId(result.Id);

        //reward logic
        int skinCoins = 0;
        int specialGet = 0;
        // realAdd is what duplicates are worth in skin coins; specialGet keeps the one kind seen,
        // or 4 as soon as two different kinds appear.
        for(int i = 0; i < result.RewardContent.Count; ++i) {
            int tempGet = 0;
            // Example: tempGet values 2, 0, 2 leave specialGet at 2, while 2 followed by 3 sets it
            // to 4. The return values add up in skinCoins.
            int realAdd = UserItemManager.Instance.TryToExchangeOrAdd(result.RewardContent[i], result.RewardNumber[i], out tempGet);
            if(tempGet != 0) {
                if(specialGet == 0) {
                    specialGet = tempGet;
                }
                else if(specialGet != tempGet) {
                    specialGet = 4;
                }
            }
            skinCoins += realAdd;
        }
        // Exchanged skin coins are not granted in the tutorial, and the popup values are written
        // only when some were granted.
        if(skinCoins > 0 && !bShouldShowTutor) {
            UserItemManager.Instance.AddItem(UserItemManager.skinCoinId, skinCoins);

            //add for pop up text
            UserStatusManager.Instance.SetDuplicateItemExchange(skinCoins);
            UserStatusManager.Instance.SetDuplicateItemType(specialGet);
        }

        //update every resources
        CitrusEventManager.instance.Raise(new ResourceUpdateEvent());

        //set anim reward type
        if(result.RewardType == 1) {
            Singleton<GameSoundManager>.Instance.PlaySFX(LargeClipName);
            anim.SetTrigger("Big");
        }
        else {
            Singleton<GameSoundManager>.Instance.PlaySFX(SmallClipName);
            if(result.RewardType == 2) {
                PackageImage.sprite = SkillPackageSprite;
            }
            else if(result.RewardType == 3) {
                PackageImage.sprite = ItemPackageSprite;
            }
            else if(result.RewardType == 4) {
                PackageImage.sprite = DiamondPackageSprite;
            }
            else {
                PackageImage.sprite = BigPackageSprite;
            }
            PackageImage.SetNativeSize();
            anim.SetTrigger("Small");
        }

        // Only the first draw of a tutorial visit is fixed; bIsInTutorThisEntry stays set
        // afterwards.
        bShouldShowTutor = false;
    }

    /// <summary>
    /// called by animator event
    /// </summary>
    public void ResetAnim() {
        anim.SetTrigger("Reset");
    }

    public void ShowOverview() {
        UnityScene.GetCurrentSceneWithCommonPopups().ShowLottoryPreviewView();
    }

    public void ShowDiamond() {
        CitrusEventManager.instance.Raise(new ShowDiamondEvent(false));
    }

    /// <summary>
    /// call by animator event
    /// </summary>
    /// <param name="e"></param>
    private void OnResetLottoryEvent(ResetLottoryEvent e) {
        // Brings back the buttons that StartLottory hid.
        ToggleButtonGroup(true);
        ResetAnim();
    }

    private void ToggleButtons(bool bOn) {
        for(int i = 0; i < Buttons.Count; ++i) {
            Buttons[i].enabled = bOn;
        }
    }

    private void SetDiamond() {
        int numDiamond = UserItemManager.Instance.GetCount(1);

        CurrentDiamond.text = GameUtility.TransformToShorterForm(numDiamond);
    }

    #region Event
    private void OnResourceUpdateEvent(ResourceUpdateEvent e) {
        SetDiamond();
    }

    private void OnDiamondViewPostCloseEvent(DiamondViewPostCloseEvent e) {
        // Runs on every diamond-view close, and the flag is cleared either way.
        if(bPendingPurchase) {
            this.StartLottoryPaid(false);
        }
        bPendingPurchase = false;
    }

    private void OnClawMachineVideoEvent(ClawMachineVideoEvent e) {
        this.StartLottory(GameLottoryManager.LottoryType.Free);
    }

    IEnumerator UpdateAdsGroup() {
        // The free button needs machines left and a non-tutorial visit. It is also hidden when the
        // wait is over but no rewarded ad is loaded.
        bool bHaveAds = GameLottoryManager.ClawMachineLeft() > 0 && !bShouldShowTutor;
        System.DateTime nextTime = GameLottoryManager.NextClawMachineSeconds();
        // Availability holds once nextTime is not later than now; StartLottoryFree refuses
        // otherwise.
        bAvailableInTime = nextTime.CompareTo(UnbiasedTime.Instance.Now()) <= 0;

        //if no ads video, button show diamond, not in tutor and have ads
        if(bHaveAds) {
            if(bAvailableInTime && !Singleton<AdsUtility>.Instance.HaveRewarded()) {
                bHaveAds = false;
            }
        }
        FreeButton.SetActive(bHaveAds);
        TextGroup.SetActive(bHaveAds);

        if(bHaveAds) {
            //not available, not tutor
            Hand.SetActive(bAvailableInTime && !bIsInTutorThisEntry);

            if(bAvailableInTime) {
                WaitingTime.text = "Free";
            }
            else {
                System.TimeSpan diffTime = nextTime - UnbiasedTime.Instance.Now();
                // Only the Minutes and Seconds parts are shown, so 4 minutes 7 seconds reads
                // "04:07".
                WaitingTime.text = string.Format("{0:00}", diffTime.Minutes) + ":" + string.Format("{0:00}", diffTime.Seconds);
            }
        }

        // When the free button shows, the paid button moves to x -232.5 beside it; otherwise it
        // centres at x 0.
        PaidButton.transform.localPosition = new Vector3(bHaveAds ? -232.5f : 0f, -608.2f, 0f);

        // Reruns every half second until stopped.
        yield return new WaitForSeconds(0.5f);
        StartCoroutine(this.UpdateAdsGroup());
    }
    #endregion Event

    #region helper
    private void ToggleButtonGroup(bool bShow) {
        AllGroup.SetActive(bShow);
        PaidButton.SetActive(bShow);
        if(bShow) {
            bool b = bShouldShowTutor;
            // FreeGroup shows only during the tutorial. When hiding, both subgroups keep their
            // last state.
            FreeGroup.SetActive(b);
            NonFreeGroup.SetActive(!b);
        }
    }
    #endregion Private

    #region Public
    public bool IsInTutor() {
        // False whenever the object is inactive, even if this visit began in the tutorial.
        return gameObject.activeSelf && bIsInTutorThisEntry;
    }
    #endregion Public

    #region Char
    public void CharMoveLeft() {
        // Stopping every coroutine cancels a running slide and the auto-move timer, and the ads
        // refresh restarts at once. This button moves forward, with bForward set to true.
        StopAllCoroutines();
        StartCoroutine(this.UpdateAdsGroup());

        StartCoroutine(this.crMoveChar(true));
    }

    public void CharMoveRight() {
        StopAllCoroutines();
        StartCoroutine(this.UpdateAdsGroup());

        StartCoroutine(this.crMoveChar(false));
    }

    private void SetupChar(int charId) {
        currentChar = PoolManager.Spawn(
            GameSkillManager.Instance.GetCharPrefabNameById(charId), Vector3.zero, Quaternion.identity).gameObject;
        // Passing false keeps the pooled object's local values relative to the anchor.
        currentChar.transform.SetParent(charAnchor.transform, false);
        currentChar.transform.localScale = Vector3.one;
    }

    private void SetupCharText(int charId) {
        GameDataCharacterAlly data = GameSkillManager.Instance.LoadAlly(charId);
        charName.text = I2.Loc.ScriptLocalization.Get(data.Name);
        // The description comes from the pet's first skill, so SkillId needs at least one entry.
        GameDataSkill skill = GameSkillManager.Instance.LoadSkill(data.SkillId[0]);
        charDesc.text = I2.Loc.ScriptLocalization.Get(skill.Desc);
    }

    IEnumerator crAutoMoveChar() {
        // After ten seconds without a move, the carousel advances one pet.
        yield return new WaitForSeconds(10.0f);
        yield return StartCoroutine(this.crMoveChar(true));
    }

    IEnumerator crMoveChar(bool bForward) {
        if(bForward) {
            currentCharId++;
        }
        else {
            currentCharId--;
        }
        int totalPet = GameSkillManager.Instance.GetPetCount();
        // Wraps the id into the range 1 to totalPet. With 5 pets, 6 becomes 1 and 0 becomes 5.
        currentCharId = ((currentCharId + totalPet - 1) % totalPet) + 1;

        // The arrows stay blocked while two pets are on screen.
        ToggleArrows(false);
        previousChar = currentChar;
        SetupChar(currentCharId);

        if(bForward) {
            // A forward slide brings the new pet in from -1 and pushes the old one to +1; a
            // backward slide mirrors this.
            currentChar.transform.localPosition = new Vector3(-1.0f, 0f, 0f);

            //must wait setup next frame because this unitypackage doesn't fully load behaviour
            yield return null;

            currentChar.transform.DOLocalMoveX(0, 1.0f);
            previousChar.transform.DOLocalMoveX(1.0f, 1.0f);
        }
        else {
            currentChar.transform.localPosition = new Vector3(1.0f, 0f, 0f);

            //must wait setup next frame because this unitypackage doesn't fully load behaviour
            yield return null;

            currentChar.transform.DOLocalMoveX(0, 1.0f);
            previousChar.transform.DOLocalMoveX(-1.0f, 1.0f);
        }

        // Waits out the one-second tweens before selecting the new pet and despawning the old one.
        yield return new WaitForSeconds(1.0f);
        currentChar.GetComponent<CharacterAnimControll>().DoSelected();
        SetupCharText(currentCharId);
        PoolManager.Despawn(previousChar.transform);
        previousChar = null;

        ToggleArrows(true);
        // Every move re-arms the ten-second auto move.
        StartCoroutine(this.crAutoMoveChar());
    }

    private void ToggleArrows(bool bOn) {
        leftArrow.enabled = bOn;
        rightArrow.enabled = bOn;
    }
    #endregion Char
}
