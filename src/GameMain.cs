using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PelviRio;
using DG.Tweening;

/// <summary>
/// Root of the "PuzzleGame" scene. It runs one level: builds the board for the level last visited,
/// turns taps into pops, counts score, moves and goals, and ends the level with the win or fail
/// views. The level is restarted by loading the scene again.
/// </summary>
public class GameMain : UnitySceneWithCommonPopups
{
    #region Types
    /// <summary>
    /// Stored as ints in the level data, so values are only ever appended.
    /// </summary>
    public enum TargetType
    {
        None,
        Blue,
        AutoBlue,
        Red,
        AutoRed,
        Yellow,
        AutoYellow,
        Orange,
        AutoOrange,
        Purple,
        AutoPurple,
        Green,
        AutoGreen,
        AutoUniversal,
        Spice,
        Spice2,
        Spice3,
        Spice4,
        Egg,
        ColorBalloon,
        PropBlocker,
        WrappedCombo,
        Cake,
        Dirty,
        Ice,
        Chocolate,
        Pig,
        ColoredCake,
        Calabash,
        Mole,
        Elephant,
        Plant,
        EggHouse,
        MagicBall,
        Jam,
        ItemHV,
        ItemArea,
        ItemAll,
        LockedPig,
        SnowMan,
        TargetRocket,
        Owl,
        DropCake,
        Balloon,
        Sun,
        Amber,
        Airplane,
        Honey,
    }

    /// <summary>
    /// Move indexes PuzzleGameLevel.LimitCounter, so it must stay 0.
    /// </summary>
    public enum LimitType
    {
        None = -1,
        Move = 0,
    }

    /// <summary>
    /// Locked: input is shut while the level starts, a shuffle or a booster runs, or a tutorial
    /// step shows.
    /// </summary>
    public enum GameState
    {
        Locked,
        Running,
        Picking,
        Ending,
        LastBonusStart,
        InLastBouns,
        GameOver,
    }

    public enum SubLevelBonusType
    {
        None,
    }

    public enum SceneInstanceID
    {
        Puzzle = 0,
    }

    /// <summary>
    /// Booster or skill waiting for the player to tap a piece.
    /// </summary>
    public interface ScreenPicker
    {
        /// <summary>
        /// False when the piece is no target; picking then goes on.
        /// </summary>
        bool OnPickNode(PuzzleNodeInstance node);

        bool DarkOnPanOrNode();
    }

    /// <summary>
    /// Raised when a level is set up.
    /// </summary>
    public class GameResetEvent : CitrusGameEvent
    {
    }

    /// <summary>
    /// Raised when a level is set up, after the start boosters have been read.
    /// </summary>
    public class GameStartEvent : CitrusGameEvent
    {
    }
    #endregion

    private static GameMain sSelf;
    public static GameMain Instance
    {
        get
        {
            if (sSelf == null)
            {
                sSelf = GameObject.FindObjectOfType<GameMain>();
            }
            return sSelf;
        }
    }

    #region Scene Objects
    [SerializeField]
    private GamePuzzleScene GameScene;

    public UIPuzzleHub puzzleHub;
    public UIPuzzleGameEnd PuzzleGameEndUI;
    public UIBattleItemView battleItemView;
    public UILottory LottoryView;
    public UILoadLevelView LoadLevelView;
    public UIPuzzlePallete UIPallete;
    public UIPlayerAdmire PlayerAdmire;
    public UIAllyCD AllyCD;
    [HideInInspector]
    public PuzzleStarsAndSocre puzzleStars;

    [SerializeField]
    private UIGameTargeting GameTargeting;
    [SerializeField]
    private UIPlusStepView PlusStepView;
    [SerializeField]
    private UIFailView FailView;
    [SerializeField]
    private UIPuzzleGamePause PauseView;
    [SerializeField]
    private UISettingView LeaveConfirmationView;
    [SerializeField]
    private UISunflowerWinView SunflowerWinView;
    [SerializeField]
    private UISunflowerFailView SunflowerFailView;
    [SerializeField]
    private UIChickWinView ChickWinView;
    [SerializeField]
    private UIChickFailView ChickFailView;

    /// <summary>
    /// Goal counter prefabs, one per PuzzleCounter.PuzzleCounterType backing shape.
    /// </summary>
    [SerializeField]
    private List<GameObject> CounterPrefabs;
    [SerializeField]
    private GameObject PickingMask;
    [SerializeField]
    private GameObject GlobalMask;
    #endregion

    #region Layers
    /// <summary>
    /// One child per board row; nodes sit in the row of their cell.
    /// </summary>
    public GameObject NodeMask;
    public Transform NodeUpperLayer;
    public Transform NodeMidLayer;
    public Transform PanLayer;
    public Transform PanUpperLayer;
    public Transform UltraTopLayer;
    public Transform MenuPopUpLayer;
    /// <summary>
    /// Effects go to the layer in PopEffLayers named like the effect, else to PopEffLayer.
    /// </summary>
    [SerializeField]
    private Transform PopEffLayer;
    [SerializeField]
    private List<Transform> PopEffLayers;
    #endregion

