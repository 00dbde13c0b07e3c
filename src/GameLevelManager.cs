/*
 * Holds level-structure data and per-session flags as a lazily created single instance. Init first
 * counts the levels of each world from the MainLevel table into mLevelCountOnWorld. It then loads
 * the deblocking and star-reward tables and subscribes OnGameReset, so the chosen pre-level items
 * are cleared at each game start. Every level, world and planet conversion derives from those
 * per-world counts through the cumulative sums of MaxLevelOnWorld, and a planet shares its world's
 * index because ChangeWorldToPlanet returns its input. LoadLevel picks an asset folder by
 * SpecialLevel.
 */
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
    /// <summary>
    /// Item ids picked before entering a level; SetGoLevelItem toggles membership and each
    /// GameStartEvent clears the list.
    /// </summary>
    private List<int> mGoLevelItems = new List<int>();
    /// <summary>
    /// The index is the world id and the value its level count, with a zero left for any world id
    /// the table skips.
    /// </summary>
    private List<int> mLevelCountOnWorld = new List<int>();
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
    /// <summary>
    /// Selects the LoadLevel folder: 1 picks Sunflower, 2 picks Chick, and any other value the main
    /// PuzzleLevel set.
    /// </summary>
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
    /// With SpecialLevel 0, id 12 loads assets/abbundlesource/PuzzleLevel/Level12.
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
    /// Uses the same folders with "_" and subId appended, so id 3 and subId 2 in the main set load
    /// Level3_2.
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
        // The per-world counts are built before anything else so the conversion methods have data
        // from the start.
        GenerateAccumulatedData();

        GameDataManager.Instance.AddDataMap<GDEdeblockingData, GameDataDeblocking>(SchemaDeblocking);
        Deblockings = GameDataManager.Instance.GetDataMap(SchemaDeblocking);
        GameDataManager.Instance.AddDataMap<GDEStarRewardData, GameDataStarReward>(SchemaStarReward);
        StarRewards = GameDataManager.Instance.GetDataMap(SchemaStarReward);

        // The subscription ties the clearing of mGoLevelItems to every GameStartEvent for the life
        // of the instance.
        CitrusEventManager.instance.AddListener<GameMain.GameStartEvent>(OnGameReset);
    }

    public GameDataDeblocking GetDeblockingData(int id)
    {
        // Indexes the dictionary directly, so an unknown id throws KeyNotFoundException, unlike
        // GetStarRewardData.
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
    /// A second call with the same id removes it, so the list never holds duplicates.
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
    /// Returns the stored list itself, so changes made by callers alter the selection.
    /// </summary>
    public List<int> GoLevelItems
    {
        get
        {
            return mGoLevelItems;
        }
    }

    /// <summary>
    /// Counts the levels of each world of the level table. World 0 is the tutor planet; every
    /// later world is a planet of its own.
    /// </summary>
    private void GenerateAccumulatedData()
    {
        GameDataManager.Instance.AddDataMap<GDEMainLevelData, GameDataLevel>(SchemaLevel);
        foreach (GameDataManager.IDataWrapper data in GameDataManager.Instance.GetDataMap(SchemaLevel).Values)
        {
            // Rows may come in any world order; the list grows with zero slots until the world id
            // is a valid index, so a first row of world 2 makes it [0,0,1].
            int world = (data as GameDataLevel).WorldId;
            while (mLevelCountOnWorld.Count <= world)
            {
                mLevelCountOnWorld.Add(0);
            }
            mLevelCountOnWorld[world]++;
        }
    }

    public int GetLevelCountOnWorld(int world)
    {
        // Takes the difference of two cumulative sums: with counts [5,10,12], world 1 gives 15 - 5
        // = 10, and world 0 subtracts MaxLevelOnWorld(-1), which is 0.
        return MaxLevelOnWorld(world) - MaxLevelOnWorld(world - 1);
    }

    public int GetWorldCountOnPlanet(int planet)
    {
        // Planets map one to one onto worlds, so this is 1 for each planet in range and 0 past the
        // last.
        return MaxWorldOnPlanet(planet) - MaxWorldOnPlanet(planet - 1);
    }

    public int GetPlanetCount()
    {
        return GetWorldCount();
    }

    public int GetWorldCount()
    {
        return mLevelCountOnWorld.Count;
    }

    public int GetLevelCount()
    {
        // Comes from the configured TotalNumbers value, not from the per-world counts.
        return GameValueManager.Instance.GetValue((int)GameValueType.TotalNumbers).Value;
    }

    public int GetTutorLevelCount()
    {
        return GetLevelCountOnWorld(0);
    }

    public int MaxLevelNumOnPlanet(int planet)
    {
        // MaxWorldOnPlanet(p) - 1 is the last world index of planet p; with counts [5,10,12],
        // planet 1 gives MaxLevelOnWorld(1) = 15.
        return MaxLevelOnWorld(MaxWorldOnPlanet(planet) - 1);
    }

    /// <summary>
    /// The worlds of the planets up to this one.
    /// </summary>
    public int MaxWorldOnPlanet(int planet)
    {
        // Clamped to the world count: with 3 worlds, planet 5 gives 3 and planet -1 gives 0.
        return Mathf.Clamp(planet + 1, 0, GetWorldCount());
    }

    /// <summary>
    /// The levels of the worlds up to this one, so the number of the world's last level.
    /// </summary>
    public int MaxLevelOnWorld(int world)
    {
        int count = 0;
        // A negative world skips the loop and gives 0, and a world past the last stops at the list
        // end and gives the total.
        for (int i = 0; i <= world && i < mLevelCountOnWorld.Count; i++)
        {
            count += mLevelCountOnWorld[i];
        }
        return count;
    }

    public int ChangeLevelToPlanet(int level)
    {
        return ChangeWorldToPlanet(ChangeLevelToWorld(level));
    }

    /// <summary>
    /// Takes a zero-based level index; one past the last level stays in the last world.
    /// </summary>
    public int ChangeLevelToWorld(int level)
    {
        int world = 0;
        // Moves on while the index reaches the world's cumulative count: with counts [5,10,12],
        // index 4 stays in world 0, index 5 gives world 1, and index 27 stops at world 2 because
        // the loop never passes the last world.
        while (world < GetWorldCount() - 1 && level >= MaxLevelOnWorld(world))
        {
            world++;
        }
        return world;
    }

    public int ChangeLevelToSubLevel(int level)
    {
        // Returns the zero-based offset inside the world: with counts [5,10,12], index 7 lies in
        // world 1 and gives 7 - 5 = 2.
        return level - MaxLevelOnWorld(ChangeLevelToWorld(level) - 1);
    }

    public int ChangeWorldToPlanet(int world)
    {
        return world;
    }

    /// <summary>
    /// These two take a level number, so the last level of a world is its end.
    /// </summary>
    public bool LevelIsTheEndOfPlanet(int level)
    {
        // level - 1 turns the number into an index: with counts [5,10,12], level 15 maps to index
        // 14, world and planet 1, whose last level is 15, so the result is true.
        return level > 0 && level == MaxLevelNumOnPlanet(ChangeLevelToPlanet(level - 1));
    }

    public bool LevelIsTheEndOfWorld(int level)
    {
        // Returns the same as LevelIsTheEndOfPlanet while planets and worlds map one to one.
        return level > 0 && level == MaxLevelOnWorld(ChangeLevelToWorld(level - 1));
    }

    public bool WorldIsTheStartOfPlanet(int world)
    {
        return false;
    }

    public bool IsInTutorPlanet()
    {
        // With 5 tutor levels, 4 cleared levels still count as inside the tutor planet and 5 do
        // not.
        return UserStatusManager.Instance.GetClearedLevel() < GetTutorLevelCount();
    }

    /// <summary>
    /// Worlds 0 and 1 are never locked, so the unlocked world is at least -1.
    /// </summary>
    public int NextUnlockWorld(int current)
    {
        // An in-range current is returned unchanged unless it is below -1, in which case -1 is
        // returned.
        if (current < GetWorldCount())
        {
            return Mathf.Max(current, -1);
        }
        GameDebug.Assert(false, "World count is out of index");
        return 4;
    }

    public int ResetUnlockWorld(int currentLevel, int unlockWorld)
    {
        // Away from a planet end the result is two less than the world: level 7 with counts
        // [5,10,12] is world 1 and gives -1. At a planet end, an unlockWorld equal to the planet's
        // world bound minus 3 is kept; otherwise currentLevel is stored as the last visited level
        // and the world minus 3 is returned.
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
