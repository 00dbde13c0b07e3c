/*
 * Level-end screen that shows stars, the level number, score popping, a 15-star progress bar and a
 * pack offer, then routes the player onward. SetWin stores the turntable reward and hides Next
 * while one is pending. UpdateStarInfo fills the bar and spawns the spin board once the animated
 * star count reaches the level's stars. Pressing Next runs crNextLevel. It first grants pending
 * weekly-card gems, then opens at most one follow-up prompt, or otherwise quits to the map and
 * sets whether to advance.
 */
using UnityEngine;
using System.Collections;
using PelviRio;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;
using Facebook.Unity;

public class UIPuzzleGameEnd : UIMoveAnimationView
{
    [SerializeField]
    GameObject Win;
    [SerializeField]
    GameObject Quit;
    [SerializeField]
    Button Next;
    public Text levelNum;
    public PoppingScore finalScore;
    [SerializeField]
    Animator StarAnimator;
    public List<RectTransform> locators;
    [SerializeField]
    Text StarText;
    public Text earning;
    public GameObject SpinBoard;
    int starCount;
    bool oldScore = false;
    [SerializeField]
    Button TreasureBoxButton;
    bool bShowShare = false;
    GameDataTurnTable currentReward;
    public GameObject packPrefab;
    public Transform bottomAnchor;
    public List<GameObject> barDots = new List<GameObject>();

    [SerializeField] private string SFXAppearName;
    [SerializeField] private string SFXOpenName;

    void Awake()
    {
        string themeType = UserStatusManager.Instance.GetCurrentThemeType();
        // The star prefab from Resources replaces the serialized animator and is placed as the
        // third child, which sets its UI draw order among its siblings.
        GameObject temp = Resources.Load<GameObject>("Classic/GameEndStar");
        GameObject tempView = GameObject.Instantiate(temp, enterAnimation.transform, false);
        tempView.transform.SetSiblingIndex(2);
        StarAnimator = tempView.GetComponent<Animator>();
    }

    void Start()
    {
        UpdateStarInfo(0, false);
    }

    public void OnPressNext()
    {
        // Buttons are disabled right away so a second press cannot start another crNextLevel.
        Next.GetComponent<DOTweenAnimation>().DORestart(true);
        ToggleButtonActive(false);

        // Runs on the scene object, because coroutines on this view would stop when it is
        // deactivated by Close inside the routine.
        UnityScene.GetCurrentScene().StartCoroutine(crNextLevel());
    }

    void OnEnable()
    {
        CitrusEventManager.instance.AddListener<UpdateStarInfoEvent>(OnUpdateStarInfoEvent);
    }

    void OnDisable()
    {
        CitrusEventManager.instance.RemoveListener<UpdateStarInfoEvent>(OnUpdateStarInfoEvent);
    }

    public void StartSpin()
    {
        Next.gameObject.SetActive(true);
        // Passing true counts the level's stars as already banked when the bar is filled.
        UpdateStarInfo(0, true);
    }

    public void SetWin(bool w, int score, GameDataTurnTable reward, int starNum, bool bOldScore)
    {
        oldScore = bOldScore;
        currentReward = reward;

        // With a pending reward, Next stays hidden until StartSpin shows it.
        Next.gameObject.SetActive(currentReward == null);

        Singleton<BIUtility>.Instance.CompleteGame(GameMain.Instance.Level.GameScore, GameMain.Instance.Level.GetStarsNum(), GameMain.Instance.nPlusFiveCount,
            GameMain.Instance.nHammerUseCount, GameMain.Instance.Level.PlayerRoundCounter, GameMain.Instance.fTotalIAP, GameMain.Instance.fTotalCoinCost, bOldScore);
        Singleton<NetworkHost>.Instance.StartCoroutine(Singleton<NetworkHost>.Instance.crUpdateTeamInfo());

        int currentLevel = UserStatusManager.Instance.GetLastVisitedLevel();
        levelNum.text = currentLevel.ToString();

        Win.SetActive(w);
        // A loss hides Next even when no reward is pending.
        if (!w)
        {
            Next.gameObject.SetActive(false);
        }
    }

    public override void Show()
    {
        base.Show();

        Singleton<AdsUtility>.Instance.HideBanner();

        ShowStars();

        Singleton<BIUtility>.Instance.UpdateProfile();

        int starPack = ((GameArrayManager.Instance.ArrayDic[ArrayType.StarPack] as GameDataArray).Value)[0];
        bool bOver = starPack <= UserStatusManager.Instance.GetClearedLevel();
        int index = UserStatusManager.Instance.FindNextValidPack();
        GameObject go = GameObject.Instantiate(packPrefab, bottomAnchor, false);
        UIPackCell cell = go.GetComponent<UIPackCell>();

        cell.Setup(index, true, null);
        cell.ResetNoAds();
        var holdId = 0;
        var imageUp = cell.GetComponent<UIImageUpdate>();
        // Packs with index below 6 use the special image update; both paths receive holdId 0.
        if(cell != null && cell.GetPackIndex() < 6) {
            imageUp.UpdateSpecialImage(holdId);
        }else {
            imageUp.UpdateImage(holdId);
        }
    }

