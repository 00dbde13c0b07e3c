using GameDataEditor;
using System.Collections.Generic;
using UnityEngine;
using PelviRio;

public class GameLevelManager
{
    private static GameLevelManager sSelf = null;
    private static string SchemaLevel = "MainLevel";
    private static string SchemaDeblocking = "deblocking";
    private static string SchemaStarReward = "StarReward";
    public bool FirstTimeInLevel = true;
    private List<int> mGoLevelItems = new List<int>();
    [HideInInspector]
    public string PetPrefeb = null;
    [HideInInspector]
    public bool bBoosted = false;
    public bool GoToNextLevel = false;
    public bool ShowPopup = false;
    public bool ShowMapReward = false;
    public bool ForcePopup = false;
    public bool FreeSkin = false;
    public bool HaveUseSkin = false;
    public bool FreeHammer = false;
    public int SpecialLevel = 0;
    public bool IsInEvent = false;
    public bool IsInValentine = false;
    public bool IsInWeekEnd = false;
    public int EventLeftDays = 1;
    public bool HaveBanner = true;
    public bool HaveSeenFBConnect = false;
    public int newChickStatus = 0;

    protected Dictionary<int, GameDataManager.IDataWrapper> Deblockings;
    protected Dictionary<int, GameDataManager.IDataWrapper> StarRewards;

    public static GameLevelManager Instance
    {
        get
        {
            if(sSelf == null)
            {
                sSelf = new GameLevelManager();
                sSelf.Init();
            }
            return sSelf;
        }
    }

    public void OnGameReset(GameMain.GameStartEvent e)
    {
        mGoLevelItems.Clear();
    }

    /// <summary>
    /// SpecialLevel picks the asset folder and name prefix: 1 gives Sunflower/LevelF, 2 gives
    /// Chick/LevelC, anything else PuzzleLevel/Level. For example id 12 with SpecialLevel 2 loads
    /// ".../Chick/LevelC12".
    /// </summary>
    public LevelData LoadLevel(int id)
    {
        if(SpecialLevel == 1)
        {
            return Singleton<GameAssetManager>.Instance.LoadAsset<LevelData>("assets/abbundlesource/Sunflower/LevelF" + id.ToString());
        }
        else if(SpecialLevel == 2)
        {
            return Singleton<GameAssetManager>.Instance.LoadAsset<LevelData>("assets/abbundlesource/Chick/LevelC" + id.ToString());
        }
        else
        {
            return Singleton<GameAssetManager>.Instance.LoadAsset<LevelData>("assets/abbundlesource/PuzzleLevel/Level" + id.ToString());
        }
    }

    /// <summary>
    /// Same folders as LoadLevel(id) with "_subId" appended, so id 3 and subId 2 in the normal
    /// folder load ".../PuzzleLevel/Level3_2".
    /// </summary>
    public LevelData LoadLevel(int id, int subId)
    {
        if(SpecialLevel == 1)
        {
            return Singleton<GameAssetManager>.Instance.LoadAsset<LevelData>("assets/abbundlesource/Sunflower/LevelF" + id.ToString() + "_" + subId.ToString());
        }
        else if(SpecialLevel == 2)
        {
            return Singleton<GameAssetManager>.Instance.LoadAsset<LevelData>("assets/abbundlesource/Chick/LevelC" + id.ToString() + "_" + subId.ToString());
        }
        else
        {
            return Singleton<GameAssetManager>.Instance.LoadAsset<LevelData>("assets/abbundlesource/PuzzleLevel/Level" + id.ToString() + "_" + subId.ToString());
        }
    }

    protected void Init()
    {
        // Accumulated data is built before the deblocking table is registered.
        GenerateAccumulatedData();

        GameDataManager.Instance.AddDataMap<GDEdeblockingData, GameDataDeblocking>(SchemaDeblocking);
        Deblockings = GameDataManager.Instance.GetDataMap(SchemaDeblocking);
        GameDataManager.Instance.AddDataMap<GDEStarRewardData, GameDataStarReward>(SchemaStarReward);
        StarRewards = GameDataManager.Instance.GetDataMap(SchemaStarReward);

        // The go-level item list is cleared on every game start event.
        CitrusEventManager.instance.AddListener<GameMain.GameStartEvent>(OnGameReset);
    }