    #region Tuning
    public float NodeDropAcc = 3000f;
    public float NodeDropMaxVel = 1500f;
    public float NodeStartVel = 300f;
    public float ShuffleDitherDelay = 1f;
    public float MergingItemDuration = 0.3f;
    public AnimationCurve MergingItem = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
    public AnimationCurve MergeCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
    /// <summary>
    /// Hop of a landed piece: up and back.
    /// </summary>
    public AnimationCurve NodeSqueezing = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, 1f), new Keyframe(1f, 0f));
    [SerializeField]
    private AnimationCurve FlyingCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
    [SerializeField]
    private float FlyingDuration = 0.8f;
    [SerializeField]
    private float LastBonusDelay = 1.5f;
    [SerializeField]
    private float LastBonusStepDelay = 0.2f;
    /// <summary>
    /// Collection pieces skipped in a row before one is forced onto the board.
    /// </summary>
    public int PandaTolerance = 3;
    public bool Force99Move;

    public string SFXNodeDropDoneName;
    public string SFXItemMergeName;
    public string ComposintSFXName;
    public string SFXComboJumpingName;
    public string SFXCharaSkillClickedName;
    public string SFXCharaSkillCancelName;
    [SerializeField]
    private string SFXBeltName;
    [SerializeField]
    private string SFXLandName;
    [SerializeField]
    private string SFXLoseName;
    /// <summary>
    /// By combo index; later combos repeat the last.
    /// </summary>
    [SerializeField]
    private List<string> SFXComboNames;
    #endregion

    #region Statistics
    [HideInInspector]
    public int nPlusFiveCount = 0;
    [HideInInspector]
    public int nHammerUseCount = 0;
    [HideInInspector]
    public float fTotalIAP = 0f;
    [HideInInspector]
    public float fTotalCoinCost = 0f;
    [HideInInspector]
    public bool bEarlyQuit = false;
    [HideInInspector]
    public bool bRefuseRestoreByAd = false;
    private int mBattleItemUseCount = 0;
    private int mPaidPlusFiveCount = 0;

    /// <summary>
    /// The free hammer earned by an ad lasts until it is used, in this level or a later one.
    /// </summary>
    public bool bFreeHammer
    {
        get
        {
            return GameLevelManager.Instance.FreeHammer;
        }
        set
        {
            GameLevelManager.Instance.FreeHammer = value;
        }
    }
    #endregion

    private PuzzleGameLevel mLevel;
    private GameState mState = GameState.Locked;
    private ScreenPicker mPicker;
    private PuzzleNodeInstance mPointerDownNode;
    private int mFlyingNodeCount = 0;
    private bool mPaused = false;
    private CharacterAnimControll mPet;
    private List<PuzzleCounter> mCounters = new List<PuzzleCounter>();
    private List<PuzzleNodeInstance.NodeKey> mStartBoosts = new List<PuzzleNodeInstance.NodeKey>();

    public PuzzleGameLevel Level
    {
        get
        {
            return mLevel;
        }
    }

    /// <summary>
    /// Turning to GameOver hides the HUD bottom; its animation then calls ShowGameFail.
    /// </summary>
    public GameState State
    {
        get
        {
            return mState;
        }
        set
        {
            if (value == GameState.GameOver && mState != GameState.GameOver)
            {
                CitrusEventManager.instance.Raise(new PuzzleOverlayShowEvent(false, false, true, false));
            }
            mState = value;
        }
    }

    #region Popup Object
    GameObject _commonPopupView;
    GameObject CommonPopupView
    {
        get
        {
            if (_commonPopupView == null || !PoolBoss.IsActive(_commonPopupView))
            {
                GameObject go = PoolManager.Spawn("CommonPopUpView", Vector3.zero, Quaternion.identity).gameObject;
                _commonPopupView = go;
                TransformUtility.SetParent(go.transform, MenuPopUpLayer, false);
            }
            return _commonPopupView;
        }
    }

    GameObject _confirmationView;
    GameObject ConfirmationView
    {
        get
        {
            if (_confirmationView == null || !PoolBoss.IsActive(_confirmationView))
            {
                GameObject go = PoolManager.Spawn("ConfirmationView", Vector3.zero, Quaternion.identity).gameObject;
                _confirmationView = go;
                TransformUtility.SetParent(go.transform, MenuPopUpLayer, false);
            }
            return _confirmationView;
        }
    }

    GameObject _diamondView;
    GameObject DiamondView
    {
        get
        {
            if (_diamondView == null || !PoolBoss.IsActive(_diamondView))
            {
                GameObject go = PoolManager.Spawn("DiamondView", Vector3.zero, Quaternion.identity).gameObject;
                _diamondView = go;
                TransformUtility.SetParent(go.transform, MenuPopUpLayer, false);
            }
            return _diamondView;
        }
    }

    GameObject _restoreLifeView;
    GameObject RestoreLifeView
    {
        get
        {
            if (_restoreLifeView == null || !PoolBoss.IsActive(_restoreLifeView))
            {
                GameObject go = PoolManager.Spawn("RestoreLifeView", Vector3.zero, Quaternion.identity).gameObject;
                _restoreLifeView = go;
                TransformUtility.SetParent(go.transform, MenuPopUpLayer, false);
            }
            return _restoreLifeView;
        }
    }

    GameObject _friendHelpView;
    GameObject FriendHelpView
    {
        get
        {
            if (_friendHelpView == null || !PoolBoss.IsActive(_friendHelpView))
            {
                GameObject go = PoolManager.Spawn("FriendHelpView", Vector3.zero, Quaternion.identity).gameObject;
                _friendHelpView = go;
                TransformUtility.SetParent(go.transform, MenuPopUpLayer, false);
            }
            return _friendHelpView;
        }
    }

    GameObject _restoreTicketView;
    GameObject RestoreTicketView
    {
        get
        {
            if (_restoreTicketView == null)
            {
                GameObject go = GameAssetManager.LoadGameObject("UI/Menu/RestoreTicketView");
                _restoreTicketView = go;
                TransformUtility.SetParent(go.transform, MenuPopUpLayer, false);
            }
            return _restoreTicketView;
        }
    }

    GameObject _skinChooseView;
    GameObject SkinChooseView
    {
        get
        {
            if (_skinChooseView == null)
            {
                GameObject go = GameAssetManager.LoadGameObject("UI/Menu/SkinChooseView");
                _skinChooseView = go;
                TransformUtility.SetParent(go.transform, MenuPopUpLayer, false);
                go.SetActive(false);
            }
            return _skinChooseView;
        }
    }

    GameObject _ratingView;
    GameObject RatingView
    {
        get
        {
            if (_ratingView == null)
            {
                GameObject go = GameAssetManager.LoadGameObject("UI/Menu/RatingView");
                _ratingView = go;
                TransformUtility.SetParent(go.transform, MenuPopUpLayer, false);
            }
            return _ratingView;
        }
    }

    GameObject _starterPackTriggerView;
    GameObject StarterPackTriggerView
    {
        get
        {
            if (_starterPackTriggerView == null)
            {
                GameObject go = GameAssetManager.LoadGameObject("UI/Menu/StarterPackTriggerView");
                _starterPackTriggerView = go;
                TransformUtility.SetParent(go.transform, MenuPopUpLayer, false);
            }
            return _starterPackTriggerView;
        }
    }

    GameObject _facebookTriggerView;
    GameObject FacebookTriggerView
    {
        get
        {
            if (_facebookTriggerView == null)
            {
                GameObject go = GameAssetManager.LoadGameObject("UI/Menu/FacebookTriggerView");
                _facebookTriggerView = go;
                TransformUtility.SetParent(go.transform, MenuPopUpLayer, false);
            }
            return _facebookTriggerView;
        }
    }

    GameObject _fbLikeView;
    GameObject FBLikeView
    {
        get
        {
            if (_fbLikeView == null)
            {
                GameObject go = GameAssetManager.LoadGameObject("UI/Menu/FBLikeView");
                _fbLikeView = go;
                TransformUtility.SetParent(go.transform, MenuPopUpLayer, false);
            }
            return _fbLikeView;
        }
    }
    #endregion

    #region Unity
    protected override void Awake()
    {
        base.Awake();
        CurrentSceneType = SceneType.GamePuzzleMain;
        foreach (GameObject pool in Pools)
        {
            PoolManager.Init(pool);
        }
        CitrusEventManager.instance.Raise<SceneFader.SceneFaderEvent>(new SceneFader.SceneFaderEvent(SceneFader.SceneFaderEvent.Mode.FadeOut, 0f));
    }

    void Start()
    {
        StartLevel();
    }

    void OnEnable()
    {
        CitrusEventManager.instance.AddListener<ShowMessageEvent>(OnShowMessageEvent);
        CitrusEventManager.instance.AddListener<ShowRewardEvent>(OnShowRewardEvent);
        CitrusEventManager.instance.AddListener<ShowDiamondEvent>(OnShowDiamondEvent);
        CitrusEventManager.instance.AddListener<ShowNoStaminaEvent>(OnShowNoStaminaEvent);
        CitrusEventManager.instance.AddListener<ShowConfirmationEvent>(OnShowConfirmationEvent);
        CitrusEventManager.instance.AddListener<UnloadCharacterEvent>(OnUnloadCharacterEvent);
    }

    void OnDisable()
    {
        CitrusEventManager.instance.RemoveListener<ShowMessageEvent>(OnShowMessageEvent);
        CitrusEventManager.instance.RemoveListener<ShowRewardEvent>(OnShowRewardEvent);
        CitrusEventManager.instance.RemoveListener<ShowDiamondEvent>(OnShowDiamondEvent);
        CitrusEventManager.instance.RemoveListener<ShowNoStaminaEvent>(OnShowNoStaminaEvent);
        CitrusEventManager.instance.RemoveListener<ShowConfirmationEvent>(OnShowConfirmationEvent);
        CitrusEventManager.instance.RemoveListener<UnloadCharacterEvent>(OnUnloadCharacterEvent);
    }

    void OnShowMessageEvent(ShowMessageEvent e)
    {
        CommonPopupView.GetComponent<UICommonPopup>().ShowText(e.message, e.extra);
    }

    void OnShowRewardEvent(ShowRewardEvent e)
    {
        ShowRewards(e.ItemIds, e.ItemCounts);
    }

    void OnShowDiamondEvent(ShowDiamondEvent e)
    {
        DiamondView.GetComponent<UIDiamondView>().CommonPopupShow(false, null);
        BIUtility.Instance.LinkIAP();
    }

    void OnShowNoStaminaEvent(ShowNoStaminaEvent e)
    {
        ShowRestoreLifeView(null);
    }

    void OnShowConfirmationEvent(ShowConfirmationEvent e)
    {
        UIConfirmation view = ConfirmationView.GetComponent<UIConfirmation>();
        view.SetupInformation(e.info, e.yesCallback, e.type);
        view.CommonPopupShow(false, null);
    }

    /// <summary>
    /// The level popup shows its own character, so the pet leaves the board meanwhile.
    /// </summary>
    void OnUnloadCharacterEvent(UnloadCharacterEvent e)
    {
        if (mPet != null)
        {
            PoolManager.Despawn(mPet.transform);
            mPet = null;
        }
    }
    #endregion

    #region Level
    /// <summary>
    /// Sets up the level last visited: pays its lives, builds the board, the pet and the goal
    /// counters, then plays the goals intro, after which the player may tap.
    /// </summary>
    void StartLevel()
    {
        State = GameState.Locked;
        // Medal event levels are numbered from 12001 and played in the order of the event's progress.
        int levelId = UserStatusManager.Instance.GetLastVisitedLevel();
        if (GameLevelManager.Instance.SpecialLevel == (int)SpecialLevel.chick_candy)
        {
            levelId = 12001 + UserStatusManager.Instance.GetChickProgress();
        }
        mLevel = new PuzzleGameLevel(levelId);

        // A normal level costs its lives on entry, so a lost level has already paid them.
        if (GameLevelManager.Instance.SpecialLevel == 0 && !UserStatusManager.Instance.HaveUnlimitedStamina())
        {
            UserItemManager.Instance.TryRemoveItem(UserItemManager.staminaId, GameValueManager.Instance.GetValue(34).Value);
        }

        // Each start counts as a try of the level and may show the level-start interstitial.
        AdsUtility.Instance.TryToShowLevelStart();

        // GameStartEvent clears the boosters chosen in the level popup, so they are read first.
        mStartBoosts.Clear();
        foreach (int itemId in GameLevelManager.Instance.GoLevelItems)
        {
            if (UserItemManager.Instance.TryRemoveItem(itemId, 1))
            {
                PuzzleNodeInstance.NodeKey key = new PuzzleNodeInstance.NodeKey();
                key.Prop.Type = PuzzleNodeInstance.NodeType.Item;
                key.Prop.Item = (PuzzleNodeInstance.ItemType)GameItemManager.Instance.GetItem(itemId).Value;
                mStartBoosts.Add(key);
            }
        }
        // The free booster of the level popup's video is one line item.
        if (GameLevelManager.Instance.bBoosted)
        {
            GameLevelManager.Instance.bBoosted = false;
            PuzzleNodeInstance.NodeKey key = new PuzzleNodeInstance.NodeKey();
            key.Prop.Type = PuzzleNodeInstance.NodeType.Item;
            key.Prop.Item = Random.Range(0, 2) == 0 ? PuzzleNodeInstance.ItemType.H1 : PuzzleNodeInstance.ItemType.V1;
            mStartBoosts.Add(key);
        }

        GameScene.Build(mLevel.LData);

        if (!string.IsNullOrEmpty(GameLevelManager.Instance.PetPrefeb))
        {
            Transform pet = PoolManager.Spawn(GameLevelManager.Instance.PetPrefeb, Vector3.zero, Quaternion.identity);
            pet.SetParent(puzzleHub.CharLocator, false);
            pet.localPosition = Vector3.zero;
            pet.localScale = Vector3.one;
            puzzleHub.Character = pet.gameObject;
            mPet = pet.GetComponent<CharacterAnimControll>();
            AllyCD.InitWithId(mPet.AllyId);
            GetScene().AddAlly(PuzzleMonster.CreateAlly(GetScene(), mPet.AllyId));
            mPet.DoEntry();
        }

        puzzleHub.LevelNumber.text = mLevel.Id.ToString();
        SetupCounters();

        CitrusEventManager.instance.Raise(new GameResetEvent());
        CitrusEventManager.instance.Raise(new GameStartEvent());
        CitrusEventManager.instance.Raise(new PuzzleOverlayShowEvent(true));

        // GameResetEvent cleared the intro's grid, so its icons are added afterwards.
        for (int i = 0; i < mLevel.Targets.Count; i++)
        {
            PuzzleCounter icon = CreateCounter(i, GameTargeting.Grid.transform);
            icon.DisableText();
        }
        GameTargeting.Play(OnTargetingDone);
    }

    void OnTargetingDone()
    {
        State = GameState.Running;
        GetScene().OnStartGame();
        foreach (PuzzleNodeInstance.NodeKey key in mStartBoosts)
        {
            GetScene().AddStartBoost(key);
        }
        mStartBoosts.Clear();
        if (mPet != null)
        {
            mPet.StartLevel();
        }
        GameTutorialMain.Instance.CheckTutorialToggleEnterLevel(mLevel.Id);
    }

    void SetupCounters()
    {
        for (int i = 0; i < mLevel.Targets.Count; i++)
        {
            mCounters.Add(CreateCounter(i, puzzleHub.puzzleCounter.transform));
        }
    }

    PuzzleCounter CreateCounter(int targetIndex, Transform parent)
    {
        TargetType type = mLevel.Targets[targetIndex].Type;
        GameObject go = Instantiate(CounterPrefabs[(int)UIUtilityManager.GetShadow(type)], parent, false) as GameObject;
        PuzzleCounter counter = go.GetComponent<PuzzleCounter>();
        counter.Type = type;
        counter.TargetId = targetIndex;
        counter.CollectionId = IsSpiceType(type) ? type - TargetType.Spice + 1 : -1;
        counter.SetUp();
        return counter;
    }

    public PuzzleSceneInstance GetScene(int id = (int)SceneInstanceID.Puzzle)
    {
        return GameScene.SceneInstance;
    }

    public LevelData GetCurrentLevelData()
    {
        return mLevel.LData;
    }

    public Vector2 GetBlockSize(int sceneId = (int)SceneInstanceID.Puzzle)
    {
        return GameScene.BlockSize;
    }

    /// <summary>
    /// The next stage of a series on a new board; goals, moves and score carry over.
    /// </summary>
    public void ResetToNextBoard()
    {
        mLevel.UpdateData();
        GameScene.Build(mLevel.LData);
        GetScene().OnStartGame();
    }

    /// <summary>
    /// Starts the level last visited again by loading the scene anew.
    /// </summary>
    public void ResetGame()
    {
        UILoadLevelManager.LoadLevle(FaderLayer, true);
    }

    public void ResetLevel()
    {
        ResetGame();
    }

    /// <summary>
    /// Back to the map.
    /// </summary>
    public void Quit(bool show = false)
    {
        // An event level is entered from the title, and goes back there.
        if (GameLevelManager.Instance.SpecialLevel > 0)
        {
            UILoadLevelManager.LoadLoading(show, FaderLayer);
            return;
        }
        UILoadLevelManager.LoadMainMenu(show, FaderLayer);
    }
    #endregion

    #region State
    public bool IsGameRunning()
    {
        return State == GameState.Running;
    }

    public bool CanPlayerClick()
    {
        return State == GameState.Running || State == GameState.Picking;
    }

    public bool CanPlayerPause()
    {
        return State == GameState.Running;
    }

    /// <summary>
    /// Pieces stand still while the pause view is up.
    /// </summary>
    public bool CanUpdateScene()
    {
        return !(mPaused && PauseView.Mask != null && PauseView.Mask.activeSelf);
    }

    /// <summary>
    /// lockScene also stops every cell from dropping until UnLockGame with unlockScene.
    /// </summary>
    public void LockGame(bool lockScene = false)
    {
        State = GameState.Locked;
        if (lockScene)
        {
            GetScene().SetLockAll(true);
        }
    }

    public void UnLockGame(GameState state, bool unlockScene = false)
    {
        State = state;
        if (unlockScene)
        {
            GetScene().SetLockAll(false);
        }
    }

    public bool IsPicking()
    {
        return mPicker != null;
    }

    public void StartPicking(ScreenPicker picker)
    {
        mPicker = picker;
        State = GameState.Picking;
        PickingMask.SetActive(true);
    }

    /// <summary>
    /// Ends the pick of that picker, or of one of its kind: a skill's cancel comes from a fresh act
    /// of the same skill.
    /// </summary>
    public void EndPicking(ScreenPicker picker)
    {
        if (mPicker == null || mPicker.GetType() != picker.GetType())
        {
            return;
        }
        mPicker = null;
        PickingMask.SetActive(false);
        if (State == GameState.Picking)
        {
            State = GameState.Running;
        }
    }
    #endregion

    #region Input
    public void OnPlayerPointerDown(PuzzleNodeInstance node)
    {
        mPointerDownNode = node;
    }

    /// <summary>
    /// A tap while picking goes to the picker. Otherwise a press and release on the same piece
    /// pops its group, which costs a move.
    /// </summary>
    public void OnPlayerPointerUp(PuzzleNodeInstance node)
    {
        PuzzleNodeInstance downNode = mPointerDownNode;
        mPointerDownNode = null;
        if (!CanPlayerClick() || node == null)
        {
            return;
        }

        if (mPicker != null)
        {
            mPicker.OnPickNode(node);
            return;
        }

        // A tap spends a move, so none is taken once the last move is spent.
        if (State == GameState.Running && !mLevel.ReachLimit() && node == downNode && node.StayingBlock != null)
        {
            PuzzlePopGroupClick group = new PuzzlePopGroupClick(node, 1);
            if (group.CanPop())
            {
                GetScene().PlayerClicked = PuzzleSceneInstance.PlayerClickType.Puzzle;
                AddMoveStep(1);
                group.Pop();
            }
        }
    }

    /// <summary>
    /// Counts moves used, so a negative n gives moves back.
    /// </summary>
    public void AddMoveStep(int n)
    {
        mLevel.AddLimitCounter(LimitType.Move, n);
    }

    public void TouchPet()
    {
        if (mPet != null)
        {
            mPet.TouchPet();
        }
    }

    public void OnPetSkillCasting(float x, float y)
    {
        if (mPet != null)
        {
            mPet.DoCast(x, y);
        }
    }
    #endregion

    #region Board
    /// <summary>
    /// Pooled object by prefab name; null when there is no such prefab.
    /// </summary>
    public GameObject LoadObject(string name)
    {
        Transform tr = PoolManager.Spawn(name, Vector3.zero, Quaternion.identity);
        return tr == null ? null : tr.gameObject;
    }

    /// <summary>
    /// Accepts null. An object the pool did not make is destroyed.
    /// </summary>
    public static void UnloadObject(GameObject go)
    {
        if (go == null)
        {
            return;
        }
        if (!PoolManager.Despawn(go.transform))
        {
            Destroy(go);
        }
    }

    /// <summary>
    /// Node prefabs are named after the piece: "PuzzleNodeNormalBlue", "PuzzleNodeComboRed",
    /// "PuzzleNodeItemLine1", "PuzzleNodeItemArea3", "PuzzleNodeItemAllGreen", "PuzzleNodeSpice",
    /// "PuzzleNodeSpice1".., "CharacterMole", otherwise "PuzzleNode" + type (+ colour).
    /// </summary>
    public GameObject LoadNode(PuzzleNodeInstance.NodeInitProp prop)
    {
        string name;
        switch (prop.Type)
        {
            case PuzzleNodeInstance.NodeType.Normal:
                name = (prop.Combo ? "PuzzleNodeCombo" : "PuzzleNodeNormal") + prop.Value;
                break;
            case PuzzleNodeInstance.NodeType.Item:
                if (prop.Item == PuzzleNodeInstance.ItemType.All)
                {
                    name = "PuzzleNodeItemAll" + prop.Value;
                }
                else if (prop.Item == PuzzleNodeInstance.ItemType.H1 || prop.Item == PuzzleNodeInstance.ItemType.V1)
                {
                    name = "PuzzleNodeItemLine1";
                }
                else
                {
                    name = "PuzzleNodeItem" + prop.Item;
                }
                break;
            case PuzzleNodeInstance.NodeType.DropCollect:
                name = "PuzzleNodeSpice" + (prop.CollectionId > 1 ? (prop.CollectionId - 1).ToString() : string.Empty);
                break;
            case PuzzleNodeInstance.NodeType.Mole:
            case PuzzleNodeInstance.NodeType.Elephant:
                name = "Character" + prop.Type;
                break;
            default:
                name = "PuzzleNode" + prop.Type + (prop.Value != PuzzleNodeInstance.NodeValue.None ? prop.Value.ToString() : string.Empty);
                break;
        }
        return LoadObject(name);
    }

    public Transform GetPopEffLayer(string effName)
    {
        foreach (Transform layer in PopEffLayers)
        {
            if (layer.name == effName)
            {
                return layer;
            }
        }
        return PopEffLayer;
    }

    public void SetRow(GamePuzzleNode node)
    {
        PuzzleBlockInstance block = node.NodeInstance.StayingBlock != null ? node.NodeInstance.StayingBlock : node.NodeInstance.TargetingBlock;
        node.transform.SetParent(NodeMask.transform.GetChild(block.Coord.y), true);
    }

    /// <summary>
    /// The shuffle booster: random pairs of idle normal pieces swap places.
    /// </summary>
    public void ResetPuzzle()
    {
        DitherPan();
        List<PuzzleBlockInstance> blocks = GetScene().GetNormalBlocks(PuzzleNodeInstance.NodeValue.None, true);
        while (blocks.Count > 1)
        {
            PuzzleBlockInstance blockA = blocks[Random.Range(0, blocks.Count)];
            blocks.Remove(blockA);
            PuzzleBlockInstance blockB = blocks[Random.Range(0, blocks.Count)];
            blocks.Remove(blockB);
            if (blockA.StayingNode.CanBeShuffled() && blockB.StayingNode.CanBeShuffled())
            {
                blockA.SwitchNodeToBlock(blockB);
            }
        }
    }

    /// <summary>
    /// The board shakes while a shuffle is about to happen.
    /// </summary>
    public void ShowShuffle()
    {
        DitherPan();
    }

    public void DitherPan()
    {
        CitrusEventManager.instance.Raise(new PerformPuzzleShake("Dither"));
    }
    #endregion

    #region Targets
    public TargetType GetTargetType(PuzzleNodeInstance node)
    {
        switch (node.Type)
        {
            case PuzzleNodeInstance.NodeType.Normal:
                TargetType color = GetColorTarget(node.Value);
                return node.IsComboNode() && color != TargetType.None ? color + 1 : color;
            case PuzzleNodeInstance.NodeType.Universal:
                return TargetType.AutoUniversal;
            case PuzzleNodeInstance.NodeType.Item:
                if (node.Item == PuzzleNodeInstance.ItemType.H1 || node.Item == PuzzleNodeInstance.ItemType.V1 || node.Item == PuzzleNodeInstance.ItemType.HV1)
                {
                    return TargetType.ItemHV;
                }
                if (node.Item == PuzzleNodeInstance.ItemType.Area3)
                {
                    return TargetType.ItemArea;
                }
                if (node.Item == PuzzleNodeInstance.ItemType.All)
                {
                    return TargetType.ItemAll;
                }
                return TargetType.None;
            case PuzzleNodeInstance.NodeType.DropCollect:
                return node.GetCollectionId() >= 1 && node.GetCollectionId() <= 4 ? TargetType.Spice + node.GetCollectionId() - 1 : TargetType.None;
            case PuzzleNodeInstance.NodeType.PopByNeighbour:
                return node.Value == PuzzleNodeInstance.NodeValue.None ? TargetType.Egg : TargetType.ColorBalloon;
            case PuzzleNodeInstance.NodeType.LockedNone:
                return TargetType.Cake;
            case PuzzleNodeInstance.NodeType.LockedExpanding:
                return TargetType.Chocolate;
            case PuzzleNodeInstance.NodeType.LockedColored:
                return TargetType.ColoredCake;
            case PuzzleNodeInstance.NodeType.PoppenByItem:
                return TargetType.Pig;
            case PuzzleNodeInstance.NodeType.PoppenByItemLocked:
                return TargetType.LockedPig;
            case PuzzleNodeInstance.NodeType.Calabash:
                return TargetType.Calabash;
            case PuzzleNodeInstance.NodeType.Mole:
                return TargetType.Mole;
            case PuzzleNodeInstance.NodeType.Elephant:
                return TargetType.Elephant;
            case PuzzleNodeInstance.NodeType.Plant:
                return TargetType.Plant;
            case PuzzleNodeInstance.NodeType.NodeGenerator:
                return TargetType.EggHouse;
            case PuzzleNodeInstance.NodeType.PropBlocker:
                return TargetType.PropBlocker;
            case PuzzleNodeInstance.NodeType.PopToCombo:
                return TargetType.WrappedCombo;
            case PuzzleNodeInstance.NodeType.MagicBall:
                return TargetType.MagicBall;
            case PuzzleNodeInstance.NodeType.SnowMan:
                return TargetType.SnowMan;
            case PuzzleNodeInstance.NodeType.BigRocket:
            case PuzzleNodeInstance.NodeType.TargetRocket:
                return TargetType.TargetRocket;
            case PuzzleNodeInstance.NodeType.Owl:
                return TargetType.Owl;
            case PuzzleNodeInstance.NodeType.DropCake:
                return TargetType.DropCake;
            case PuzzleNodeInstance.NodeType.Balloon:
                return TargetType.Balloon;
            case PuzzleNodeInstance.NodeType.SunFlower:
                return TargetType.Sun;
            case PuzzleNodeInstance.NodeType.Amber:
                return TargetType.Amber;
            case PuzzleNodeInstance.NodeType.Airplane:
                return TargetType.Airplane;
            default:
                return TargetType.None;
        }
    }

    /// <summary>
    /// The plain colour goal; its combo goal follows it in TargetType.
    /// </summary>
    TargetType GetColorTarget(PuzzleNodeInstance.NodeValue value)
    {
        switch (value)
        {
            case PuzzleNodeInstance.NodeValue.Blue:
                return TargetType.Blue;
            case PuzzleNodeInstance.NodeValue.Red:
                return TargetType.Red;
            case PuzzleNodeInstance.NodeValue.Yellow:
                return TargetType.Yellow;
            case PuzzleNodeInstance.NodeValue.Orange:
                return TargetType.Orange;
            case PuzzleNodeInstance.NodeValue.Purple:
                return TargetType.Purple;
            case PuzzleNodeInstance.NodeValue.Green:
                return TargetType.Green;
            default:
                return TargetType.None;
        }
    }

    TargetType GetTargetType(PuzzleNodeInstance.NodeType type)
    {
        switch (type)
        {
            case PuzzleNodeInstance.NodeType.Plant:
                return TargetType.Plant;
            default:
                return TargetType.None;
        }
    }

    bool IsAutoType(TargetType type)
    {
        return type == TargetType.AutoBlue || type == TargetType.AutoRed || type == TargetType.AutoYellow
            || type == TargetType.AutoOrange || type == TargetType.AutoPurple || type == TargetType.AutoGreen;
    }

    /// <summary>
    /// A combo piece also counts for its plain colour goal, and any combo for AutoUniversal.
    /// </summary>
    public bool TargetTypeEquals(TargetType target, TargetType type)
    {
        if (target == type)
        {
            return true;
        }
        if (IsAutoType(type))
        {
            return target == TargetType.AutoUniversal || target == type - 1;
        }
        return false;
    }

    public bool IsSpiceType(TargetType type)
    {
        return type == TargetType.Spice || type == TargetType.Spice2 || type == TargetType.Spice3 || type == TargetType.Spice4;
    }

    /// <summary>
    /// Counts collection pieces put on, or taken off, the board.
    /// </summary>
    public void TryAddTargetCounter(PuzzleNodeInstance node, int delta)
    {
        mLevel.AddGeneratedTargetCounter(GetTargetType(node), delta);
    }

    /// <summary>
    /// Where the counter of a goal stands; false when the type is no goal or its goal is met.
    /// </summary>
    public bool GetTargetPosition(TargetType type, out Vector3 position)
    {
        position = Vector3.zero;
        if (type == TargetType.None || mLevel.CollectAllNode(type))
        {
            return false;
        }
        int index = mLevel.GetTargetIdx(type);
        if (index < 0 || index >= mCounters.Count)
        {
            return false;
        }
        position = mCounters[index].transform.position;
        return true;
    }

    public bool GetTargetPosition(PuzzleNodeInstance node, out Vector3 position)
    {
        return GetTargetPosition(GetTargetType(node), out position);
    }

    public bool GetTargetPosition(PuzzleNodeInstance.NodeType type, out Vector3 position)
    {
        return GetTargetPosition(GetTargetType(type), out position);
    }

    public bool GetDirtyTargetPosition(out Vector3 position)
    {
        return GetTargetPosition(TargetType.Dirty, out position);
    }

    public void PreNodeDropOut(PuzzleNodeInstance node)
    {
        PreTargetDropOut(GetTargetType(node));
    }

    public void OnNodeDropOut(PuzzleNodeInstance node)
    {
        OnTargetPopped(GetTargetType(node));
    }

    public void PreDirtyDropOut()
    {
        PreTargetDropOut(TargetType.Dirty);
    }

    public void OnDirtyPopped(PuzzleBlockInstance block)
    {
        OnTargetPopped(TargetType.Dirty);
    }

    public void PreTargetDropOut(TargetType type)
    {
        mLevel.TryWin(type, 1);
    }

    /// <summary>
    /// A piece has reached its goal counter, or left the board: it counts and scores.
    /// </summary>
    public void OnTargetPopped(TargetType type)
    {
        mLevel.AddCounter(type, 1);
        mLevel.AddScore(GameValueManager.Instance.ObjectScore(type));
        if (type == TargetType.Sun)
        {
            mLevel.AddSunflower(1);
        }
    }

    /// <summary>
    /// Scores a popped group, shows the score over its trigger and charges the ally.
    /// </summary>
    public void OnNodeListPopped(PuzzleBlockInstance triggerBlock, PuzzlePopGroup group)
    {
        int score = group.GetPopScore();
        if (score > 0)
        {
            mLevel.AddScore(score);
            GameObject text = LoadObject("PuzzlePopupText");
            if (text != null && triggerBlock != null)
            {
                text.GetComponent<PuzzlePopupText>().ShowPopupText(score.ToString(), triggerBlock.SceneBlock.transform.position, UltraTopLayer, PuzzlePopupText.PopupType.PT_Score);
            }
            else
            {
                UnloadObject(text);
            }
        }
        GetScene().OnNodeListPoped(group);
    }
    #endregion

    #region Flying
    public void AddFlyingNode(int n)
    {
        mFlyingNodeCount += n;
    }

    public bool HasFlyingNode()
    {
        return mFlyingNodeCount > 0;
    }

    /// <summary>
    /// Flies flyer to target above the board. countAsFlying false means the caller has already
    /// counted it flying; it stops counting on arrival either way. speed scales the flight time.
    /// </summary>
    public void FlyToTarget(Vector3 target, Transform flyer, Callback onArrive, float delay = 0f, bool countAsFlying = true, float speed = 1f)
    {
        if (countAsFlying)
        {
            AddFlyingNode(1);
        }
        flyer.SetParent(UltraTopLayer, true);
        flyer.DOMove(target, FlyingDuration / speed).SetDelay(delay).SetEase(FlyingCurve).OnComplete(() =>
        {
            AddFlyingNode(-1);
            if (onArrive != null)
            {
                onArrive();
            }
        });
    }
    #endregion

    #region End Of Level
    /// <summary>
    /// Decides the level by Level.TrueForWin: a win plays the last bonus and shows the result, a
    /// loss by moves offers five more, any other loss ends the game.
    /// </summary>
    public void EndGame()
    {
        if (State == GameState.Ending || State == GameState.LastBonusStart || State == GameState.InLastBouns || State == GameState.GameOver)
        {
            return;
        }
        State = GameState.Ending;

        if (mLevel.TrueForWin)
        {
            StartCoroutine(crLastBonus());
        }
        else if (mLevel.ReachLimit())
        {
            PlusStepView.Show();
        }
        else
        {
            State = GameState.GameOver;
        }
    }

    /// <summary>
    /// Each move left becomes a line item that pops by itself, and items still on the board pop
    /// too; the result shows once the board has settled.
    /// </summary>
    IEnumerator crLastBonus()
    {
        State = GameState.LastBonusStart;
        if (mPet != null)
        {
            mPet.DoLastBonus();
        }
        yield return new WaitForSeconds(LastBonusDelay);

        State = GameState.InLastBouns;
        PuzzleSceneInstance scene = GetScene();
        while (mLevel.GetLimitCounter(LimitType.Move) > 0)
        {
            List<PuzzleBlockInstance> blocks = scene.GetNormalBlocks(PuzzleNodeInstance.NodeValue.None, true, null, true);
            if (blocks.Count == 0)
            {
                break;
            }
            AddMoveStep(1);
            PuzzleNodeInstance.NodeKey key = new PuzzleNodeInstance.NodeKey();
            key.Prop.Type = PuzzleNodeInstance.NodeType.Item;
            key.Prop.Item = Random.Range(0, 2) == 0 ? PuzzleNodeInstance.ItemType.H1 : PuzzleNodeInstance.ItemType.V1;
            key.GeneratingEff = "FX_LastBouns_Target";
            key.AutoPopDelay = Random.Range(0.5f, 1f);
            blocks[Random.Range(0, blocks.Count)].ExecuteKey(key);
            yield return new WaitForSeconds(LastBonusStepDelay);
        }

        bool busy = true;
        while (busy)
        {
            yield return new WaitForSeconds(0.5f);
            List<PuzzleBlockInstance> items = scene.GetItemBlocks(PuzzleNodeInstance.ItemType.None, true);
            foreach (PuzzleBlockInstance block in items)
            {
                if (block.StayingNode.AutoPopDelay.Equals(0f))
                {
                    block.StayingNode.SceneNode.SetAutoPop(Random.Range(0.1f, 0.5f));
                }
            }
            busy = items.Count > 0 || !scene.IsInIdle() || HasFlyingNode();
        }

        State = GameState.Ending;
        mLevel.StopAddScore();
        ShowGameWin();
    }

    /// <summary>
    /// Records the level as cleared with its stars and score; each 15 stars gained spin the
    /// wheel of the result view once.
    /// </summary>
    void ShowGameWin()
    {
        // A won level's tries count from the start again.
        AdsUtility.Instance.ResetFailCounter();
        if (GameLevelManager.Instance.SpecialLevel == 1)
        {
            SunflowerWinView.Setup();
            SunflowerWinView.Show();
            return;
        }
        if (GameLevelManager.Instance.SpecialLevel == 2)
        {
            WinChickLevel();
            ChickWinView.Setup();
            ChickWinView.Show();
            return;
        }

        int stars = mLevel.GetStarsNum();
        bool bOldScore = mLevel.Id <= UserStatusManager.Instance.GetClearedLevel();
        int starsBefore = UserDataManager.Instance.LevelDataSave.GetLevelStarCount(0, GameLevelManager.Instance.GetLevelCount());
        UserStatusManager.Instance.TryToSetClearedLevel(mLevel.Id);
        UserDataManager.Instance.LevelDataSave.SetLevelStarNum(mLevel.Id, stars);
        UserDataManager.Instance.LevelDataSave.SetLevelScores(mLevel.Id, mLevel.GameScore);
        int starsAfter = UserDataManager.Instance.LevelDataSave.GetLevelStarCount(0, GameLevelManager.Instance.GetLevelCount());

        GameDataTurnTable reward = null;
        if (starsAfter / 15 > starsBefore / 15)
        {
            reward = GameTurnTableManager.Instance.findReward(GameTurnTableManager.SpinMode.Special);
            // Reward 1001 is unlimited lives for that many minutes.
            if (reward.Reward != 1001)
            {
                UserItemManager.Instance.AddItem(reward.Reward, reward.Number);
            }
            else
            {
                UserStatusManager.Instance.AddUnlimited(reward.Number * 60);
            }
        }
        NetworkHost.Instance.UploadAllUserData(false);

        PuzzleGameEndUI.finalScore.SetFinalScoreAndDuration(mLevel.GameScore, 1f);
        PuzzleGameEndUI.SetWin(true, mLevel.GameScore, reward, stars, bOldScore);
        PuzzleGameEndUI.Show();
    }

    /// <summary>
    /// A won medal event level moves the event on; every second level opens the next of its three
    /// chests, whose rewards (gems, hammers, lives, hours of unlimited lives) are given at once.
    /// </summary>
    void WinChickLevel()
    {
        int progress = UserStatusManager.Instance.GetChickProgress() + 1;
        UserStatusManager.Instance.SetChickProgress(progress);
        GameLevelManager.Instance.newChickStatus = 0;
        if (progress / 2 > UserStatusManager.Instance.GetChickStatus())
        {
            GameLevelManager.Instance.newChickStatus = progress / 2;
            UserStatusManager.Instance.SetChickStatus(progress / 2);
            List<int> rewards = GameArrayManager.Instance.GetChickReward(progress / 2 - 1);
            UserItemManager.Instance.AddItem(1, rewards[0]);
            UserItemManager.Instance.AddItem(401, rewards[1]);
            UserItemManager.Instance.AddItem(4, rewards[2]);
            UserStatusManager.Instance.AddUnlimited(rewards[3] * 60f);
        }
        NetworkHost.Instance.UploadAllUserData(false);
    }

    /// <summary>
    /// Called when the HUD bottom has hidden after GameOver.
    /// </summary>
    public void ShowGameFail()
    {
        if (GameLevelManager.Instance.SpecialLevel == 1)
        {
            SunflowerFailView.Setup();
            SunflowerFailView.Show();
        }
        else if (GameLevelManager.Instance.SpecialLevel == 2)
        {
            // Every lost event level costs a medal.
            UserStatusManager.Instance.TryAddChickTicket(-1);
            ChickFailView.Setup();
            ChickFailView.Show();
        }
        else
        {
            FailView.Show();
        }
    }

    public IEnumerator crRetryLevel()
    {
        yield return new WaitForSeconds(0.5f);
        ResetGame();
    }

    public IEnumerator crReturnToLoading()
    {
        yield return new WaitForSeconds(0.5f);
        UILoadLevelManager.LoadLoading(true, FaderLayer);
    }

    public IEnumerator crRating()
    {
        UserStatusManager.Instance.SetRatingMaxLevel(UserStatusManager.Instance.GetClearedLevel());
        yield return StartCoroutine(crShowPrompt(RatingView.GetComponent<UIRating>()));
        GoOnToMap();
    }

    public IEnumerator crShowStarterPack()
    {
        UIStarterPackTrigger view = StarterPackTriggerView.GetComponent<UIStarterPackTrigger>();
        yield return StartCoroutine(crShowPrompt(view));
        // The diamond view opened from the banner spawns a moment after the banner closes.
        if (view.HaveShownDiamondView())
        {
            yield return new WaitForSeconds(2f);
            while (_diamondView != null && PoolBoss.IsActive(_diamondView))
            {
                yield return null;
            }
        }
        GoOnToMap();
    }

    public IEnumerator crFBTrigger()
    {
        yield return StartCoroutine(crShowPrompt(FacebookTriggerView.GetComponent<UIFacebookTriggerView>()));
        GoOnToMap();
    }

    public IEnumerator crFBLiking()
    {
        yield return StartCoroutine(crShowPrompt(FBLikeView.GetComponent<UIFBLikeView>()));
        GoOnToMap();
    }

    /// <summary>
    /// A prompt shown after the result view, waited for until it closes.
    /// </summary>
    IEnumerator crShowPrompt(UIMoveAnimationView view)
    {
        yield return new WaitForSeconds(0.5f);
        view.Show();
        while (view.gameObject.activeSelf)
        {
            yield return null;
        }
    }

    /// <summary>
    /// Leaves a won level for the map, as the result view's Next does.
    /// </summary>
    void GoOnToMap()
    {
        Quit(true);
        PuzzleGameEndUI.CheckGoToNext(true);
    }
    #endregion

    #region Popups
    public void ShowPauseView(bool show)
    {
        mPaused = show;
        if (show)
        {
            PauseView.Show();
        }
        else
        {
            PauseView.Close();
        }
    }

    public void ShowLeaveConfirmationView()
    {
        LeaveConfirmationView.Show();
    }

    public void ShowGlobalMask(bool show)
    {
        GlobalMask.SetActive(show);
    }

    public void ShowRestoreLifeView(Callback onClose)
    {
        UIRestoreLifeView view = RestoreLifeView.GetComponent<UIRestoreLifeView>();
        view.CommonPopupShow(false, onClose);
        view.Setup(!bRefuseRestoreByAd);
    }

    public void ShowRestoreTicketView()
    {
        UIRestoreTicketView view = RestoreTicketView.GetComponent<UIRestoreTicketView>();
        view.Setup();
        view.Show();
    }

    public void ShowFriendHelpView(UIFriendHelpView.FriendHelpMode mode, int worldIndex = 0)
    {
        UIFriendHelpView view = FriendHelpView.GetComponent<UIFriendHelpView>();
        view.UpdateWithMode(mode, worldIndex);
        view.CommonPopupShow(false, null);
    }

    public void ShowSkinChooseView(int psudoSelection = -1)
    {
        UISkinChooseView view = SkinChooseView.GetComponent<UISkinChooseView>();
        view.ShowWithSelection(psudoSelection, false);
    }

    public override void ShowRewards(List<int> Items, List<int> Count, int tipIndex = 0)
    {
        CommonPopupView.GetComponent<UICommonPopup>().ShowReward(Items, Count, tipIndex);
    }

    public override bool HaveMessage()
    {
        return _commonPopupView != null && PoolBoss.IsActive(_commonPopupView);
    }
    #endregion

    #region Statistics
    public void AddPlusFiveCount()
    {
        nPlusFiveCount++;
    }

    /// <summary>
    /// Five moves bought with gems.
    /// </summary>
    public void UsePlusFive()
    {
        mPaidPlusFiveCount++;
    }

    public void AddHammerUseCount()
    {
        nHammerUseCount++;
    }

    public void UseBattleItem()
    {
        mBattleItemUseCount++;
    }

    public void AddCoinCount(int count)
    {
        fTotalCoinCost += count;
    }

    public void AddTotalIAP(float price)
    {
        fTotalIAP += price;
    }

    /// <summary>
    /// Counts toward the skin-use achievement.
    /// </summary>
    public void UseSkin()
    {
        UserStatusManager.Instance.SetSkinUses(UserStatusManager.Instance.GetSkinUses() + 1);
    }
    #endregion

    #region Sound
    public void PlayComboSFX(int comboIndex)
    {
        if (SFXComboNames.Count > 0)
        {
            Singleton<GameSoundManager>.Instance.PlaySFX(SFXComboNames[Mathf.Min(comboIndex, SFXComboNames.Count - 1)]);
        }
    }

    public void PlayBeltSFX()
    {
        Singleton<GameSoundManager>.Instance.PlaySFX(SFXBeltName);
    }

    public void PlayLandSFX()
    {
        Singleton<GameSoundManager>.Instance.PlaySFX(SFXLandName);
    }

    public void PlayLoseSound()
    {
        Singleton<GameSoundManager>.Instance.PlaySFX(SFXLoseName);
    }
    #endregion
}