    public override void Close()
    {
        // Returns early when already inactive, so the repeated Close calls in crNextLevel do
        // nothing after the first.
        if (!gameObject.activeSelf) return;

        base.Close();
        ToggleButtonActive(false);
    }

    public override void PostClose()
    {
        base.PostClose();
    }

    public void StartPoppingScore()
    {
        finalScore.StartPopping();
    }

    public override void PostShow()
    {
        base.PostShow();
        if (Win)
        {
            GameTutorialMain.Instance.CheckTutorialToggleFinishLevel(UserStatusManager.Instance.GetLastVisitedLevel());
            StartPoppingScore();
        }
    }

    void ShowStars()
    {
        // Maps 2 to Two and 3 to Three; every other count, including 0, triggers One.
        starCount = GameMain.Instance.Level.GetStarsNum();
        StarAnimator.GetComponent<UIStarSound>().SetStarCount(starCount);
        string starCountString = "One";

        if (starCount == 2)
        {
            starCountString = "Two";
        }
        else if (starCount == 3)
        {
            starCountString = "Three";
        }

        StarAnimator.SetTrigger(starCountString);

    }

    public void QuitLevel()
    {
        // CheckShare returns false here, so Quit(true) always runs before the advance flags are
        // set without a popup.
        if (!CheckShare())
        {
            GameMain.Instance.Quit(true);
        }
        CheckGoToNext(false);
    }

    public void ResetLevel()
    {
        // The reset is delayed 0.8 s while the view closes.
        Singleton<UnityTimer>.Instance.StartTimer(this, 0.8f, GameMain.Instance.ResetGame);
        Close();
    }

    public IEnumerator crNextLevel()
    {
        Singleton<AdsUtility>.Instance.UpdateBannerInfo();

        GameTutorialMain.Instance.CheckIsTutorialBtn((int)TutorialType.finishGameBtn);
        int currentLevel = UserStatusManager.Instance.GetClearedLevel();
        long day = GameUtility.CalculateTheDayAfterTick(UserStatusManager.Instance.GetWeeklyCardTick1(), UnbiasedTime.Instance.Now());
        long day2 = GameUtility.CalculateTheDayAfterTick(UserStatusManager.Instance.GetWeeklyCardTick2(), UnbiasedTime.Instance.Now());
        long days = UserStatusManager.Instance.GetWeeklyCardType()!= (int)WeekCardTpye.normal? day2: day;
        bool bHaveIAPProduct = Singleton<NetworkHost>.Instance.iapController != null && Singleton<NetworkHost>.Instance.iapController.GetProductById( UserStatusManager.Instance.GetWeeklyCardType()!=(int)WeekCardTpye.normal? "com.valvitix.weeklycard" : "com.valvitix.renewweeklycard" ) != null;

        // Each reward block closes the view and yields until it is inactive before granting
        // anything.
        if (UserStatusManager.Instance.GetSubscriptionInstantBonusTime() > 0) {
            Close();
            while (gameObject.activeSelf) {
                yield return null;
            }
            yield return GameMain.Instance.StartCoroutine(UserSocialManager.Instance.crExecuteWeeklyCardInstantReward());
        }

        // Card 1 pays 100 diamonds once when 1 to 7 days have passed and its status is 0. Example:
        // day 3 with status 0 grants the gems and sets status 1, so later passes skip it. The
        // routine then waits until the reward view is gone.
        if (day >= 1 && day <= 7 && UserStatusManager.Instance.GetWeeklyCardStatus1() == 0) {
            Close();
            while (gameObject.activeSelf) {
                yield return null; 
            }
            //add gems
            UserItemManager.Instance.AddItem((int)UserItemId.Diamond, 100);
            //really all over
            UserStatusManager.Instance.SetWeeklyCardStatus1(1);
            CitrusEventManager.instance.Raise(new ResourceUpdateEvent());
            CitrusEventManager.instance.Raise(new ShowCardRewardEvent((int)day));

            while (GameMain.Instance.HaveCardRewardView()) {
                yield return null; 
            }
        }

        // Second weekly card, with the same 1 to 7 day window and one-time status flag as the
        // first.
        if (day2 >= 1 && day2 <= 7 && UserStatusManager.Instance.GetWeeklyCardStatus2()== 0) {
            Close();
            while (gameObject.activeSelf) {
                yield return null; 
            }
            //add gems
            UserItemManager.Instance.AddItem((int)UserItemId.Diamond, 100);
            UserStatusManager.Instance.SetWeeklyCardStatus2(1);

            CitrusEventManager.instance.Raise(new ResourceUpdateEvent());
            CitrusEventManager.instance.Raise(new ShowCardRewardEvent((int)day2));

            while (GameMain.Instance.HaveCardRewardView()) {
                yield return null; 
            }
        }
        // Else-if chain: at most one prompt opens, each turning off the level-start ad and closing
        // this view; only the final branch quits and sets the advance flags.
        if (UserStatusManager.Instance.GetRatingTime() <= 0 && GameArrayManager.Instance.NeedRatingInLevel(currentLevel))
        {
            Singleton<AdsUtility>.Instance.bCanWatchLevelStart = false;
            Close();
            GameMain.Instance.StartCoroutine(GameMain.Instance.crRating());
        }
        else if (GameArrayManager.Instance.NeedStarterPackInLevel(currentLevel) && UserStatusManager.Instance.GetStarterPackTime() == 0)
        {
            Singleton<AdsUtility>.Instance.bCanWatchLevelStart = false;
            Close();
            GameMain.Instance.StartCoroutine(GameMain.Instance.crShowStarterPack());
        }
        else if (GameArrayManager.Instance.NeedFBInLevel(currentLevel) && !FB.IsLoggedIn && UserStatusManager.Instance.GetFacebookReward()==0 && !GameLevelManager.Instance.HaveSeenFBConnect)
        {
            GameLevelManager.Instance.HaveSeenFBConnect = true;
            Singleton<AdsUtility>.Instance.bCanWatchLevelStart = false;
            Close();
            GameMain.Instance.StartCoroutine(GameMain.Instance.crFBTrigger());
        }
        else if (UserStatusManager.Instance.GetFBLikeTime() <= 0 && GameArrayManager.Instance.NeedFBLikeInLevel(currentLevel))
        {
            Singleton<AdsUtility>.Instance.bCanWatchLevelStart = false;
            Close();
            GameMain.Instance.StartCoroutine(GameMain.Instance.crFBLiking());
        }
        else
        {
            if (!CheckShare())
            {
                GameMain.Instance.Quit(true);
            }
            CheckGoToNext(true);
            Singleton<BIUtility>.Instance.StartGame(1);
        }
    }