    /// <summary>
    /// Indexes the dictionary directly, so an unknown id throws KeyNotFoundException rather than
    /// returning null.
    /// </summary>
    public GameDataDeblocking GetDeblockingData(int id)
    {
        return Deblockings[id] as GameDataDeblocking;
    }

    /// <summary>
    /// Null past the last star reward, which the chapter screen shows as "Max".
    /// </summary>
    public GameDataStarReward GetStarRewardData(int id)
    {
        GameDataManager.IDataWrapper data;
        return StarRewards.TryGetValue(id, out data) ? data as GameDataStarReward : null;
    }

    /// <summary>
    /// Toggles membership: calling twice with the same id adds it and then removes it, so the list
    /// never holds duplicates.
    /// </summary>
    public void SetGoLevelItem(int itemId)
    {
        if(!mGoLevelItems.Contains(itemId))
        {
            mGoLevelItems.Add(itemId);
        }
        else
        {
            mGoLevelItems.Remove(itemId);
        }
    }

    /// <summary>
    /// Returns the live list, so changes made by callers affect the stored selection.
    /// </summary>
    public List<int> GoLevelItems
    {
        get
        {
            return mGoLevelItems;
        }
    }

    private void GenerateAccumulatedData()
    {
    }

    public int GetLevelCountOnWorld(int world)
    {
        return 0;
    }

    public int GetWorldCountOnPlanet(int planet)
    {
        return 0;
    }

    public int GetPlanetCount()
    {
        return 0;
    }

    public int GetWorldCount()
    {
        return 0;
    }

    /// <summary>
    /// The level count comes from the TotalNumbers game value, not from the level table.
    /// </summary>
    public int GetLevelCount()
    {
        return GameValueManager.Instance.GetValue((int)GameValueType.TotalNumbers).Value;
    }

    public int GetTutorLevelCount()
    {
        return 0;
    }

    public int MaxLevelNumOnPlanet(int planet)
    {
        return 0;
    }

    public int MaxWorldOnPlanet(int planet)
    {
        return 0;
    }

    public int MaxLevelOnWorld(int world)
    {
        return 0;
    }

    public int ChangeLevelToPlanet(int level)
    {
        return 0;
    }

    public int ChangeLevelToWorld(int level)
    {
        return 0;
    }

    public int ChangeLevelToSubLevel(int level)
    {
        return 0;
    }

    public int ChangeWorldToPlanet(int world)
    {
        return 0;
    }

    public bool LevelIsTheEndOfPlanet(int level)
    {
        return false;
    }

    public bool LevelIsTheEndOfWorld(int level)
    {
        return false;
    }

    public bool WorldIsTheStartOfPlanet(int world)
    {
        return false;
    }

    public bool IsInTutorPlanet()
    {
        return false;
    }

    public int NextUnlockWorld(int current)
    {
        GameDebug.Assert(false, "World count is out of index");
        return 4;
    }

    /// <summary>
    /// Off the end of a planet this returns the current world minus 2. At a planet's end it keeps
    /// unlockWorld when it equals the planet's max world minus 3; otherwise it records the current
    /// level as last visited and returns current world minus 3.
    /// </summary>
    public int ResetUnlockWorld(int currentLevel, int unlockWorld)
    {
        int currentWorld = ChangeLevelToWorld(currentLevel);

        if(!LevelIsTheEndOfPlanet(currentLevel))
        {
            return (currentWorld - 2);
        }
        else
        {
            int currentPlanet = ChangeLevelToPlanet(currentLevel);
            int currentPlanetMaxWorld = MaxWorldOnPlanet(currentPlanet);
            if(currentPlanetMaxWorld - 3 == unlockWorld)
            {
                return unlockWorld;
            }
            else
            {
                GameDebug.Log("currentWorld is " + currentWorld.ToString());
                UserStatusManager.Instance.SetLastVisitedLevel(currentLevel);
                return (currentWorld - 3);
            }
        }
    }
}
