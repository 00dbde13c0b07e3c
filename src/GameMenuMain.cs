/*
 * Runs the map menu scene. At start it restores saved progress and the chosen skin, then shows one
 * of two things: the worlds of one planet (or the tutorial map), or the planet index. It moves
 * between them behind a fade. Entering a world sets a flag that Update turns into
 * ProcessEnteringMap one frame later, which places the player icon, scrolls the grid and starts
 * ProcessPopups, a fixed sequence of pending purchases, rewards, comics, rating, sync, tutorials
 * and offers run while bLockScreen is set. Popup views are created on first use, either loaded
 * from a resource path or spawned from a pool, and many Show methods return early while
 * bLockScreen is set. currentPlanet is shared by most methods: -1 while the planet index shows, 0
 * for the tutorial map, above 0 for a planet.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using PelviRio;
using DG.Tweening;

/// <summary>
/// Map scene controller built on UnitySceneWithCommonPopups; the members marked override supply
/// that base type's popup hooks (messages, rewards, chest, skin collection, lottery view) with this
/// scene's views.
/// </summary>
public class GameMenuMain : UnitySceneWithCommonPopups
{

    /// <summary>
    /// Level id whose load view was last opened, or -1 when none; ShowTutorial reads it once and
    /// resets it to -1.
    /// </summary>
    private int pendingLevel = -1;
    /// <summary>
    /// Cached scene instance behind Instance; Unity's overloaded null check also treats a destroyed
    /// object as null, so the lookup runs again after the object is destroyed.
    /// </summary>
    private static GameMenuMain sSelf;
    /// <summary>
    /// Finds the scene's GameMenuMain with FindObjectOfType on first use and caches it; yields null
    /// while no such object is loaded.
    /// </summary>
    public static GameMenuMain Instance
    {
        get
        {
            if (sSelf == null)
            {
                sSelf = GameObject.FindObjectOfType<GameMenuMain>();
            }
            return sSelf;
        }
    }

    /// <summary>
    /// Height of one world cell in WorldGrid. InitWorldWithPlanet sets it to 2362 for planet 1 and
    /// 2649 for others, so the value reflects the planet most recently initialized.
    /// </summary>
    public float WorldCellLength
    {
        get
        {
            return WorldGrid.cellSize.y;
        }
    }

    /// <summary>
    /// Vertical grid holding one child per loaded world, kept in ascending world order. Child names
    /// must carry the world number as the second '_'-separated segment; a child named world_12_
    /// splits into world, 12 and an empty string, giving 12.
    /// </summary>
    [SerializeField]
    private UnityEngine.UI.GridLayoutGroup WorldGrid;
    [SerializeField]
    private GameObject Loading;
    /// <summary>
    /// Prefab instantiated under map as the player icon the first time ProcessEnteringMap runs for
    /// a shown world.
    /// </summary>
    [SerializeField]
    private GameObject PlayerIcon;
    /// <summary>
    /// Last value passed to GridEx.SetLogicChildCount; starting at -1 makes the first
    /// ProcessEnteringMap call always set it.
    /// </summary>
    private int mCurrentLevelCanSee = -1;
    /// <summary>
    /// Zero-based level the icon should walk to once ProcessPopups ends; -1 means no walk. It is
    /// only set when GameLevelManager.GoToNextLevel is true.
    /// </summary>
    int levelTarget = -1;
    public GameLevel LevelPrefeb;

    /// <summary>
    /// GetLevelSprite requires exactly four entries and returns only index 0 or 1.
    /// </summary>
    public List<Sprite> levelSprites;
    /// <summary>
    /// Indexed by star count minus one after clamping in GetlevelStarSprite, so it must not be
    /// empty.
    /// </summary>
    public List<Sprite> levelStars;

    public List<Transform> GainItemFlytarget;

    public UIMapHud mapHud;
    public Transform superHud;
    public Transform map;

    /// <summary>
    /// Makes ProcessEnteringMap create the icon and focus the map only once per shown world;
    /// HideWorld clears it for the next world.
    /// </summary>
    private bool mPlayerCursorInited = false;
    private const float popUpDelay = 0.5f;
    /// <summary>
    /// Keeps ProcessEnteringMap from starting a second ProcessPopups for the same shown world;
    /// HideWorld resets it.
    /// </summary>
    private bool bProcessPopup = false;
    /// <summary>
    /// Handle of the running ProcessPopups pass, kept so GoToPlanetIndex and ShowLottoryView can
    /// stop it; ShowLottoryView stores a new handle when it restarts the pass.
    /// </summary>
    private Coroutine processPopupsRoutine;

    public Transform FaderRoot;
    public UILoadLevelView LoadLevelView;
    public UILottory LottoryView;
    public GameObject  blackShield;
    /// <summary>
    /// Player icon component; created in ProcessEnteringMap, destroyed in HideWorld and hidden by
    /// TurnOffAllWorld.
    /// </summary>
    private  UIPlayerIcon icon;

    [HideInInspector]
    public bool bComicComplete = false;

    #region IAP Delay
    /// <summary>
    /// Objects currently flying in GainItemFlyToTarget; each is removed when its tween sequence
    /// completes.
    /// </summary>
    private List<GameObject> FlyingObjectsPool = new List<GameObject>();
    [HideInInspector]
    public bool bDelayIAPFinish = true;
    #endregion

    #region Map
    /// <summary>
    /// Zero-based level that JumpToPlanet asks the next ProcessEnteringMap to focus; that call
    /// consumes it and resets it to -1.
    /// </summary>
    private int ForceFocusLevel = -1;
    public GameObject PlanetIndexBg;
    public GameObject PlanetIndex;
    public GameObject MapScroller;
    public GameObject TutorMap;
    /// <summary>
    /// -1 while the planet index is shown, 0 while the tutorial map is shown, otherwise the planet
    /// whose worlds are in WorldGrid.
    /// </summary>
    private int currentPlanet = -1;

    public Animator TransitionCloud;
    /// <summary>
    /// Seconds to wait after PlayTransitionCloud raises its fade before the map content is swapped.
    /// </summary>
    float CloudAnimationDelay = 0.8f;
    #endregion

    #region Popup Object
    GameObject _setupView;

    /// <summary>
    /// Loaded from its resource path on first access and parented under mapHud's parent with local
    /// values kept; the cached object is reused until it is destroyed.
    /// </summary>
    GameObject SetupView
    {
        get
        {
            if (_setupView == null)
            {
                GameObject go = GameAssetManager.LoadGameObject("UI/Menu/SetupView");
                _setupView = go;
                TransformUtility.SetParent(go.transform, mapHud.transform.parent, false);
            }
            return _setupView;
        }
    }

    GameObject _confirmationView;
    /// <summary>
    /// Pooled view: it is spawned again whenever the cached object is null or PoolBoss reports it
    /// inactive, so each show after a despawn gets a new spawn that is reparented under mapHud's
    /// parent.
    /// </summary>
    GameObject ConfirmationView
    {
        get
        {
            if (_confirmationView == null || !PoolBoss.IsActive(_confirmationView))
            {
                GameObject go = PoolManager.Spawn("ConfirmationView", Vector3.zero, Quaternion.identity).gameObject;
                _confirmationView = go;
                TransformUtility.SetParent(go.transform, mapHud.transform.parent, false);
            }
            return _confirmationView;
        }
    }

    GameObject _freeClawView;
    /// <summary>
    /// Separate pooled object from ConfirmationView with the same UIConfirmation component;
    /// ProcessPopups polls this field to know when the free claw reminder has closed.
    /// </summary>
    GameObject FreeClawView
    {
        get
        {
            if (_freeClawView == null || !PoolBoss.IsActive(_freeClawView))
            {
                GameObject go = PoolManager.Spawn("FreeClawMachineView", Vector3.zero, Quaternion.identity).gameObject;
                _freeClawView = go;
                TransformUtility.SetParent(go.transform, mapHud.transform.parent, false);
            }
            return _freeClawView;
        }
    }

    GameObject _chestView;
    GameObject ChestView
    {
        get
        {
            if (_chestView == null)
            {
                GameObject go = GameAssetManager.LoadGameObject("UI/Menu/Chest_Getpet");
                _chestView = go;
                TransformUtility.SetParent(go.transform, mapHud.transform.parent, false);
                // The 0.6 scale is applied only when the view is first loaded.
                _chestView.transform.localScale = Vector3.one * 0.6f;
            }
            return _chestView;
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
                // Parented to superHud rather than mapHud's parent, as CommonPopupView and
                // BlockInputView are.
                TransformUtility.SetParent(go.transform, superHud, false);
            }
            return _diamondView;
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
                TransformUtility.SetParent(go.transform, mapHud.transform.parent, false);
            }
            return _facebookTriggerView;
        }
    }

    GameObject _failPurchaseView;
    GameObject FailPurchaseView
    {
        get
        {
            if (_failPurchaseView == null)
            {
                GameObject go = GameAssetManager.LoadGameObject("UI/Menu/FailPurchase");
                _failPurchaseView = go;
                TransformUtility.SetParent(go.transform, mapHud.transform.parent, false);
            }
            return _failPurchaseView;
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
                TransformUtility.SetParent(go.transform, mapHud.transform.parent, false);
            }
            return _starterPackTriggerView;
        }
    }

    GameObject _settingView;
    GameObject SettingView
    {
        get
        {
            if (_settingView == null)
            {
                GameObject go = GameAssetManager.LoadGameObject("UI/Menu/SettingView");
                _settingView = go;
                TransformUtility.SetParent(go.transform, mapHud.transform.parent, false);
            }
            return _settingView;
        }
    }

    GameObject _mailView;
    GameObject MailView
    {
        get
        {
            if (_mailView == null)
            {
                GameObject go = GameAssetManager.LoadGameObject("UI/Menu/MailView");
                _mailView = go;
                TransformUtility.SetParent(go.transform, mapHud.transform.parent, false);
            }
            return _mailView;
        }
    }

    GameObject _goldView;
    GameObject GoldView
    {
        get
        {
            if (_goldView == null || !PoolBoss.IsActive(_goldView))
            {
                GameObject go = PoolManager.Spawn("GoldView", Vector3.zero, Quaternion.identity).gameObject;
                _goldView = go;
                TransformUtility.SetParent(go.transform, mapHud.transform.parent, false);
            }
            return _goldView;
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
                TransformUtility.SetParent(go.transform, mapHud.transform.parent, false);
            }
            return _friendHelpView;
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
                TransformUtility.SetParent(go.transform, mapHud.transform.parent, false);
            }
            return _restoreLifeView;
        }
    }

    GameObject _mapRewardView;
    GameObject MapRewardView
    {
        get
        {
            if (_mapRewardView == null)
            {
                GameObject go = GameAssetManager.LoadGameObject("UI/Menu/MapRewardView");
                _mapRewardView = go;
                TransformUtility.SetParent(go.transform, mapHud.transform.parent, false);
            }
            return _mapRewardView;
        }
    }

    GameObject _feedbackView;
    GameObject FeedbackView
    {
        get
        {
            if (_feedbackView == null)
            {
                GameObject go = GameAssetManager.LoadGameObject("UI/Menu/FeedbackView");
                _feedbackView = go;
                TransformUtility.SetParent(go.transform, mapHud.transform.parent, false);
            }
            return _feedbackView;
        }
    }

    GameObject _skinCollectionView;
    GameObject SkinCollectionView
    {
        get
        {
            if (_skinCollectionView == null)
            {
                GameObject go = GameAssetManager.LoadGameObject("UI/Menu/SkinCollectionView");
                _skinCollectionView = go;
                TransformUtility.SetParent(go.transform, mapHud.transform.parent, false);
            }
            return _skinCollectionView;
        }
    }

    GameObject _unlockWorldView;
    GameObject UnlockWorldView
    {
        get
        {
            if (_unlockWorldView == null)
            {
                GameObject go = GameAssetManager.LoadGameObject("UI/Menu/UnlockWorldView");
                _unlockWorldView = go;
                TransformUtility.SetParent(go.transform, mapHud.transform.parent, false);
            }
            return _unlockWorldView;
        }
    }

    GameObject _syncView;
    GameObject SyncView
    {
        get
        {
            if (_syncView == null)
            {
                GameObject go = GameAssetManager.LoadGameObject("UI/Menu/SyncView");
                _syncView = go;
                TransformUtility.SetParent(go.transform, mapHud.transform.parent, false);
            }
            return _syncView;
        }
    }

    GameObject _achievementView;
    GameObject AchievementView
    {
        get
        {
            if (_achievementView == null)
            {
                GameObject go = GameAssetManager.LoadGameObject("UI/Menu/AchievementView");
                _achievementView = go;
                TransformUtility.SetParent(go.transform, mapHud.transform.parent, false);
                // Created inactive, so reading this property does not display the view;
                // ShowAchievementView calls Show on its UIAchievement component.
                _achievementView.SetActive(false);
            }
            return _achievementView;
        }
    }

    GameObject _commonPopupView;
    GameObject CommonPopupView
    {
        get
        {
            if (_commonPopupView == null || !PoolBoss.IsActive(_commonPopupView))
            {
                // The message, reward and lottery reward popups all go through this one pooled
                // object, and HaveMessage checks the same cached field.
                GameObject go = PoolManager.Spawn("CommonPopUpView", Vector3.zero, Quaternion.identity).gameObject;
                _commonPopupView = go;
                TransformUtility.SetParent(go.transform, superHud, false);
            }
            return _commonPopupView;
        }
    }

    GameObject _giftPackageView;
    GameObject GiftPackageView
    {
        get
        {
            if (_giftPackageView == null)
            {
                GameObject go = GameAssetManager.LoadGameObject("UI/Menu/GiftPackageView");
                _giftPackageView = go;
                TransformUtility.SetParent(go.transform, mapHud.transform.parent, false);
            }
            return _giftPackageView;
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
                TransformUtility.SetParent(go.transform, mapHud.transform.parent, false);
                // Created inactive; ShowWithSelection on UISkinChooseView is what displays it.
                go.SetActive(false);
            }
            return _skinChooseView;
        }
    }

    GameObject _lottoryPreviewView;
    GameObject LottoryPreviewView
    {
        get
        {
            if (_lottoryPreviewView == null)
            {
                GameObject go = GameAssetManager.LoadGameObject("UI/Menu/LottoryPreviewView");
                _lottoryPreviewView = go;
                TransformUtility.SetParent(go.transform, superHud, false);
                // Created inactive under superHud; ShowLottoryPreviewView calls Show on its
                // component.
                go.SetActive(false);
            }
            return _lottoryPreviewView;
        }
    }

    GameObject _elementDetailView;
    GameObject ElementDetailView
    {
        get
        {
            if (_elementDetailView == null)
            {
                GameObject go = GameAssetManager.LoadGameObject("UI/Menu/ElementDetailView");
                _elementDetailView = go;
                TransformUtility.SetParent(go.transform, mapHud.transform.parent, false);
                // Created inactive; OnShowElementDetailEvent shows it through UIElementDetailView.
                go.SetActive(false);
            }
            return _elementDetailView;
        }
    }

    GameObject _blockInputView;
    GameObject BlockInputView
    {
        get
        {
            if (_blockInputView == null)
            {
                GameObject go = GameAssetManager.LoadGameObject("UI/Menu/BlockInputShield");
                _blockInputView = go;
                // Full-screen input blocker under superHud, toggled by OnBlockUserInput.
                TransformUtility.SetParent(go.transform, superHud, false);
            }
            return _blockInputView;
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
                TransformUtility.SetParent(go.transform, mapHud.transform.parent, false);
            }
            return _ratingView;
        }
    }

    #endregion

    #region Public Flags
    /// <summary>
    /// Set when the free claw reminder's go button is pressed; ProcessPopups clears it at the start
    /// of each pass.
    /// </summary>
    [HideInInspector]
    public bool bPressClawMachinePopup = false;
    /// <summary>
    /// Set for the whole ProcessPopups pass; while set, many Show methods return without opening
    /// their view.
    /// </summary>
    [HideInInspector]
    public bool bLockScreen = false;
    /// <summary>
    /// Set whenever a ProcessPopups step shows something; the free claw reminder is only offered
    /// when nothing else appeared in that pass.
    /// </summary>
    [HideInInspector]
    public bool bHaveShownPopup = false;
    [HideInInspector]
    public bool bLockAchievement = false;
    [HideInInspector]
    public bool bTempUnlockAchievementButton = false;
    /// <summary>
    /// Lets one GoToPlanetIndex call through bLockScreen; that call clears it.
    /// </summary>
    [HideInInspector]
    public bool bTempUnlockPlanetButton = false;
    /// <summary>
    /// Lets one ShowLottoryView call through bLockScreen; ShowLottoryView clears it on every call.
    /// </summary>
    [HideInInspector]
    public bool bTempUnlockLottoryButton = false;
    #endregion

    /// <summary>
    /// Turns a zero-based world index into a world number (index 4 is world 5). With initIfNull
    /// false it returns null for worlds outside the range now in the grid; otherwise InitWorld
    /// finds the child or loads the world.
    /// </summary>
    public GameObject GetWorld(int worldIndex, bool initIfNull)
    {
        int worldNum = worldIndex + 1;
        if (!initIfNull)
        {
            if (worldNum < GetFirstWorldIdInScene() || worldNum > GetLastWorldIdInScene())
            {
                return null;
            }
        }
        return InitWorld(worldNum);
    }

    /// <summary>
    /// Base setup runs first, then every object in Pools is registered with PoolManager before any
    /// pooled view property can spawn from it. A zero-length fade-out event is raised last.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        foreach (GameObject pool in Pools)
        {
            PoolManager.Init(pool);
        }
        NetworkHost.Instance.Init();
        CitrusEventManager.instance.Raise<SceneFader.SceneFaderEvent>(new SceneFader.SceneFaderEvent(SceneFader.SceneFaderEvent.Mode.FadeOut, 0f));
    }

    void Start()
    {
        // Unload Unused Assets.
        UnityTimer.Instance.StartTimer(this, 3.5f, UnloadResource);
        // After ten seconds, reports OutOfLife to BIUtility if the count of item 4 is zero or
        // below.
        UnityTimer.Instance.StartTimer(this, 10f, () =>
        {
            if (UserItemManager.Instance.GetCount(4) <= 0)
                BIUtility.Instance.OutOfLife();
        });

        blackShield.SetActive(false);

        // Init World.
        int clearedLevel = UserStatusManager.Instance.GetClearedLevel();
        // The stored unlock world is first reconciled with the cleared level by ResetUnlockWorld,
        // then advanced through NextUnlockWorld before it is saved.
        int unlockWorld = UserStatusManager.Instance.GetUnlockWorld();
        unlockWorld = GameLevelManager.Instance.ResetUnlockWorld(clearedLevel, unlockWorld);
        UserStatusManager.Instance.SetUnlockWorld(GameLevelManager.Instance.NextUnlockWorld(unlockWorld));

        // Ally rewards.
        for (int i = 1; i <= GameSkillManager.Instance.GetPetCount(); i++)
        {
            // Pet ids run from 1 through GetPetCount inclusive, and a skin is granted for each one
            // AllyAvailableObselete reports.
            if (GameSkillManager.Instance.AllyAvailableObselete(i))
            {
                GameSkillManager.Instance.GrantSkinForChar(i);
            }
        }
        // A stored Davinci purchase flag of 1 guarantees that character 3 is granted.
        if (UserStatusManager.Instance.GetDavinciPurchase() == 1)
        {
            if (!GameSkillManager.Instance.AllyAvailable(3))
            {
                GameSkillManager.Instance.GrantSkinForChar(3);
            }
        }

        // Past cleared level 7, character 1 is granted if it is missing, and below it replaces
        // skin 0 as the last used skin.
        int item0LevelLimit = 7;
        if (clearedLevel > item0LevelLimit)
        {
            if (!GameSkillManager.Instance.AllyAvailable(1))
            {
                GameSkillManager.Instance.GrantSkinForChar(1);
            }
        }

        // Stored skins that are not available fall back to 1 if that is available, else to 0. An
        // available skin 0 becomes 1 once more than 7 levels are cleared: cleared 9 with stored
        // skin 0 gives 1. The result is saved and announced with SelectSkinEvent.
        int lastSkin = (int)UserStatusManager.Instance.GetLastUsedCharId();
        // Fail Safe Last Used Skin.
        if (!GameSkillManager.Instance.AllyAvailable(lastSkin))
        {
            if (GameSkillManager.Instance.AllyAvailable(1))
            {
                lastSkin = 1;
            }
            else
            {
                lastSkin = 0;
            }
        }
        else
        {
            if (clearedLevel > item0LevelLimit)
            {
                if (lastSkin == 0)
                {
                    lastSkin = 1;
                }
            }
        }
        UserStatusManager.Instance.SetLastUsedCharId(lastSkin);
        CitrusEventManager.instance.Raise<SelectSkinEvent>(new SelectSkinEvent(lastSkin, true, true, true));

        BIUtility.Instance.UpdateProfile();

        // At the end of a planet the map neither walks the icon to the next level nor opens the
        // next level view by itself.
        bool bIsTheEndOfPlanet = GameLevelManager.Instance.LevelIsTheEndOfPlanet(clearedLevel);

        if (bIsTheEndOfPlanet)
        {
            GameLevelManager.Instance.GoToNextLevel = false;
            GameLevelManager.Instance.ShowPopup = false;
        }

        // Hide Popup if complete Tutorial Arrow
        if(clearedLevel == 7 && UserStatusManager.Instance.GetTutorials()[53] < 1)
        {
            // ShowPopup is what ShowNextLoadLevelView reads, so clearing it keeps the next level
            // view from opening automatically.
            GameLevelManager.Instance.ShowPopup = false;
        }


        // The focus level id is one-based, so 1 is subtracted before asking which planet it
        // belongs to.
        int currentFocusLevel = GetCurrentFocusLevelId();
        int targetPlanet = GameLevelManager.Instance.ChangeLevelToPlanet(currentFocusLevel -1);

        // Last map status 0 means a world view was showing (ShowWorldWithIndex stores 0, HideWorld
        // stores 1). Setting bNeedProcessWorldEvents lets Update run ProcessEnteringMap after the
        // worlds are set up.
        if (UserStatusManager.Instance.GetLastMapStatus() == 0)
        {
            bNeedProcessWorldEvents = true;

            PlanetIndexBg.SetActive(false);
            PlanetIndex.SetActive(false);
            currentPlanet = targetPlanet;
            if (targetPlanet > 0)
            {
                MapScroller.SetActive(true);
                InitWorldWithPlanet(targetPlanet);
            }
            else
            {
                TutorMap.SetActive(true);
            }

            // Raised after the planet's worlds are loaded or the tutorial map is activated.
            CitrusEventManager.instance.Raise<InitUIMapWorldEvent>(new InitUIMapWorldEvent());
        }
        else
        {
            bNeedProcessWorldEvents = false;
            currentPlanet = -1;
            // The planet index is centred on the focus planet without animation; crAutoMovePlanet
            // then decides whether to move it further.
            var planetIndex = PlanetIndex.GetComponentInChildren<CenterOnChild>();
            planetIndex.SetCenterPositionImmediately(targetPlanet);

            StartCoroutine(crAutoMovePlanet());
        }
    }

    #region Tween
    /// <summary>
    /// One-shot request to enter the map; Update clears it before starting the coroutine, so each
    /// request runs ProcessEnteringMap once.
    /// </summary>
    bool bNeedProcessWorldEvents = false;
    void Update()
    {
        if (bNeedProcessWorldEvents)
        {
            bNeedProcessWorldEvents = false;
            StartCoroutine(crProcessEnteringMap());
        }
    }

    /// <summary>
    /// Waits for the end of the current frame before entering the map, so work done in the frame
    /// that set the flag has finished first.
    /// </summary>
    IEnumerator crProcessEnteringMap()
    {
        yield return new WaitForEndOfFrame();
        ProcessEnteringMap();
    }
    #endregion

    /// <summary>
    /// World count minus one; ProcessEnteringMap passes it to GridEx.SetLogicChildCount whenever it
    /// changes.
    /// </summary>
    int CurrentLevelCanSee()
    {
        return GameLevelManager.Instance.GetWorldCount() - 1;
    }

    /// <summary>
    /// Every listener added here has a matching removal in OnDisable; a new event needs both lines
    /// or the handler stays registered after the object is disabled.
    /// </summary>
    void OnEnable()
    {
        CitrusEventManager.instance.AddListener<ShowMessageEvent>(OnShowMessageEvent);
        CitrusEventManager.instance.AddListener<ShowRewardEvent>(OnShowRewardEvent);
        CitrusEventManager.instance.AddListener<ShowAskForStaminaEvent>(OnShowAskForStaminaEvent);
        CitrusEventManager.instance.AddListener<ShowSendStaminaEvent>(OnShowSendStaminaEvent);
        CitrusEventManager.instance.AddListener<ShowNoStaminaEvent>(OnShowNoStaminaEvent);
        CitrusEventManager.instance.AddListener<ShowDiamondEvent>(OnShowDiamondEvent);
        CitrusEventManager.instance.AddListener<ShowGoldEvent>(OnShowGoldEvent);
        CitrusEventManager.instance.AddListener<BlockUserInput>(OnBlockUserInput);
        CitrusEventManager.instance.AddListener<DiamondPurchaseSucceedEvent>(OnDiamondPurchaseSucceedEvent);
        CitrusEventManager.instance.AddListener<PurchaseStartPackEvent>(OnPurchaseStartPackEvent);
        CitrusEventManager.instance.AddListener<PurchaseDavinciPackEvent>(OnPurchaseDavinciPackEvent);
        CitrusEventManager.instance.AddListener<PurchaseUnlockEvent>(OnPurchaseUnlockEvent);
        CitrusEventManager.instance.AddListener<ShowConfirmationEvent>(OnShowConfirmationEvent);
        CitrusEventManager.instance.AddListener<FacebookRewardAnimationEvent>(OnFacebookRewardAnimationEvent);
        CitrusEventManager.instance.AddListener<ShowAchievementEvent>(OnShowAchievementEvent);
        CitrusEventManager.instance.AddListener<ShowElementDetailEvent>(OnShowElementDetailEvent);
        CitrusEventManager.instance.AddListener<ShareFinishedEvent>(OnShareFinishedEvent);
        CitrusEventManager.instance.AddListener<ShowFeedbackEvent>(OnShowFeedbackEvent);
    }

    void OnDisable()
    {
        CitrusEventManager.instance.RemoveListener<ShowMessageEvent>(OnShowMessageEvent);
        CitrusEventManager.instance.RemoveListener<ShowRewardEvent>(OnShowRewardEvent);
        CitrusEventManager.instance.RemoveListener<ShowAskForStaminaEvent>(OnShowAskForStaminaEvent);
        CitrusEventManager.instance.RemoveListener<ShowSendStaminaEvent>(OnShowSendStaminaEvent);
        CitrusEventManager.instance.RemoveListener<ShowNoStaminaEvent>(OnShowNoStaminaEvent);
        CitrusEventManager.instance.RemoveListener<ShowDiamondEvent>(OnShowDiamondEvent);
        CitrusEventManager.instance.RemoveListener<ShowGoldEvent>(OnShowGoldEvent);
        CitrusEventManager.instance.RemoveListener<BlockUserInput>(OnBlockUserInput);
        CitrusEventManager.instance.RemoveListener<DiamondPurchaseSucceedEvent>(OnDiamondPurchaseSucceedEvent);
        CitrusEventManager.instance.RemoveListener<PurchaseStartPackEvent>(OnPurchaseStartPackEvent);
        CitrusEventManager.instance.RemoveListener<PurchaseDavinciPackEvent>(OnPurchaseDavinciPackEvent);
        CitrusEventManager.instance.RemoveListener<PurchaseUnlockEvent>(OnPurchaseUnlockEvent);
        CitrusEventManager.instance.RemoveListener<ShowConfirmationEvent>(OnShowConfirmationEvent);
        CitrusEventManager.instance.RemoveListener<FacebookRewardAnimationEvent>(OnFacebookRewardAnimationEvent);
        CitrusEventManager.instance.RemoveListener<ShowAchievementEvent>(OnShowAchievementEvent);
        CitrusEventManager.instance.RemoveListener<ShowElementDetailEvent>(OnShowElementDetailEvent);
        CitrusEventManager.instance.RemoveListener<ShareFinishedEvent>(OnShareFinishedEvent);
        CitrusEventManager.instance.RemoveListener<ShowFeedbackEvent>(OnShowFeedbackEvent);
    }

    /// <summary>
    /// bBlockInput shows or hides the shield, and bImage shows or hides all of its children, so
    /// input can be blocked with the shield's images hidden. Reading BlockInputView loads the
    /// shield on first use, even for an unblock request.
    /// </summary>
    void OnBlockUserInput(BlockUserInput e)
    {
        BlockInputView.SetActive(e.bBlockInput);
        // If true, means you want to show image.
        for (int i = 0; i < BlockInputView.transform.childCount; i++)
        {
            BlockInputView.transform.GetChild(i).gameObject.SetActive (e.bImage);
        }
    }

    void OnShowMessageEvent(ShowMessageEvent e)
    {
        ShowMessage(e.message, e.extra);
    }

    void OnShowRewardEvent(ShowRewardEvent e)
    {
        ShowRewards(e.ItemIds, e.ItemCounts);
    }

    /// <summary>
    /// Ask-for-stamina and send-stamina events open the same friend help view in different modes,
    /// subject to bLockScreen.
    /// </summary>
    void OnShowAskForStaminaEvent(ShowAskForStaminaEvent e)
    {
        ShowFriendHelpView(UIFriendHelpView.FriendHelpMode.AskForStamina);
    }

    void OnShowSendStaminaEvent(ShowSendStaminaEvent e)
    {
        ShowFriendHelpView(UIFriendHelpView.FriendHelpMode.SendStamina);
    }

    void OnShowNoStaminaEvent(ShowNoStaminaEvent e)
    {
        ShowRestoreLifeView();
    }

    /// <summary>
    /// bForce is passed through so the diamond view can open while bLockScreen is set.
    /// </summary>
    void OnShowDiamondEvent(ShowDiamondEvent e)
    {
        ShowDiamondView(e.bForce);
    }

    void OnShowGoldEvent(ShowGoldEvent e)
    {
        ShowGoldView();
    }

    void OnShowAchievementEvent(ShowAchievementEvent e)
    {
        ShowAchievementView();
    }

    void OnShowElementDetailEvent(ShowElementDetailEvent e)
    {
        ElementDetailView.GetComponent<UIElementDetailView>().Show();
    }

    /// <summary>
    /// The reward status is set to 2 first, so the checks for status 1 in ProcessPopups and
    /// crProcessWindowPostClose do not grant it again. The amount comes from value entry 50. After
    /// the grant the resources are refreshed, logged and uploaded, and the reward popup comes last.
    /// </summary>
    void OnFacebookRewardAnimationEvent(FacebookRewardAnimationEvent e)
    {
        UserStatusManager.Instance.SetFacebookReward(2);
        GameSoundManager.Instance.PlaySFX(GameSoundManager.Instance.earnDiamondSoundName);
        int reward = GameValueManager.Instance.GetValue(50).Value;
        UserItemManager.Instance.AddItem(UserItemManager.diamondId, reward);
        CitrusEventManager.instance.Raise<ResourceUpdateEvent>(new ResourceUpdateEvent());
        BIUtility.Instance.GetFacebookRewards(reward);
        NetworkHost.Instance.UploadAllUserData(false);
        CitrusEventManager.instance.Raise<ShowRewardEvent>(new ShowRewardEvent(UserItemManager.diamondId, reward));
    }

    #region Purchase
    /// <summary>
    /// Ignored unless ProcessPopups is waiting on a stored receipt (bDelayIAPFinish false);
    /// otherwise the message is shown and the flag released.
    /// </summary>
    void OnPurchaseStartPackEvent(PurchaseStartPackEvent e)
    {
        if (bDelayIAPFinish)
        {
            return;
        }
        StartCoroutine(crProcessDelayStarterPack());
    }

    void OnDiamondPurchaseSucceedEvent(DiamondPurchaseSucceedEvent e)
    {
        if (bDelayIAPFinish)
        {
            return;
        }
        StartCoroutine(crProcessDelayDiamonds(e.bUnlimited, e.purchasePrice));
    }

    /// <summary>
    /// Shows the StarterPack_Done message, polls until no message is open, then sets
    /// bDelayIAPFinish so ProcessPopups moves past its purchase step.
    /// </summary>
    IEnumerator crProcessDelayStarterPack()
    {
        CitrusEventManager.instance.Raise<ShowMessageEvent>(new ShowMessageEvent("StarterPack_Done", null));
        while (UnityScene.GetCurrentSceneWithCommonPopups().HaveMessage())
        {
            yield return null;
        }
        bDelayIAPFinish = true;
    }

    void OnPurchaseDavinciPackEvent(PurchaseDavinciPackEvent e)
    {
        if (bDelayIAPFinish)
        {
            return;
        }
        StartCoroutine(crProcessDelayDavinciPack());
    }

    /// <summary>
    /// Rewards and Counts are parallel lists: entry i of one is shown with entry i of the other.
    /// After the reward popup closes, the scene's crProcessSkinGain(3) runs to completion before
    /// bDelayIAPFinish is released.
    /// </summary>
    IEnumerator crProcessDelayDavinciPack()
    {
        List<int> Rewards = new List<int>();
        List<int> Counts = new List<int>();
        Rewards.Add(1020);
        Rewards.Add(UserItemManager.diamondId);
        Counts.Add(1);
        Counts.Add(135);
        CitrusEventManager.instance.Raise<ShowRewardEvent>(new ShowRewardEvent(Rewards, Counts));
        while (UnityScene.GetCurrentSceneWithCommonPopups().HaveMessage())
        {
            yield return null;
        }
        yield return UnityScene.GetCurrentSceneWithCommonPopups().StartCoroutine(UnityScene.GetCurrentSceneWithCommonPopups().crProcessSkinGain(3));
        bDelayIAPFinish = true;
    }

    void OnShowConfirmationEvent(ShowConfirmationEvent e)
    {
        ShowConfirmationView(e.info, e.yesCallback);
    }

    /// <summary>
    /// The purchase price is shown as the diamond amount. When unlimited life came with the
    /// purchase, a second notice follows and must also be closed before bDelayIAPFinish is
    /// released.
    /// </summary>
    IEnumerator crProcessDelayDiamonds(bool bWithUnlimitedLife, int price)
    {
        CitrusEventManager.instance.Raise<ShowRewardEvent>(new ShowRewardEvent(UserItemManager.diamondId, price));
        while (UnityScene.GetCurrentSceneWithCommonPopups().HaveMessage())
        {
            yield return null;
        }
        if (bWithUnlimitedLife)
        {
            CitrusEventManager.instance.Raise<ShowMessageEvent>(new ShowMessageEvent("Unlimited_Life_Notice", null));
            while (UnityScene.GetCurrentSceneWithCommonPopups().HaveMessage())
            {
                yield return null;
            }
        }
        bDelayIAPFinish = true;
    }

    /// <summary>
    /// Logs the unlock with type 3 and unlocks the next world, only while ProcessPopups is waiting
    /// on a receipt.
    /// </summary>
    void OnPurchaseUnlockEvent(PurchaseUnlockEvent e)
    {
        if (bDelayIAPFinish)
        {
            return;
        }
        BIUtility.Instance.UnlockWithType(3);
        UnlockNextWorld();
    }

    /// <summary>
    /// Announces the world after the stored unlock world and clears the friends who helped with the
    /// previous unlock. Each request is read as a dictionary with object, action_type and id
    /// entries, and the object entry as a dictionary with an id entry. Sent requests whose object
    /// id equals NetworkHost.unlockID are deleted remotely and locally. The loop runs backwards so
    /// removing an entry does not skip the next one.
    /// </summary>
    public void UnlockNextWorld()
    {
        int worldIndex = UserStatusManager.Instance.GetUnlockWorld() + 1;
        GameSoundManager.Instance.PlaySFX(GameSoundManager.Instance.unlockSoundName);
        CitrusEventManager.instance.Raise<UnlockMapWorldEvent>(new UnlockMapWorldEvent(worldIndex));
        UserSocialManager.Instance.SocialSave.HelpedFriends.Clear();
        UserSocialManager.Instance.SocialSave.HelpedFriendsImage.Clear();
        UserSocialManager.Instance.SaveData();

        List<object> requests = UserSocialManager.Instance.SocialSave.RequestsList;
        for (int i = requests.Count - 1; i >= 0; i--)
        {
            object request = requests[i];
            Dictionary<string, object> requestDic = request as Dictionary<string, object>;
            Dictionary<string, object> objectDic = requestDic["object"] as Dictionary<string, object>;
            if (requestDic["action_type"] as string == "send" && objectDic["id"] as string == NetworkHost.unlockID)
            {
                NetworkHost.Instance.DeleteMessage(requestDic["id"] as string, false);
                requests.Remove(request);
            }
        }
        CitrusEventManager.instance.Raise<UpdateMailEvent>(new UpdateMailEvent());
        NetworkHost.Instance.UploadAllUserData(false);
    }
    #endregion

    #region Jump
    public void JumpToWorld(int world)
    {
    }

    /// <summary>
    /// A shown planet is hidden first; HideWorld does its work after CloudAnimationDelay.
    /// ForceFocusLevel is read when ProcessEnteringMap next creates the icon for the newly shown
    /// planet.
    /// </summary>
    public void JumpToPlanet(int targetPlanet, int level)
    {
        if (currentPlanet > 0)
        {
            HideWorld(targetPlanet);
        }
        ForceFocusLevel = level;
        ShowWorldWithIndex(targetPlanet);
    }

    /// <summary>
    /// Takes a zero-based level. A level on another planet is handed to JumpToPlanet. The tutorial
    /// planet does not scroll. Otherwise the grid is moved vertically so the level lines up with
    /// the screen centre.
    /// </summary>
    public void JumpToLevel(int level)
    {
        int planet = GameLevelManager.Instance.ChangeLevelToPlanet(level);
        if (currentPlanet != planet)
        {
            JumpToPlanet(planet, level);
            return;
        }
        if (planet == 0)
        {
            return;
        }

        Vector3 levelPos = GetLevelPosition(level);
        // The centre point is taken at the level's own viewport depth, so only the vertical
        // difference between the two world points is removed from the grid.
        Vector3 viewportPos = Camera.main.WorldToViewportPoint(levelPos);
        Vector3 centerPos = Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, viewportPos.z));
        Vector3 offset = levelPos - centerPos;
        Vector3 gridPos = WorldGrid.transform.position;
        gridPos.y -= offset.y;
        WorldGrid.transform.position = gridPos;

        // Scrolling past the top is undone by snapping the grid back to zero, which also resets x.
        if (WorldGrid.transform.localPosition.y > 0f)
        {
            WorldGrid.transform.localPosition = Vector3.zero;
        }

        // Lowest allowed grid y: minus the planet's world cells and both paddings, plus one screen
        // height in reference-width units (reference width × screen height / screen width). With
        // 2649-unit cells, 5 worlds, no padding, reference width 1080 and a 1080×1920 screen:
        // -13245 + 1920 = -11325.
        float minY = -WorldGrid.cellSize.y * GameLevelManager.Instance.GetWorldCountOnPlanet(currentPlanet)
            - WorldGrid.padding.bottom - WorldGrid.padding.top
            + WorldGrid.transform.parent.parent.GetComponent<UnityEngine.UI.CanvasScaler>().referenceResolution.x * Screen.height / Screen.width;
        if (WorldGrid.transform.localPosition.y < minY)
        {
            WorldGrid.transform.localPosition = new Vector3(0f, minY, 0f);
        }
    }

    /// <summary>
    /// Clears any old walk target and refreshes the grid's logical child count. The first time per
    /// shown world it creates the icon and focuses the map. It then starts ProcessPopups once for
    /// that world.
    /// </summary>
    void ProcessEnteringMap()
    {
        levelTarget = -1;
        int levelCanSee = CurrentLevelCanSee();
        if (levelCanSee != mCurrentLevelCanSee)
        {
            mCurrentLevelCanSee = levelCanSee;
            WorldGrid.GetComponent<GridEx>().SetLogicChildCount(mCurrentLevelCanSee);
        }

        if (!mPlayerCursorInited)
        {
            mPlayerCursorInited = true;
            icon = Instantiate(PlayerIcon, map).GetComponent<UIPlayerIcon>();
            icon.InitCharacter();
            // The one-based focus id becomes zero-based and is clamped to the range 0 to level
            // count minus one.
            int focusLevel = GetCurrentFocusLevelId() - 1;
            if (focusLevel < 0)
            {
                focusLevel = 0;
            }
            if (focusLevel >= GameLevelManager.Instance.GetLevelCount())
            {
                focusLevel = GameLevelManager.Instance.GetLevelCount() - 1;
            }

            int planet = GameLevelManager.Instance.ChangeLevelToPlanet(focusLevel);
            int world = GameLevelManager.Instance.ChangeLevelToWorld(focusLevel);
            int subLevel = GameLevelManager.Instance.ChangeLevelToSubLevel(focusLevel);
            // World index relative to the planet's first world, which is also the grid child
            // index: world 5 on a planet whose worlds start at 3 is child 2.
            int currentWorld = world - GameLevelManager.Instance.MaxWorldOnPlanet(planet - 1);

            // A forced level replaces focusLevel for the jump and the walk target, but planet,
            // world and subLevel above still come from the stored focus.
            if (ForceFocusLevel >= 0)
            {
                focusLevel = ForceFocusLevel;
            }

            if (planet == currentPlanet)
            {
                UIMapWorld uiWorld = null;
                if (currentPlanet > 0)
                {
                    JumpToLevel(focusLevel);
                    uiWorld = WorldGrid.transform.GetChild(currentWorld).GetComponent<OnlyEnableInCamera>().GetContent(0).GetComponent<UIMapWorld>();
                    uiWorld.GetLevelPosition(subLevel, false);
                }
                else
                {
                    uiWorld = TutorMap.GetComponentInChildren<UIMapWorld>();
                    uiWorld.GetLevelPosition(subLevel, true);
                }

                // The stored last-visited level becomes the one-based id of the next level, and
                // levelTarget its zero-based index. With focusLevel 11, 13 is stored and the icon
                // later walks to level 12.
                if (GameLevelManager.Instance.GoToNextLevel)
                {
                    UserStatusManager.Instance.SetLastVisitedLevel(focusLevel + 2);
                    levelTarget = focusLevel + 1;
                }
            }
            else if (ForceFocusLevel >= 0)
            {
                JumpToLevel(ForceFocusLevel);
            }
            else
            {
                // Without a forced level on a different planet, the map jumps to the cleared
                // count, capped at the planet's last level index.
                int lastLevelOnPlanet = GameLevelManager.Instance.MaxLevelNumOnPlanet(currentPlanet) - 1;
                int clearedLevel = UserStatusManager.Instance.GetClearedLevel();
                JumpToLevel(Mathf.Min(lastLevelOnPlanet, clearedLevel));
            }
            ForceFocusLevel = -1;
        }

        if (!bProcessPopup)
        {
            bProcessPopup = true;
            processPopupsRoutine = StartCoroutine(ProcessPopups());
        }
    }

    /// <summary>
    /// Takes a zero-based level and returns its position from the UIMapWorld of its grid child, or
    /// from the tutorial map when currentPlanet is 0. Negative levels assert and return
    /// Vector3.zero.
    /// </summary>
    Vector3 GetLevelPosition(int level)
    {
        if (level < 0)
        {
            GameDebug.Assert(false, "Level number should not be minus");
            return Vector3.zero;
        }

        int planet = GameLevelManager.Instance.ChangeLevelToPlanet(level);
        int world = GameLevelManager.Instance.ChangeLevelToWorld(level);
        int subLevel = GameLevelManager.Instance.ChangeLevelToSubLevel(level);
        int currentWorld = world - GameLevelManager.Instance.MaxWorldOnPlanet(planet - 1);
        int maxLevelOnPlanet = GameLevelManager.Instance.MaxLevelNumOnPlanet(currentPlanet);
        int tutorLevelCount = GameLevelManager.Instance.GetTutorLevelCount();

        // Levels past the planet's end are extrapolated one step along the last spacing: a last
        // level at (0,100) and the one before at (0,80) give (0,120). MoveIconToLevel relies on
        // this when asking for the level after the last one.
        if (currentPlanet > 0 && level >= maxLevelOnPlanet)
        {
            Vector3 lastPos = GetLevelPosition(maxLevelOnPlanet - 1);
            Vector3 beforeLastPos = GetLevelPosition(maxLevelOnPlanet - 2);
            return 2f * lastPos - beforeLastPos;
        }

        // Same extrapolation on the tutorial map, past its tutorial level count; both branches
        // need at least two levels, or the negative index hits the guard above and yields
        // Vector3.zero.
        if (currentPlanet == 0 && level >= tutorLevelCount)
        {
            Vector3 lastPos = GetLevelPosition(tutorLevelCount - 1);
            Vector3 beforeLastPos = GetLevelPosition(tutorLevelCount - 2);
            return 2f * lastPos - beforeLastPos;
        }

        UIMapWorld uiWorld = null;
        Vector3 position;
        if (currentPlanet > 0)
        {
            uiWorld = WorldGrid.transform.GetChild(currentWorld).GetComponent<OnlyEnableInCamera>().GetContent(0).GetComponent<UIMapWorld>();
            position = uiWorld.GetLevelPosition(subLevel, false);
        }
        else
        {
            uiWorld = TutorMap.GetComponentInChildren<UIMapWorld>();
            position = uiWorld.GetLevelPosition(subLevel, true);
        }
        return position;
    }
    #endregion

    /// <summary>
    /// World number of the first grid child, or 0 when the grid is empty.
    /// </summary>
    int GetFirstWorldIdInScene()
    {
        return GetWorldIdFromSceneIdx(0);
    }

    /// <summary>
    /// Returns levelTarget, which is -1 whenever no walk is pending.
    /// </summary>
    public int GetLevelTarget()
    {
        return levelTarget;
    }

    /// <summary>
    /// Returns the one-based stored last-visited level when it is positive. Otherwise it uses the
    /// cleared level, raised to at least 1, and stores it, so later calls return the stored value.
    /// </summary>
    int GetCurrentFocusLevelId()
    {
        // 0 means don't know the highest clear level. 
        int lastVisitedLevel = UserStatusManager.Instance.GetLastVisitedLevel();
        if (lastVisitedLevel > 0)
        {
            return lastVisitedLevel;
        }

        // 0 means player does nothing.
        int clearedLevel = UserStatusManager.Instance.GetClearedLevel();
        if (clearedLevel <= 0)
        {
            clearedLevel = 1;
        }
        UserStatusManager.Instance.SetLastVisitedLevel(clearedLevel);
        return clearedLevel;
    }

    /// <summary>
    /// Parses the second '_' segment of the child's name; Int32.Parse throws if that segment is not
    /// a number. An empty grid yields 0 without reading any child.
    /// </summary>
    int GetWorldIdFromSceneIdx(int idx)
    {
        if (WorldGrid.transform.childCount == 0)
            return 0;
        return System.Int32.Parse(WorldGrid.transform.GetChild(idx).name.Split(new char[] {'_'})[1]);

    }

    /// <summary>
    /// World number of the last grid child; 0 for an empty grid because GetWorldIdFromSceneIdx
    /// checks for that before indexing.
    /// </summary>
    int GetLastWorldIdInScene()
    {
        return GetWorldIdFromSceneIdx(WorldGrid.transform.childCount - 1);
    }

    public void UnloadResource()
    {
    }

    public void PlayTransitionCloud()
    {
        // Raises a one-second FadeIn scene fader event; callers wait CloudAnimationDelay or 0.8
        // seconds before swapping the content.
        CitrusEventManager.instance.Raise<SceneFader.SceneFaderEvent>(new SceneFader.SceneFaderEvent(SceneFader.SceneFaderEvent.Mode.FadeIn, 1.0f));
    }

    /// <summary>
    /// Positive index: loads that planet's worlds into the grid. Index 0: activates the tutorial
    /// map with its world reset to the local origin. Negative values do nothing. After 0.2 seconds
    /// the planet index is hidden, map status 0 is stored and Update is asked to enter the map.
    /// </summary>
    public void ShowWorldWithIndex(int index)
    {
        if (index > 0)
        {
            currentPlanet = index;
            MapScroller.SetActive(true);

            InitWorldWithPlanet(index);

            CitrusEventManager.instance.Raise<InitUIMapWorldEvent>(new InitUIMapWorldEvent());

            UnityTimer.Start(this, 0.2f, () =>
            {
                PlanetIndexBg.SetActive(false);
                PlanetIndex.SetActive(false);
                bNeedProcessWorldEvents = true;
                UserStatusManager.Instance.SetLastMapStatus(0);
            });
        }
        else if (index == 0)
        {
            currentPlanet = index;
            TutorMap.SetActive(true);
            TutorMap.GetComponentInChildren<UIMapWorld>().transform.localPosition = Vector3.zero;
            CitrusEventManager.instance.Raise<InitUIMapWorldEvent>(new InitUIMapWorldEvent());
            UnityTimer.Start(this, 0.2f, () =>
            {
                PlanetIndexBg.SetActive(false);
                PlanetIndex.SetActive(false);
                bNeedProcessWorldEvents = true;
                UserStatusManager.Instance.SetLastMapStatus(0);
            });
        }
    }

    /// <summary>
    /// After the fade, the map is torn down and the planet index shown. PoolManager.DespawnAll
    /// makes every cached pooled view inactive, so the next access spawns a new one. The world
    /// children and the icon are destroyed, and bProcessPopup and mPlayerCursorInited are cleared
    /// so the next shown world runs its entry steps again.
    /// </summary>
    public void HideWorld(int targetPlanet = -1)
    {
        PlayTransitionCloud();
        UnityTimer.Start(this, CloudAnimationDelay, () =>
        {
            PoolManager.DespawnAll();
            GameTutorialMain.Instance.ResetAllTutorDict();
            PlanetIndexBg.SetActive(true);
            PlanetIndex.SetActive(true);
            MapScroller.SetActive(false);
            TutorMap.SetActive(false);
            WorldGrid.transform.localPosition = Vector3.zero;
            if (icon != null && icon.gameObject != null)
            {
                GameObject.Destroy(icon.gameObject);
            }
            icon = null;

            var childCount = WorldGrid.transform.childCount;
            for (int i = childCount - 1; i >= 0; i--)
            {
                GameObject.Destroy(WorldGrid.transform.GetChild(i).gameObject);
            }
            bNeedProcessWorldEvents = false;
            mPlayerCursorInited = false;
            UserStatusManager.Instance.SetLastMapStatus(1);

            var planetIndex = PlanetIndex.GetComponentInChildren<CenterOnChild>();
            // The index centres on targetPlanet when given, otherwise on the planet being left;
            // currentPlanet is set to -1 only after that.
            if (targetPlanet != -1)
            {
                planetIndex.SetCenterPositionImmediately(targetPlanet);
            }
            else
            {
                if (currentPlanet != -1)
                {
                    planetIndex.SetCenterPositionImmediately(currentPlanet);
                }
            }
            currentPlanet = -1;

            bProcessPopup = false;

            StartCoroutine(crAutoMovePlanet());
        });
    }

    /// <summary>
    /// Blocks input and waits a second, then centres the planet index with animation only when a
    /// tutorial, a pending unlock or the final level calls for it. Input is unblocked before the
    /// tutorial runs and before the unlock view opens.
    /// </summary>
    IEnumerator crAutoMovePlanet()
    {
        CitrusEventManager.instance.Raise<BlockUserInput>(new BlockUserInput(true));

        var planetIndex = PlanetIndex.GetComponentInChildren<CenterOnChild>();

        yield return new WaitForSeconds(1f);

        int level = UserStatusManager.Instance.GetClearedLevel();
        int world = GameLevelManager.Instance.ChangeLevelToWorld(level);
        int planet = GameLevelManager.Instance.ChangeLevelToPlanet(level);

        bool bNeedUnlock = NeedUnlockEnteringMap ();
        bool bNeedTutor = GameTutorialMain.Instance.CheckTutorialTogglePlanet(level);
        // When every level is cleared, the index moves one planet past the last level's planet.
        bool bLastLevel = level == GameLevelManager.Instance.GetLevelCount();
        if (bLastLevel)
        {
            planet++;
        }
        if (bNeedTutor || bNeedUnlock || bLastLevel)
        {
            planetIndex.SetCenterPosition(planet, 4.5f);
            while (planetIndex.IsCentering())
            {
                yield return null;
            }
        }

        CitrusEventManager.instance.Raise<BlockUserInput>(new BlockUserInput(false));

        if (bNeedTutor)
        {
            GameTutorialMain.Instance.CheckIsDeleyDone(GameTutorialMain.Tutorial_Delay_1);
            while (GameTutorialManager.Instance.RunTutorial)
            {
                yield return null;
            }
        }
        if (bNeedUnlock)
        {
            // ShowUnlockWorldView receives the world minus 2; that view still checks bLockScreen
            // and NeedUnlockEnteringMap itself.
            int worldIndex = world - 2;
            ShowUnlockWorldView(worldIndex);
        }
    }

    /// <summary>
    /// The cell height is set before any world is placed, because JumpToLevel's scroll limit and
    /// InitWorld's shift when prepending both use it. Worlds run from MaxWorldOnPlanet(planet - 1)
    /// up to, not including, MaxWorldOnPlanet(planet): bounds 3 and 8 load worlds 3 to 7.
    /// </summary>
    void InitWorldWithPlanet (int planet)
    {
        if(planet == 1)
        {
            WorldGrid.cellSize = new Vector2(WorldGrid.cellSize.x, 2362);
        }else
        {
            WorldGrid.cellSize = new Vector2(WorldGrid.cellSize.x, 2649);
        }

        for (int i = GameLevelManager.Instance.MaxWorldOnPlanet(planet - 1); i < GameLevelManager.Instance.MaxWorldOnPlanet(planet); i++)
        {
            InitWorld(i);
        }
    }

    /// <summary>
    /// Numbers outside the grid's current first–last range are loaded from worlds/world_N_ and
    /// added to the grid; numbers inside it are looked up among the existing children. Returns null
    /// if loading fails or no child matches. On an empty grid the range is 0–0, so world 3 is
    /// loaded and appended; world 4 then follows it.
    /// </summary>
    GameObject InitWorld(int worldNum)
    {
        GameObject world = null;

        int firstWorldID = GetFirstWorldIdInScene();
        int lastWorldID = GetLastWorldIdInScene();

        bool dependency = (firstWorldID > worldNum || lastWorldID < worldNum);
        if (dependency)
        {
            string path = "worlds/world_" + worldNum + "_";
            world = GameAssetManager.LoadGameObject(path, true);
            if (world != null)
            {
                world.transform.SetParent (WorldGrid.transform, false);
                // A world placed before the current first one becomes the first sibling to keep
                // ascending order, and the grid is moved down one cell height.
                if (firstWorldID  > worldNum)
                {
                    var pos = (WorldGrid.transform as RectTransform).localPosition;
                    pos.y -= WorldGrid.cellSize.y;
                    (WorldGrid.transform as RectTransform).anchoredPosition = pos;
                    world.transform.SetAsFirstSibling();
                }
            }
        }
        else
        {
            for (int i = 0; i < WorldGrid.transform.childCount; i++)
            {
                if (GetWorldIdFromSceneIdx(i) == worldNum)
                {
                    world = WorldGrid.transform.GetChild(i).gameObject;
                    break;
                }
            }
        }
        return world;
    }

    /// <summary>
    /// Worlds are only deactivated here, not destroyed; the icon is moved under this object,
    /// keeping its world position, and hidden.
    /// </summary>
    public void TurnOffAllWorld()
    {
        if (icon != null)
        {
            GameObject go = icon.gameObject;
            go.transform.SetParent(transform, true);
            go.SetActive(false);
        }

        for (int i = 0; i < WorldGrid.transform.childCount; i++)
        {
            WorldGrid.transform.GetChild(i).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Advances and saves the unlock world; only when it is below the world count does the map move
    /// on. In that case the planet for world index + 2 loses its greyscale, the index snaps to it,
    /// the last-visited level becomes cleared + 1, and the planet opens after the fade.
    /// </summary>
    public void UnlockWorld(int worldIndex)
    {
        worldIndex = GameLevelManager.Instance.NextUnlockWorld(worldIndex);
        UserStatusManager.Instance.SetUnlockWorld(worldIndex);
        if(worldIndex < GameLevelManager.Instance.GetWorldCount())
        {
            int planet = GameLevelManager.Instance.ChangeWorldToPlanet(worldIndex + 2);
            CitrusEventManager.instance.Raise<RemoveGreyScaleEvent>(new RemoveGreyScaleEvent(planet));
            var planetIndex = PlanetIndex.GetComponentInChildren<CenterOnChild>();
            planetIndex.SetCenterPositionImmediately(planet);
            PlayTransitionCloud();
            UserStatusManager.Instance.SetLastVisitedLevel(UserStatusManager.Instance.GetClearedLevel() + 1);
            UnityTimer.Start(this, CloudAnimationDelay, () =>
            {
                ShowWorldWithIndex(planet);
            });
        }
    }

    public void LoadKitchen()
    {
        UILoadLevelManager.LoadKitchen(true);
    }

    public void LoadItem()
    {
        UILoadLevelManager.LoadItem(true);
    }

    /// <summary>
    /// The quest view opens only when more than 3 levels are cleared; otherwise a text popup is
    /// shown.
    /// </summary>
    public void LoadQuest()
    {
        if (UserStatusManager.Instance.GetClearedLevel() > 3)
        {
            UILoadLevelManager.LoadQuest(true);
        }
        else
        {
            UIPopupPanel.Show("You must had played the level 3.");
        }
    }

    public void LoadPetView()
    {
        UILoadLevelManager.LoadPetView(true);
    }

    public void LoadChallengeView()
    {
        UILoadLevelManager.LoadChallengeView(true);
    }

    public void LoadShop()
    {
        UILoadLevelManager.LoadShop(true);
    }

    public void LoadFriend()
    {
        UILoadLevelManager.LoadFriend(true);
    }

    public void LoadEmail()
    {
        UILoadLevelManager.LoadEmail(true);
    }

    public void LoadChapter()
    {
        UILoadLevelManager.LoadChapter(true);
    }

    /// <summary>
    /// Returns levelSprites[1] for levels up to current and levelSprites[0] beyond. current is the
    /// cleared level while a walk or an unlock is pending, else cleared + 1. With cleared 10 and
    /// nothing pending, level 11 gets sprite 1 and level 12 sprite 0.
    /// </summary>
    public Sprite GetLevelSprite(int levelId)
    {
        if (levelSprites.Count != 4)
        {
            GameDebug.LogError("Please check Level sprites.");
            return null;
        }

        int result = 0;
        int clearedLevel = UserStatusManager.Instance.GetClearedLevel();
        int current = 0;
        if (GameLevelManager.Instance.GoToNextLevel || NeedUnlockEnteringMap(clearedLevel))
        {
            current = clearedLevel;
        }
        else
        {
            current = clearedLevel + 1;
        }
        if (current >= levelId)
        {
            result = 1;
        }
        return levelSprites[result];
    }

    /// <summary>
    /// Clamps starNum to 1..Count before indexing: with three sprites, 5 becomes 3 (index 2) and 0
    /// becomes 1 (index 0).
    /// </summary>
    public Sprite GetlevelStarSprite(int starNum)
    {
        if(starNum > levelStars.Count)
        {
            starNum = levelStars.Count;
        }else if (starNum < 1)
        {
            starNum = 1;
        }
        return levelStars[starNum - 1];
    }

    /// <summary>
    /// Opens the setup view and reports tutorial button 1.
    /// </summary>
    public void ShowSetupView()
    {
        SetupView.SetActive(true);
        GameTutorialMain.Instance.CheckIsTutorialBtn(1);
    }

    public bool ShowMapRewardView(int Id, bool bGetPieces = false)
    {
        return false;
    }

    public override void ShowSkinCollection(int petId)
    {
        SkinCollectionView.GetComponent<UISkinCollectionView>().UpdateInformation(petId);
    }

    /// <summary>
    /// Opens the chest view, waits until it is closed, then shows the skin collection for petId.
    /// </summary>
    public IEnumerator CollectSkin(int petId)
    {
        ShowChestView();
        while(ChestView.activeSelf == true)
        {
            yield return null;
        }
        SkinCollectionView.GetComponent<UISkinCollectionView>().UpdateInformation(petId);
    }

    /// <summary>
    /// Reading SkinCollectionView loads the view on first use, so this check can create it.
    /// </summary>
    public override bool HaveSkinCollection()
    {
        return SkinCollectionView.activeInHierarchy;
    }

    /// <summary>
    /// Message popups go through the pooled common popup, and coroutines here poll HaveMessage
    /// until it closes.
    /// </summary>
    public void ShowMessage(string message, string extra = null)
    {
        CommonPopupView.GetComponent<UICommonPopup>().ShowText(message, extra);
    }

    public override void ShowRewards(List<int> Items, List<int> Count, int tipIndex = 0)
    {
        CommonPopupView.GetComponent<UICommonPopup>().ShowReward(Items, Count, tipIndex);
    }

    public override void ShowLottoryReward(GameDataLottory reward)
    {
        CommonPopupView.GetComponent<UICommonPopup>().ShowLottoryReward(reward);
    }


    /// <summary>
    /// Configures the pooled confirmation with the default type and the given yes callback before
    /// showing it.
    /// </summary>
    public void ShowConfirmationView(string info, Callback yesCallback)
    {
        UIConfirmation view = ConfirmationView.GetComponent<UIConfirmation>();
        view.SetupInformation(info, yesCallback, UIConfirmation.Type.Default);
        view.CommonPopupShow(false, null);
    }

    /// <summary>
    /// The yes callback waits 0.2 seconds, then opens the lottery view. Before that it allows one
    /// ShowLottoryView call through bLockScreen, marks the press and closes confirmations.
    /// StopAllCoroutines also ends the ProcessPopups pass that waits on this reminder; closing the
    /// lottery view later starts a new pass.
    /// </summary>
    public void ShowClawMachineRemindView()
    {
        UIConfirmation view = FreeClawView.GetComponent<UIConfirmation>();
        view.SetupInformation(I2.Loc.ScriptLocalization.Get("Claw_Machine_Free_Desc"), () =>
            {
                UnityTimer.Start(this, 0.2f, () =>
                {
                    bTempUnlockLottoryButton = true;

                    bPressClawMachinePopup = true;
                    BIUtility.Instance.ClawFreePopup("button_go");
                    CitrusEventManager.instance.Raise<ConfirmationCloseEvent>(new ConfirmationCloseEvent());
                    StopAllCoroutines();
                    ShowLottoryView(true);
                });
            }, 
        UIConfirmation.Type.Default);
        view.CommonPopupShow(false, null);
    }

    /// <summary>
    /// Records the level id so ShowTutorial can check the tutorial for the level about to be
    /// played.
    /// </summary>
    public void ShowLoadLevelView(GameLevel level)
    {
        LoadLevelView.Show(level.Id, false);
        pendingLevel = level.Id;
    }

    /// <summary>
    /// Not shown while bLockScreen is set; the view is shown before Setup(true) is called on it.
    /// </summary>
    public void ShowRestoreLifeView()
    {
        if (bLockScreen)
        {
            return;
        }
        UIRestoreLifeView view = RestoreLifeView.GetComponent<UIRestoreLifeView>();
        view.CommonPopupShow(false, null);
        view.Setup(true);
    }

    public void ShowInviteFriendView()
    {
        if (bLockScreen)
        {
            return;
        }
        UIFriendHelpView view = FriendHelpView.GetComponent<UIFriendHelpView>();
        view.UpdateWithMode(UIFriendHelpView.FriendHelpMode.Invite);
        view.CommonPopupShow(false, null);
    }

    /// <summary>
    /// While bLockScreen is set, only a pending bTempUnlockAchievementButton lets the view open,
    /// and then after one second. ProcessPopups waits 1.2 seconds, longer than that delay, before
    /// polling the view.
    /// </summary>
    public void ShowAchievementView()
    {
        if (bLockScreen && !bTempUnlockAchievementButton)
        {
            return;
        }

        if(bTempUnlockAchievementButton)
        {
            UnityTimer.Start(this, 1f, () =>
            {
                AchievementView.GetComponent<UIAchievement>().Show();
            });
        }
        else
        {
            AchievementView.GetComponent<UIAchievement>().Show();
        }

        GameTutorialMain.Instance.CheckIsTutorialBtn(1);
    }

    public void ShowFailPurchaseView()
    {
        FailPurchaseView.GetComponent<UIFailPurchaseView>().Show();
    }

    /// <summary>
    /// Each opening is also logged through BIUtility.LinkIAP.
    /// </summary>
    public void ShowDiamondView(bool bForce = false)
    {
        if (!bForce && bLockScreen)
        {
            return;
        }
        UIDiamondView view = DiamondView.GetComponent<UIDiamondView>();
        view.CommonPopupShow(false, null);
        BIUtility.Instance.LinkIAP();
    }

    /// <summary>
    /// The gold view uses the same UIDiamondView component as the diamond view.
    /// </summary>
    public void ShowGoldView()
    {
        if (bLockScreen)
        {
            return;
        }
        UIDiamondView view = GoldView.GetComponent<UIDiamondView>();
        view.CommonPopupShow(false, null);
    }

    /// <summary>
    /// Returns the chest object so callers can poll activeSelf until it closes.
    /// </summary>
    public override GameObject ShowChestView()
    {
        ChestView.SetActive(true);
        return ChestView;
    }

    /// <summary>
    /// Reading ChestView loads the chest on first use, so this check can create it.
    /// </summary>
    public override bool HaveChestView()
    {
        return ChestView.activeSelf;
    }

    public void ShowFacebookTriggerView()
    {
        if (bLockScreen)
        {
            return;
        }
        FacebookTriggerView.GetComponent<UIFacebookTriggerView>().Show();
    }

    public void ShowSettingView()
    {
        if (bLockScreen)
        {
            return;
        }
        SettingView.GetComponent<UISettingView>().Show();
    }

    public void ShowMailView()
    {
        if (bLockScreen)
        {
            return;
        }
        MailView.GetComponent<UIMailView>().Show();
    }

    /// <summary>
    /// Works only outside the tutorial planet. With a world shown it hides the world, and a pending
    /// bTempUnlockPlanetButton first stops ProcessPopups and holds bLockScreen for 0.6 seconds.
    /// With the index already shown it fades and jumps to the current focus level instead.
    /// </summary>
    public void GoToPlanetIndex()
    {
        if (bLockScreen && !bTempUnlockPlanetButton)
        {
            return;
        }

        GameTutorialMain.Instance.CheckIsTutorialBtn(1);

        if (!GameLevelManager.Instance.IsInTutorPlanet())
        {
            if (!PlanetIndex.activeInHierarchy)
            {
                if(bTempUnlockPlanetButton)
                {
                    // Stops the running ProcessPopups instance.
                    if (processPopupsRoutine != null)
                    {
                        StopCoroutine(processPopupsRoutine);
                        processPopupsRoutine = null;
                    }
                    bLockScreen = true;
                    bTempUnlockPlanetButton = false;
                    UnityTimer.Start(this, 0.6f, () =>
                    {
                        bLockScreen = false;
                        HideWorld();
                    });
                }
                else
                {
                    HideWorld();
                }
            }
            else
            {
                PlayTransitionCloud();
                UnityTimer.Start(this, CloudAnimationDelay, () =>
                {
                    // The one-based focus id is converted to the zero-based level JumpToLevel
                    // takes.
                    JumpToLevel(GetCurrentFocusLevelId() - 1);
                });
            }
        }
    }

    /// <summary>
    /// Map button path: selection -1 with true, and blocked while bLockScreen is set.
    /// </summary>
    public void ShowSkinChooseOnMap()
    {
        if (bLockScreen)
        {
            return;
        }
        SkinChooseView.GetComponent<UISkinChooseView>().ShowWithSelection(-1, true);
    }

    /// <summary>
    /// The view's information is refreshed before it is shown.
    /// </summary>
    public void ShowSyncView()
    {
        UISyncView view = SyncView.GetComponent<UISyncView>();
        view.UpdateInformation();
        view.Show();
    }

    public void ShowRatingView()
    {
        RatingView.GetComponent<UIRating>().Show();
    }

    /// <summary>
    /// Opens only when the screen is not locked and NeedUnlockEnteringMap reports a pending unlock
    /// for the stored cleared level.
    /// </summary>
    public void ShowUnlockWorldView(int worldIndex)
    {
        if (bLockScreen)
        {
            return;
        }
        if(!NeedUnlockEnteringMap())
        {
            return;
        }
        UIUnlockWorldView view = UnlockWorldView.GetComponent<UIUnlockWorldView>();
        view.UpdateWithWorld(worldIndex);
        view.Show();
    }

    /// <summary>
    /// worldIndex defaults to 0 and is passed with the mode to the view before it is shown.
    /// </summary>
    public void ShowFriendHelpView(UIFriendHelpView.FriendHelpMode mode, int worldIndex = 0)
    {
        if (bLockScreen)
        {
            return;
        }
        UIFriendHelpView view = FriendHelpView.GetComponent<UIFriendHelpView>();
        view.UpdateWithMode(mode, worldIndex);
        view.CommonPopupShow(false, null);
    }

    /// <summary>
    /// Unlike ShowSkinChooseOnMap, this path ignores bLockScreen and passes false.
    /// </summary>
    public void ShowSkinChooseView(int psudoSelection = -1)
    {
        UISkinChooseView view = SkinChooseView.GetComponent<UISkinChooseView>();
        view.ShowWithSelection(psudoSelection, false);
    }

    /// <summary>
    /// Used as the callback when the icon finishes walking. A pending purchase result takes
    /// priority: it is released and the auto popup suppressed. Otherwise the next level's view
    /// opens if ShowPopup or force is set, leaving bLockScreen as it is; else the screen is
    /// unlocked.
    /// </summary>
    public void ShowNextLoadLevelView(bool force = false)
    {
        if (!bDelayIAPFinish)
        {
            bDelayIAPFinish = true;
            GameLevelManager.Instance.ShowPopup = false;
        }
        else
        {
            if (GameLevelManager.Instance.ShowPopup || force)
            {
                int levelId = UserStatusManager.Instance.GetClearedLevel() + 1;
                StartCoroutine(AutoLoadLevel(levelId));
                pendingLevel = levelId;
            }
            else
            {
                bLockScreen = false;
            }
        }
    }

    public void ShowStarterPackTrigger()
    {
        StarterPackTriggerView.GetComponent<UIStarterPackTrigger>().Show();
    }

    /// <summary>
    /// Plays the level button's Pressed trigger, waits half a second so it can play, then opens the
    /// load view for that one-based id.
    /// </summary>
    IEnumerator AutoLoadLevel(int levelId)
    {
        GameLevel level = GetGameLevelByID(levelId);
        Animator anim = level.TopImg.GetComponent<Animator>();
        anim.SetTrigger("Pressed");
        yield return new WaitForSeconds(0.5f);

        LoadLevelView.Show(levelId, false);
    }

    /// <summary>
    /// One pass over every pending popup in a fixed order: purchases, social reward, comics,
    /// rating, sync, claw reward, tutorials, achievement, starter pack, failed purchases and claw
    /// reminder. Each step waits for its view to close before the next. It locks the screen at the
    /// start and resets the per-pass flags.
    /// </summary>
    IEnumerator ProcessPopups()
    {
        bLockScreen = true;
        bComicComplete = true;
        bHaveShownPopup = false;
        bPressClawMachinePopup = false;

        yield return new WaitForSeconds(1f);

        // IAP
        while (UserSocialManager.Instance.SocialSave.VerityIAPDic.Count > 0)
        {
            // Takes whichever entry the dictionary enumerates first; entries must be keyed by
            // their Receipt, because removal uses that key and the loop runs until the dictionary
            // is empty.
            IAPData data = null;
            foreach (string key in UserSocialManager.Instance.SocialSave.VerityIAPDic.Keys)
            {
                data = UserSocialManager.Instance.SocialSave.VerityIAPDic[key];
                break;
            }

            // Entries not in FinishPurchase or BeginVerify, or without tokens, are dropped without
            // any popup.
            if ((data.State != IAPData.IAPState.FinishPurchase) && (data.State != IAPData.IAPState.BeginVerify))
            {
                UserSocialManager.Instance.SocialSave.VerityIAPDic.Remove(data.Receipt);
            }
            else if (data.tokens.Count == 0)
            {
                UserSocialManager.Instance.SocialSave.VerityIAPDic.Remove(data.Receipt);
            }
            else
            {
                GameDebug.Log("I am dealing with one unfinished IAP");

                bHaveShownPopup = true;
                // Clearing bDelayIAPFinish lets the purchase event handlers show their results.
                // The pass waits for the state to leave the two pending states, removes the entry,
                // then stays until bDelayIAPFinish is true again.
                bDelayIAPFinish = false;
                NetworkHost.Instance.currentReceiptID = data.Receipt;
                StartCoroutine(UserSocialManager.Instance.crVerify(data.Receipt, data.tokens, data.ItemID));

                while (data.State == IAPData.IAPState.FinishPurchase || data.State == IAPData.IAPState.BeginVerify)
                {
                    yield return null;
                }

                UserSocialManager.Instance.SocialSave.VerityIAPDic.Remove(data.Receipt);

                while (!bDelayIAPFinish)
                {
                    yield return null;
                }
            }
        }

        UserSocialManager.Instance.SocialSave.Save();

        // Facebook Reward
        if (UserStatusManager.Instance.GetFacebookReward() == 1)
        {
            // Status 1 means a pending reward; it becomes 2 before the grant so it is given once.
            // Unlike OnFacebookRewardAnimationEvent, this path neither logs nor uploads.
            UserStatusManager.Instance.SetFacebookReward(2);
            bHaveShownPopup = true;
            GameSoundManager.Instance.PlaySFX(GameSoundManager.Instance.earnDiamondSoundName);
            int reward = GameValueManager.Instance.GetValue(50).Value;
            UserItemManager.Instance.AddItem(UserItemManager.diamondId, reward);
            CitrusEventManager.instance.Raise<ResourceUpdateEvent>(new ResourceUpdateEvent());
            CitrusEventManager.instance.Raise<ShowRewardEvent>(new ShowRewardEvent(UserItemManager.diamondId, reward));
            while (HaveMessage())
            {
                yield return null;
            }
        }

        // Special.
        int clearedLevel = UserStatusManager.Instance.GetClearedLevel();
        int toPlanet = GameLevelManager.Instance.ChangeLevelToPlanet(clearedLevel - 1);

        // Story comics: the one for the cleared level plays once; one already seen is no popup.
        foreach (GameDataComic comic in GameComicManager.Instance.ComicDic.Values)
        {
            // Comics are matched on the cleared level and played one after another; the pass waits
            // for each to finish.
            if (comic.Level == clearedLevel && UserStatusManager.Instance.GetComics()[comic.Id] < 0)
            {
                bHaveShownPopup = true;
                yield return StartCoroutine(PlayComicWithID(comic.Id, comic));
            }
        }

        // Skin for AI Helper.
        if (!GameSkillManager.Instance.AllyAvailable(1))
        {
            // A second chance to grant character 1: at 7 or more cleared levels once tutorial
            // entry 53 equals 1.
            if (clearedLevel >= 7 && UserStatusManager.Instance.GetTutorials()[53] == 1)
            {
                GameSkillManager.Instance.GrantSkinForChar(1);
            }
        }

        // Rate Us (10 Pack.)
        if (UserStatusManager.Instance.GetRatingTime() <= 0)
        {
            // Only when the rating time is zero or below and the cleared level asks for a rating;
            // the level is stored before the view opens.
            if (GameArrayManager.Instance.NeedRatingInLevel(clearedLevel))
            {
                bHaveShownPopup = true;
                UserStatusManager.Instance.SetRatingMaxLevel(clearedLevel);
                yield return new WaitForSeconds(0.5f);
                ShowRatingView();
                while (RatingView.activeSelf)
                {
                    yield return null;
                }
            }
        }
        // The stored rating reward is zeroed before it is added to the diamond item, so it is
        // granted once.
        int ratingReward = (int)(UserStatusManager.Instance.GetRatingReward());
        if (ratingReward > 0)
        {
            yield return new WaitForSeconds(0.5f);
            bHaveShownPopup = true;
            UserStatusManager.Instance.SetRatingReward(0);
            GameSoundManager.Instance.PlaySFX(GameSoundManager.Instance.earnGoldSoundName);
            UserItemManager.Instance.AddItem(UserItemManager.diamondId, ratingReward);
            CitrusEventManager.instance.Raise<ResourceUpdateEvent>(new ResourceUpdateEvent());
            CitrusEventManager.instance.Raise<ShowRewardEvent>(new ShowRewardEvent(UserItemManager.diamondId, ratingReward));
            while (HaveMessage())
            {
                yield return null;
            }
        }

        // Static flag cleared here, once the reward steps of the first pass have run.
        UserStatusManager.bFirstTimeInMap = false;

        // Sync
        if (NetworkHost.Instance.HaveRemoteData())
        {
            // With remote data waiting, the sync view opens and the scene's lottery and duplicate
            // state are reset; otherwise local data is uploaded.
            bHaveShownPopup = true;
            yield return new WaitForSeconds(0.5f);
            ShowSyncView();
            UnityScene.GetCurrentSceneWithCommonPopups().ResetLottory();
            UnityScene.GetCurrentSceneWithCommonPopups().ResetDuplicate();
            while (SyncView.activeSelf)
            {
                yield return null;
            }
        }
        else
        {
            NetworkHost.Instance.UploadAllUserData(false);
        }

        // Check Lease Ore Rewards.
        int clawReward = UserStatusManager.Instance.GetUnfinishedClawRewardId();
        // A non-negative id is an unfinished claw reward; RewardType 1 runs crBigClaw, any other
        // type crSmallClaw, and the pass waits for it.
        if (clawReward >= 0)
        {
            bHaveShownPopup = true;
            GameDataLottory reward = GameLottoryManager.Instance.LottoryDic[clawReward] as GameDataLottory;
            if(reward.RewardType == 1)
            {
                yield return StartCoroutine(crBigClaw());
            }else
            {
                yield return StartCoroutine(crSmallClaw());
            }
        }

        // Complete Tutorial Level Arrow
        if (GameTutorialMain.Instance.CheckTutorialToggleCompleteLevel(clearedLevel))
        {
            // Each tutorial check only marks that something was shown; the following loop waits
            // while the tutorial runs.
            bHaveShownPopup = true;
        }

        while (GameTutorialManager.Instance.RunTutorial)
        {
            yield return null;
        }

        // Planet Button tutorial
        if (GameTutorialMain.Instance.CheckTutorialToggleMapPlanet(clearedLevel, currentPlanet))
        {
            bHaveShownPopup = true;
        }

        while (GameTutorialManager.Instance.RunTutorial)
        {
            yield return null;
        }

        // Achievement
        if (bTempUnlockAchievementButton)
        {
            // The flag is consumed here; the wait covers ShowAchievementView's one-second delay
            // before polling the view.
            bHaveShownPopup = true;
            bTempUnlockAchievementButton = false;

            yield return new WaitForSeconds(1.2f);
            while (AchievementView.activeSelf)
            {
                yield return null;
            }
            yield return new WaitForSeconds(0.5f);
        }

        // 5. Title Pack.
        int StarterPackPopupMax = GameValueManager.Instance.GetValue(59).Value;
        // Value entry 58 is the minimum cleared level and entry 59 the maximum number of times the
        // starter pack trigger may appear. It shows only with status 0 and no Davinci purchase,
        // and status and count are saved before it opens.
        int StarterPackPopupCount = (int)UserStatusManager.Instance.GetStarterPackPopupCount();
        if (clearedLevel >= GameValueManager.Instance.GetValue(58).Value && StarterPackPopupCount < StarterPackPopupMax)
        {
            if(UserStatusManager.Instance.GetStarterPackPopupStatus() == 0 && UserStatusManager.Instance.GetDavinciPurchase() == 0)
            {
                bHaveShownPopup = true;
                UserStatusManager.Instance.SetStarterPackPopupStatus(1);
                UserStatusManager.Instance.SetStarterPackPopupCount(StarterPackPopupCount + 1);
                ShowStarterPackTrigger();
                UIStarterPackTrigger view = StarterPackTriggerView.GetComponent<UIStarterPackTrigger>();
                while (StarterPackTriggerView.activeSelf)
                {
                    yield return null;
                }
                // If the trigger opened the diamond view, the pass waits two seconds and then
                // until that view closes.
                if (view.HaveShownDiamondView())
                {
                    yield return new WaitForSeconds(2f);
                    while (HaveDiamondView())
                    {
                        yield return null;
                    }
                }
            }
        }

        // 4. Fail Purchase.
        yield return StartCoroutine(crProcessFailPurchase());

        // Reminder conditions: no unlock pending, not the last level and nothing else shown this
        // pass. A free claw chance must exist, the reminder must not have been shown, and the
        // cleared level must reach value entry 70. The flag is saved first so it appears once.
        if (!NeedUnlockEnteringMap(clearedLevel))
        {
            // 8. Claw Machine
            if (clearedLevel != GameLevelManager.Instance.GetLevelCount())
            {
                if (!bHaveShownPopup && GameLottoryManager.HaveFreeClawChance() && UserStatusManager.Instance.GetClawMachinePopup() <= 0)
                {
                    if (clearedLevel >= GameValueManager.Instance.GetValue(70).Value)
                    {
                        UserStatusManager.Instance.SetClawMachinePopup(1);
                        ShowClawMachineRemindView();

                        while (_freeClawView != null && PoolBoss.IsActive(_freeClawView))
                        {
                            yield return null;
                        }
                    }
                }
            }
        }



        // Level 0 is never walked to, since only targets above 0 count. During a walk bLockScreen
        // stays set, and ShowNextLoadLevelView, run after the walk, decides whether to clear it.
        if (levelTarget > 0)
        {
            MoveIconToLevel(levelTarget);
            levelTarget = -1;
        }
        else
        {
            // ForcePopup opens the next level view even when ShowPopup is false, and is cleared
            // afterwards.
            if(GameLevelManager.Instance.ForcePopup)
            {
                ShowNextLoadLevelView(true);
                GameLevelManager.Instance.ForcePopup = false;
            }
            else
            {
                bLockScreen = false;
            }
        }
    }

    /// <summary>
    /// Shows the failed-purchase view only when the count grew since it was last shown and is at
    /// least 3. The count is recorded first: count 4 after 3 shows it once; count 2 after 0 shows
    /// nothing and records nothing, so reaching 3 still shows it.
    /// </summary>
    IEnumerator crProcessFailPurchase()
    {
        int failPurchaseCount = UserStatusManager.Instance.GetFailPurchaseCount();
        int lastFailPurchaseCount = UserStatusManager.Instance.GetLastFailPurchaseCount();
        if (failPurchaseCount > lastFailPurchaseCount)
        {
            if (failPurchaseCount >= 3)
            {
                bHaveShownPopup = true;
                UserStatusManager.Instance.SetLastFailPurchaseCount(failPurchaseCount);
                ShowFailPurchaseView();
                UIFailPurchaseView failPurchaseView = FailPurchaseView.GetComponent<UIFailPurchaseView>();
                while (FailPurchaseView.activeSelf)
                {
                    yield return null;
                }
                // When the view leads to the feedback view, waits two seconds and then until
                // feedback closes.
                if (failPurchaseView.WillShowFeedback())
                {
                    yield return new WaitForSeconds(2f);
                    while (FeedbackView.activeSelf)
                    {
                        yield return null;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Plays a comic only if it is unseen (entry below 0). It is marked seen before playing, so a
    /// comic whose prefab fails to load is still marked. Music fades only for ids above 0 with
    /// bFadeMusic set.
    /// </summary>
    public IEnumerator PlayComicWithID(int id, GameDataComic dataComic, bool bFadeMusic = true)
    {
        if (UserStatusManager.Instance.GetComics()[id] < 0)
        {
            bComicComplete = false;

            UserStatusManager.Instance.SetComic(id, 1);
            if (bFadeMusic)
            {
                if(id > 0)
                {
                    CitrusEventManager.instance.Raise<MusicVolumeEvent>(new MusicVolumeEvent(0f, 0.5f));
                }
            }

            if(dataComic == null)
            {
                dataComic = GameComicManager.Instance.GetComicById(id);
            }
            UnityEngine.Object prefab = Resources.Load(dataComic.Path);
            if (prefab != null)
            {
                BIUtility.Instance.WatchComic(id, "start");

                float timer = 0;

                GameObject Comic = Instantiate(prefab, map) as GameObject;
                UnityEngine.GameObject backhome = null;

                if (dataComic.CanSkip)
                {
                    UnityEngine.Object prefab2 = Resources.Load("UI/Tutorial/Comic_Skip");
                    backhome = Instantiate(prefab2, map) as GameObject;
                }

                UIComic comic = Comic.GetComponent<UIComic>();
                // Play time is summed from Time.deltaTime and logged as whole seconds, so 12.9
                // seconds logs 12.
                while (!comic.HasFinished())
                {
                    timer += Time.deltaTime;
                    yield return null;
                }
                BIUtility.Instance.WatchComic(id, "end", (int)timer);
                // After the comic ends the black shield is hidden and the comic and its skip
                // button destroyed.
                blackShield.SetActive(false);
                Destroy(Comic);
                if (backhome != null)
                {
                    Destroy(backhome);
                }
            }

            bComicComplete = true;
        }
    }

    /// <summary>
    /// Takes a one-based level id, locates its world child as GetLevelPosition does, and asks for
    /// the one-based sub-level; the tutorial map is used whenever no planet above 0 is shown.
    /// </summary>
    GameLevel GetGameLevelByID(int id)
    {
        int planet = GameLevelManager.Instance.ChangeLevelToPlanet(id - 1);
        int world = GameLevelManager.Instance.ChangeLevelToWorld(id - 1);
        int subLevel = GameLevelManager.Instance.ChangeLevelToSubLevel(id - 1);

        int currentWorld = world - GameLevelManager.Instance.MaxWorldOnPlanet(planet - 1);
        UIMapWorld uiWorld = null;

        if (currentPlanet > 0)
        {
            uiWorld = WorldGrid.transform.GetChild(currentWorld).GetComponent<OnlyEnableInCamera>().GetContent(0).GetComponent<UIMapWorld>();
            return uiWorld.GetGameLevel(subLevel + 1);
        }

        uiWorld = TutorMap.GetComponentInChildren<UIMapWorld>();
        return uiWorld.GetGameLevel(subLevel + 1);
    }

    /// <summary>
    /// The next level's position may be extrapolated by GetLevelPosition; ShowNextLoadLevelView is
    /// passed as the callback for GoTo.
    /// </summary>
    public void MoveIconToLevel(int level)
    {
        if (icon != null)
        {
            Vector3 end = GetLevelPosition(level);
            Vector3 nextLevelPos = GetLevelPosition(level + 1);
            icon.GoTo(end, nextLevelPos, ShowNextLoadLevelView);
        }
    }

    /// <summary>
    /// Reports whether a tutorial starts before the pending level and, if so, adds one stamina.
    /// pendingLevel is reset whether or not a check ran.
    /// </summary>
    public bool ShowTutorial()
    {
        bool bShow = false;
        if(pendingLevel >= 0)
        {
            bShow = GameTutorialMain.Instance.CheckTutorialToggleBeforeLevel(pendingLevel);
            if(bShow)
            {
                UserItemManager.Instance.TryToAddStamina(1);
            }
        }
        pendingLevel = -1;
        return bShow;
    }

    void MoveTotarget()
    {
    }

    public void LoadLevelViewClosed()
    {
    }

    public void LoadLevelViewPostClosed()
    {
    }

    public void ShowFeedback()
    {
        FeedbackView.GetComponent<UIFeedback>().Show();
    }

    void OnShowFeedbackEvent(ShowFeedbackEvent e)
    {
        ShowFeedback();
    }

    public void ShowGainItemsAnimation()
    {
    }

    /// <summary>
    /// Runs after a window closes, but stops at once while the load level mask shows (unless the
    /// caller is that view), the skin choice is open or the screen is locked. It then grants a
    /// pending social reward, waits for messages, checks failed purchases unless the lottery view
    /// is active, and raises RefillLifeEvent.
    /// </summary>
    public IEnumerator crProcessWindowPostClose(bool isLoadLevelView = false)
    {
        if (!isLoadLevelView && LoadLevelView.Mask.activeSelf)
        {
            yield break;
        }

        if (SkinChooseView.activeInHierarchy)
        {
            yield break;
        }

        if (bLockScreen)
        {
            yield break;
        }

        if (UserStatusManager.Instance.GetFacebookReward() == 1)
        {
            CitrusEventManager.instance.Raise<FacebookRewardAnimationEvent>(new FacebookRewardAnimationEvent());
        }

        while (HaveMessage())
        {
            yield return null;
        }

        if (!LottoryView.gameObject.activeInHierarchy)
        {
            yield return StartCoroutine(crProcessFailPurchase ());
        }

        CitrusEventManager.instance.Raise<RefillLifeEvent>(new RefillLifeEvent());
    }

    private void AddGainItemAnimation(int id, int index)
    {
        if (id != UserItemManager.staminaId && id != UserItemManager.diamondId)
        {
            return;
        }

        string path = "Animation/Item_MapGain";
        GameObject item = GameAssetManager.LoadGameObject(path);
        TransformUtility.SetParent(item.transform, mapHud.transform, false);

        UIMapGain gainItem = item.GetComponent<UIMapGain>();
        gainItem.SetImage(id);

        int type = id;
        if (type == UserItemManager.BoosterXID)
        {
            type = UserItemManager.BoosterPageID;
        }
        else if (type > 100)
        {
            type = GameValueManager.WORDS_ITEM_ID;
        }
        FlyingObjectsPool.Add(item);

        GainItemFlyToTarget(index, GainItemFlytarget[type].position, item.transform);
    }

    /// <summary>
    /// Flies host from its local origin along a leftward hop, then to target in world space. Index
    /// sets the hop width 47 + 95 × (2 − index): 237, 142 or 47 for indexes 0 to 2. The hop peaks
    /// at 68 units; for index 1 the second point is (-71, 68) and the last two are (-142, 0).
    /// </summary>
    public void GainItemFlyToTarget(int index, Vector3 target, Transform host, float delay = 0f)
    {
        Vector3 pivotPosition = Vector3.zero;
        host.transform.localPosition = pivotPosition;

        int standardPath = 47 + (95) * (2 - index);
        int standardPathHeight = 68;

        Vector3[] path = {
            pivotPosition,//zero
            pivotPosition,
            pivotPosition,
            pivotPosition,
            pivotPosition,
            pivotPosition,
            pivotPosition,
        };
        path[0].x += -0.227f * standardPath;
        path[1].x += -0.5f * standardPath;
        path[2].x += -0.8f * standardPath;
        path[3].x += -0.895f * standardPath;
        path[4].x += -0.936f * standardPath;
        path[5].x += -1f * standardPath;
        path[6].x += -1f * standardPath;
        path[0].y += 0.588f * standardPathHeight;
        path[1].y += 1f * standardPathHeight;
        path[2].y += 0.22f * standardPathHeight;
        path[3].y += 0.5f * standardPathHeight;
        path[4].y += 0.05f * standardPathHeight;
        path[5].y += 0f;
        path[6].y += 0f;

        var tween = host.DOLocalPath(path, 0.8f, PathType.CatmullRom).SetEase(Ease.OutCubic);
        var seq = DOTween.Sequence();
        // Moving to the point the host already sits at works as a hold of length delay before the
        // hop.
        seq.Append(host.DOLocalMove(pivotPosition, delay));
        seq.Append(tween);

        // host.position is read when the method runs, before any tweening. A lower target is
        // reached through a midpoint pushed 30 units right and up; otherwise the host moves
        // straight there.
        if (target.y < host.position.y)
        {
            Vector3[] path2 = {
                (target + host.position) * 0.5f,
                target,
            };
            path2[0].x += 30;
            path2[0].y += 30;
            var tween2 = host.DOPath(path2, 0.6f, PathType.CatmullRom).SetEase(Ease.OutCubic);
            seq.Append(tween2);
        }
        else
        {
            seq.Append(host.DOMove(target, 0.6f));
        }

        // When the sequence completes, the object leaves FlyingObjectsPool and is destroyed.
        seq.OnComplete(() =>
        {
            FlyingObjectsPool.Remove(host.gameObject);
            GameObject.Destroy(host.gameObject);
        });
    }

    /// <summary>
    /// Loads the cheat panel prefab from its resource path and hands it to
    /// CheatPanelMain.ShowPanel.
    /// </summary>
    public void ShowCheatPanel()
    {
        GameObject prefab = Resources.Load("UI/Menu/[CheatPanelMain]") as GameObject;
        CheatPanelMain.ShowPanel(prefab);
    }

    /// <summary>
    /// Passing -1 uses the stored cleared level. True when the level ends a world numbered above 1,
    /// that world minus one exceeds the unlocked world plus one, and the unlocked world plus one is
    /// below the world count. World 4 with unlock 1 gives 3 &gt; 2, true; with unlock 2, 3 &gt; 3
    /// is false.
    /// </summary>
    public bool NeedUnlockEnteringMap(int clearedLevel = -1)
    {
        if(clearedLevel == -1)
        {
            clearedLevel = UserStatusManager.Instance.GetClearedLevel();
        }

        int world = GameLevelManager.Instance.ChangeLevelToWorld(clearedLevel);
        return (world > 1 && GameLevelManager.Instance.LevelIsTheEndOfWorld(clearedLevel) && world - 1 > 1 + UserStatusManager.Instance.GetUnlockWorld() && 1 + UserStatusManager.Instance.GetUnlockWorld() < GameLevelManager.Instance.GetWorldCount());
    }

    #region Tutorial
    /// <summary>
    /// After 0.6 seconds, switches the mail scene's friend toggle on.
    /// </summary>
    public IEnumerator crShowFriendMail()
    {
        yield return new WaitForSeconds(0.6f);

        GameMailMain.Instance.friendToggle.isOn = true;
    }

    /// <summary>
    /// After 0.6 seconds, opens the ask-for-stamina view, which still returns early while
    /// bLockScreen is set.
    /// </summary>
    public IEnumerator crShowFriendView()
    {
        yield return new WaitForSeconds(0.6f);

        Instance.ShowFriendHelpView(UIFriendHelpView.FriendHelpMode.AskForStamina);
    }

    /// <summary>
    /// Only achievement 1 continues. CollectLevels is scanned from the end while its levels exceed
    /// the cleared level, leaving the smallest of that trailing run; the total level count is used
    /// when none exceeds it. With [5, 12, 20] and 10 cleared, 20 then 12 are taken and 5 stops the
    /// scan, so 12 is used.
    /// </summary>
    public IEnumerator crShowSkinView(int achievementId, int current)
    {
        yield return new WaitForSeconds(0.6f);

        if (achievementId != 1)
        {
            yield break;
        }

        GameDataCharacterAlly ally = GameSkillManager.Instance.LoadAlly(current + 1);

        int level = UserStatusManager.Instance.GetClearedLevel();
        int rightLevel = GameLevelManager.Instance.GetLevelCount();
        for (int i = ally.CollectLevels.Count - 1; i >= 0; --i)
        {
            int l = ally.CollectLevels[i];
            if (l > level)
            {
                rightLevel = l;
            }
            else
            {
                break;
            }
        }

        Instance.ShowMapRewardView(rightLevel);
    }
    #endregion

    /// <summary>
    /// Reads the cached field rather than the property, so this check never spawns the popup; it is
    /// true only while that pooled object is active.
    /// </summary>
    public override bool HaveMessage()
    {
        return _commonPopupView != null && PoolBoss.IsActive(_commonPopupView);
    }

    /// <summary>
    /// Like HaveMessage, checks only the cached diamond view and never spawns it.
    /// </summary>
    public bool HaveDiamondView()
    {
        return _diamondView != null && PoolBoss.IsActive(_diamondView);
    }

    public UIPlayerIcon GetPlayerIcon()
    {
        return icon;
    }

    /// <summary>
    /// bLockScreen blocks only opening, unless bTempUnlockLottoryButton is set; closing is always
    /// allowed. The temporary flag is cleared on every call, and the swap happens 0.8 seconds after
    /// the fade starts.
    /// </summary>
    public override void ShowLottoryView(bool bShow)
    {
        if (bLockScreen && !bTempUnlockLottoryButton)
        {
            if(bShow)
            {
                return;
            }
        }

        bTempUnlockLottoryButton = false;

        PlayTransitionCloud();
        UnityTimer.Start(this, 0.8f, () =>
        {
            // Showing the view stops the running ProcessPopups pass; closing it starts another.
            if (bShow) { if (processPopupsRoutine != null) StopCoroutine(processPopupsRoutine); }
            else processPopupsRoutine = StartCoroutine(ProcessPopups());
            // bProcessPopup is not touched here, so the restarted pass does not stop
            // ProcessEnteringMap's own check.
            LottoryView.gameObject.SetActive(bShow);
        });
    }

    public override void ShowLottoryPreviewView()
    {
        LottoryPreviewView.GetComponent<UILottoryPreview>().Show();
    }

    /// <summary>
    /// Runs the archer reveal: chest view, then the skin collection for character 1. It waits while
    /// bCharSharing is set and then 0.2 seconds before reporting tutorial delay 6.
    /// </summary>
    public IEnumerator crGetArcherAnimation()
    {
        ShowChestView();
        while(ChestView.activeSelf)
        {
            yield return null;
        }
        ShowSkinCollection(1);
        while(HaveSkinCollection())
        {
            yield return null;
        }
        while (bCharSharing)
        {
            yield return null;
        }

        //Tutorial
        yield return new WaitForSeconds(0.2f);
        GameTutorialMain.Instance.CheckIsDeleyDone(GameTutorialMain.Tutorial_Delay_6);
    }

    /// <summary>
    /// Waited on by crGetArcherAnimation; OnShareFinishedEvent clears it.
    /// </summary>
    bool bCharSharing = false;
    void OnShareFinishedEvent(ShareFinishedEvent e)
    {
        bCharSharing = false;
    }
}