    /// <summary>
    /// Sets the flags only when the level just played is the highest cleared one and below the
    /// level count. An old score blocks both advancing and the popup. Example: visited 12, cleared
    /// 12, count 200, new score, popup requested gives both true. Visiting 5 with 12 cleared leaves
    /// them untouched.
    /// </summary>
    public void CheckGoToNext(bool bShowPopup)
    {
        int currentLevel = UserStatusManager.Instance.GetLastVisitedLevel();
        if (currentLevel == UserStatusManager.Instance.GetClearedLevel() && currentLevel < GameLevelManager.Instance.GetLevelCount())
        {
            GameLevelManager.Instance.GoToNextLevel = !oldScore;
            GameLevelManager.Instance.ShowPopup = bShowPopup && !oldScore;
        }
    }

    bool CheckShare()
    {
        return false;
    }

    public override bool IfShowOpenSound()
    {
        return false;
    }

    private int GetStarBeforeLevel()
    {
        return UserDataManager.Instance.LevelDataSave.GetLevelStarCount(0, GameLevelManager.Instance.GetLevelCount())-GameMain.Instance.Level.GetStarsNum();
    }

    void OnUpdateStarInfoEvent(UpdateStarInfoEvent e)
    {
        UpdateStarInfo(e.starCount, e.bPostTreasure);
    }

    /// <summary>
    /// Total stars over all levels form the bar base. Unless post-treasure, the current level's
    /// stars are subtracted, and then the animated starCount is added back. Example: total 40,
    /// level 3, not post-treasure gives rest 37, remainder 37 - 30 = 7, and with starCount 1 the
    /// label reads 8/15 and dots 0 to 7 light up.
    /// </summary>
    public void UpdateStarInfo(int starCount, bool isPostTeasure)
    {
        int curLevelStar = GameMain.Instance.Level.GetStarsNum();

        int starCountBeforeLevel = UserDataManager.Instance.LevelDataSave.GetLevelStarCount(0, GameLevelManager.Instance.GetLevelCount());
        int rest = isPostTeasure ? starCountBeforeLevel : starCountBeforeLevel - curLevelStar;

        int star = rest / 15;
        int FifthStar = (rest - 15 * star) + starCount;
        StarText.text = FifthStar.ToString() + "/15";
        for (int i = 0; i < barDots.Count; i++)
        {
            barDots[i].SetActive(i < FifthStar);
        }
            


        // The spin board appears when the animated count reaches the level's stars and a reward
        // exists; it receives this view and the reward id.
        if (starCount == curLevelStar && currentReward != null) {
            Singleton<GameSoundManager>.Instance.PlaySFX("Turntable_Appear");
            var view = GameObject.Instantiate(SpinBoard, enterAnimation.transform, false);
            view.GetComponent<UISpinGame>().SetupRewardIndex(currentReward.Id, this);
        }
    }
}
