/*
 * One world section of the level map, plus the events that drive it. worldNum is the serialized
 * one-based number, and worldIndex is one less. On InitUIMapWorldEvent, a world whose index is at
 * most the unlocked world plus one spawns pooled GameLevel markers at the LevelList positions. It
 * numbers them from MaxLevelOnWorld onward. An UnlockMapWorldEvent for the preceding world makes
 * this world unlock it, set the popup flags and move the player icon. Callers can also ask for a
 * level's position on screen or for its spawned GameLevel.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using PelviRio;

public class InitUIMapWorldEvent : PelviRio.CitrusGameEvent
{
}

public class UnlockMapWorldEvent : PelviRio.CitrusGameEvent
{
    public int worldIndex;

    public UnlockMapWorldEvent(int index)
    {
        worldIndex = index;
    }
}

public class UIMapWorld : MonoBehaviour
{
    [SerializeField]
    private int worldNum;
    /// <summary>
    /// worldNum 0 gives -1, which InitLevels treats as a world whose levels start at 1.
    /// </summary>
    private int worldIndex { get { return worldNum - 1; } }

    [SerializeField]
    private List<Vector3> LevelList;

    [SerializeField]
    private RectTransform LevelLayer;

    public BezierCurve curve;

    const float rotationSpeed = 40f;

    private bool bInited = false;

    void Awake()
    {
        PelviRio.CitrusEventManager.instance.AddListener<InitUIMapWorldEvent>(OnInitUIMapWorldEvent);
        PelviRio.CitrusEventManager.instance.AddListener<UnlockMapWorldEvent>(OnUnlockMapWorldEvent);
    }

    void OnDestroy()
    {
        PelviRio.CitrusEventManager.instance.RemoveListener<InitUIMapWorldEvent>(OnInitUIMapWorldEvent);
        PelviRio.CitrusEventManager.instance.RemoveListener<UnlockMapWorldEvent>(OnUnlockMapWorldEvent);
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void Init()
    {
        // For example, with GetUnlockWorld returning 2, worlds with index up to 3 build their
        // levels.
        bool bUnlocked = (worldIndex <= UserStatusManager.Instance.GetUnlockWorld() + 1);
        if (bUnlocked)
        {
            InitLevels();
        }
    }

    void InitLevels()
    {
        if (LevelLayer != null)
        {
            bInited = true;
            // Positions are spawned from last to first, so LevelList[0] becomes the last child of
            // LevelLayer.
            for (int i = LevelList.Count - 1; i >= 0; i--)
            {
                int cell = 0;
                if (worldIndex < 0)
                {
                    cell = i + 1;
                }
                else
                {
                    // Entry i becomes level MaxLevelOnWorld(worldIndex) + i + 1. If that call
                    // returns 20, entry 0 becomes level 21.
                    cell = GameLevelManager.Instance.MaxLevelOnWorld(worldIndex) + i + 1;
                }

                // Entries past the total level count are skipped, so the last world can show fewer
                // levels than it has positions.
                if (cell <= GameLevelManager.Instance.GetLevelCount())
                {
                    Vector3 position = LevelList[i];
                    // Spawned at the origin, then parented without keeping world position and
                    // placed by anchoredPosition.
                    Transform gameLevelTransform = PoolManager.Spawn("GameLevel", Vector3.zero, Quaternion.identity);
                    GameObject gameLevel = gameLevelTransform.gameObject;
                    gameLevelTransform.SetParent(LevelLayer, false);
                    (gameLevelTransform as RectTransform).anchoredPosition = position;
                    gameLevelTransform.localScale = Vector3.one * 0.8f;
                    gameLevel.GetComponent<GameLevel>().Refresh(cell);
                }
            }
        }
    }

    void OnEnable()
    {
    }

    void OnDisable()
    {
    }


    void OnInitUIMapWorldEvent(InitUIMapWorldEvent e)
    {
        Init();
    }

    void RefreshGameLevel()
    {
    }

    void OnUnlockMapWorldEvent(UnlockMapWorldEvent e)
    {
        // The world whose index is one above the event's handles it. An event with index 2 is
        // handled by the world with worldIndex 3, which unlocks world 2.
        if (e.worldIndex == worldIndex - 1)
        {
            GameMenuMain.Instance.UnlockWorld(worldIndex - 1);
            GameLevelManager.Instance.ShowPopup = true;
            GameLevelManager.Instance.ForcePopup = true;
            GameMenuMain.Instance.MoveIconToLevel(UserStatusManager.Instance.GetClearedLevel());
        }
    }

    public void ShowUnLockUI()
    {
        GameMenuMain.Instance.ShowUnlockWorldView(worldIndex - 1);
    }

    public Vector3 GetLevelPosition(int localId, bool isTutorLevel)
    {
        if (!isTutorLevel)
        {
            // localId indexes LevelList directly. Regular levels are lifted by half a world cell
            // length before conversion to world space.
            return LevelLayer.TransformPoint(LevelList[localId] + new Vector3(0f, GameMenuMain.Instance.WorldCellLength * 0.5f));
        }
        else
        {
            return LevelLayer.TransformPoint(LevelList[localId]);
        }
    }

    public GameLevel GetGameLevel(int index)
    {
        GameLevel[] levels = LevelLayer.GetComponentsInChildren<GameLevel>();
        // The index counts from the end, so 1 returns the last GameLevel found and valid values
        // run from 1 to the count; 0 is out of range.
        return levels[levels.Length - index];
    }
}
