/*
 * Lazily built singleton that registers the skill, range, target and ally tables with
 * GameDataManager on first access and keeps the returned maps for lookups by id. Ally helpers
 * combine ally rows with UserItemManager counts to report ownership and coupon counts and to
 * exchange duplicate pieces. Skill targeting resolves a range row, picked at random from the act
 * data's range list, into a PuzzlePatternGroup around the triggering block. Separately, it
 * resolves a target row into per-value block lists filtered from a block set the caller supplies.
 * The Load methods index their maps directly, so an unknown id throws KeyNotFoundException instead
 * of returning null.
 */
using System;
using System.Collections.Generic;
using PelviRio;
using GameDataEditor;
using UnityEngine;
using System.Linq;

public class GameSkillManager
{
    /// <summary>
    /// Assigned once by Instance, which calls Init right after construction.
    /// </summary>
    private static GameSkillManager sSelf;
    /// <summary>
    /// Each key is used both to register its map and to fetch it back, so the two calls in Init
    /// must use the same string.
    /// </summary>
    private static string SchemaSkill = "Skill";
    private static string SchemaAlly = "CharacterAlly";
    private static string SchemaRange = "SkillRange";
    private static string SchemaTarget = "SkillTarget";

    protected Dictionary<int, GameDataManager.IDataWrapper> Skills;
    protected Dictionary<int, GameDataManager.IDataWrapper> Ranges;
    protected Dictionary<int, GameDataManager.IDataWrapper> Targets;

    /// <summary>
    /// Public, unlike the other maps; GetPetCount, and through it GetTotalAvailableAllies, derive
    /// their counts from its size.
    /// </summary>
    public Dictionary<int, GameDataManager.IDataWrapper> Allies;

    public static GameSkillManager Instance
    {
        get
        {
            if (sSelf == null)
            {
                sSelf = new GameSkillManager();
                sSelf.Init();
            }
            return sSelf;
        }
    }
    protected void Init()
    {
        // Each table is registered with AddDataMap, which pairs the row type with its wrapper
        // class, before GetDataMap fetches the map under the same key.
        GameDataManager.Instance.AddDataMap<GDESkillData, GameDataSkill>(SchemaSkill);
        Skills = GameDataManager.Instance.GetDataMap(SchemaSkill);
        GameDataManager.Instance.AddDataMap<GDESkillRangeData, GameDataSkillRange>(SchemaRange);
        Ranges = GameDataManager.Instance.GetDataMap(SchemaRange);
        GameDataManager.Instance.AddDataMap<GDESkillTargetData, GameDataSkillTarget>(SchemaTarget);
        Targets = GameDataManager.Instance.GetDataMap(SchemaTarget);
        GameDataManager.Instance.AddDataMap<GDECharacterAllyData, GameDataCharacterAlly>(SchemaAlly);
        Allies = GameDataManager.Instance.GetDataMap(SchemaAlly);
    }

    public GameDataSkill LoadSkill(int id)
    {
        // Throws for an id that is not in the table, and yields null only if the stored wrapper is
        // of another class.
        return Skills[id] as GameDataSkill;
    }

    public GameDataSkillTarget LoadTarget(int id)
    {
        return Targets[id] as GameDataSkillTarget;
    }

    public GameDataSkillRange LoadRange(int id)
    {
        return Ranges[id] as GameDataSkillRange;
    }

	public GameDataCharacterAlly LoadAlly(int id)
	{
		return Allies [id] as GameDataCharacterAlly;
	}

    /// <summary>
    /// A piece list of exactly [0] means the ally needs no pieces and counts as available;
    /// otherwise the player needs at least one of every listed piece. Example: PieceId [5, 6] with
    /// counts 1 and 0 returns false at the second piece. An empty list also returns true, because
    /// the loop never runs.
    /// </summary>
    public bool AllyAvailable(int id)
    {
		GameDataCharacterAlly ally = LoadAlly (id);
		if (ally.PieceId.Count == 1 && ally.PieceId [0] == 0) {
			return true;
		}
		for (int i = 0; i < ally.PieceId.Count; i++)
		{
			if (UserItemManager.Instance.GetCount(ally.PieceId[i]) < 1) return false;
		}
		return true;
    }

	/// <summary>
	/// A coupon id of 0 means the ally has no coupon item, so 0 is returned without asking
	/// UserItemManager.
	/// </summary>
	public int AllyCouponCount(int id)
	{
		GameDataCharacterAlly ally = LoadAlly (id);
		int itemId = ally.CouponId;

		if (itemId == 0) return 0;
		return UserItemManager.Instance.GetCount (itemId);
	}

    /// <summary>
    /// Same ownership test as AllyAvailable, but the piece lists are fixed in code for ids 1 to 4;
    /// any other id returns false.
    /// </summary>
    public bool AllyAvailableObselete(int id)
    {
        int[] pieceId = null;
        if (id == 1) pieceId = new int[] { 1011, 1012 };
        else if (id == 3) pieceId = new int[] { 1021, 1022, 1023, 1024 };
        else if (id == 2) pieceId = new int[] { 1041, 1042, 1043 };
        else if (id == 4) pieceId = new int[] { 1031, 1032, 1033, 1034 };
        else return false;

        for (int i = 0; i < pieceId.Length; i++)
        {
            if (UserItemManager.Instance.GetCount(pieceId[i]) < 1) return false;
        }
        return true;
    }

	/// <summary>
	/// Grants only PieceId[0] through TryToExchangeOrAdd, so an ally with several pieces receives
	/// just the first one.
	/// </summary>
	public void GrantSkinForChar(int id)
	{
		int pieceId = Instance.LoadAlly(id).PieceId[0];
		int type = 0;
		int num = UserItemManager.Instance.TryToExchangeOrAdd (pieceId, 1, out type);

		// A positive num with a nonzero type means the piece was already owned and was exchanged
		// rather than added. The exchanged amount is then granted in skin coins, and the conversion
		// is recorded for the UI to show.
		if (num > 0 && type != 0) {
			UserItemManager.Instance.AddItem(UserItemManager.skinCoinId, num);
			CitrusEventManager.instance.Raise(new ResourceUpdateEvent());
			UserStatusManager.Instance.SetDuplicateItemExchange(num);
			UserStatusManager.Instance.SetDuplicateItemType(type);
		}
	}

	/// <summary>
	/// Tests ids 1 through GetPetCount() inclusive. Example: with 5 ally rows, GetPetCount returns
	/// 4, so ids 1 to 4 are checked.
	/// </summary>
	public int GetTotalAvailableAllies()
	{
		int total = 0;
		for (int i=1; i<=GetPetCount(); i++) {
			if(AllyAvailable(i))
				total++;
		}
		return total;
	}

    /// <summary>
    /// Builds a new PuzzleSkill on every call; nothing is cached.
    /// </summary>
    public PuzzleSkill CreateSkill(int id)
    {
        return new PuzzleSkill(id);
    }

    /// <summary>
    /// Maps the chosen range row's Type and Range to a pattern, an offset table and a range table,
    /// and passes NodeValue.None and the target row's IncludeSelf to each pattern. An unsupported
    /// combination of type and range logs an error and returns null, so callers must handle a null
    /// group.
    /// </summary>
    public PuzzlePatternGroup GetTargetsInRange(PuzzleBlock trigger, GameDataSkill.SkillActData skillData)
    {
        // GameUtility.RandomFromList picks from RangeId using RangeProb on every call, so repeated
        // calls with the same act data can resolve to different ranges.
        int rangeId = GameUtility.RandomFromList(skillData.RangeId, skillData.RangeProb);
        var range = LoadRange(rangeId);
        var target = LoadTarget(skillData.TargetId);
        PuzzlePatternGroup p = null;
        // A Type value outside the handled cases reaches default, logs and leaves p null.
        switch ((GameDataSkillRange.RangeType)range.Type)
        {
            case GameDataSkillRange.RangeType.Area:
                // Area ranges 1, 3, 5 and 7 each use the matching OffsetN and RangeAreaN tables;
                // for example, Range 5 uses Offset5 and RangeArea5.
                switch (range.Range)
                {
                    case 1:
                        p = new PuzzlePatternGroup(trigger as PuzzleBlockInstance, PuzzlePatternGroup.Pattern.Area,
                             PuzzlePatternGroup.Offset1, PuzzlePatternGroup.RangeArea1, PuzzleNodeInstance.NodeValue.None, target.IncludeSelf);
                        break;
                    case 3:
                        p = new PuzzlePatternGroup(trigger as PuzzleBlockInstance, PuzzlePatternGroup.Pattern.Area,
                            PuzzlePatternGroup.Offset3, PuzzlePatternGroup.RangeArea3, PuzzleNodeInstance.NodeValue.None, target.IncludeSelf);
                        break;
                    case 5:
                        p = new PuzzlePatternGroup(trigger as PuzzleBlockInstance, PuzzlePatternGroup.Pattern.Area,
                            PuzzlePatternGroup.Offset5, PuzzlePatternGroup.RangeArea5, PuzzleNodeInstance.NodeValue.None, target.IncludeSelf);
                        break;
                    case 7:
                        p = new PuzzlePatternGroup(trigger as PuzzleBlockInstance, PuzzlePatternGroup.Pattern.Area,
                            PuzzlePatternGroup.Offset7, PuzzlePatternGroup.RangeArea7, PuzzleNodeInstance.NodeValue.None, target.IncludeSelf);
                        break;
                    default:
                        GameDebug.LogError("Not supported Skill Range Value from id: " + skillData.RangeId[0]);
                        break;
                }
                break;
            case GameDataSkillRange.RangeType.Cross:
                // Cross range 1 builds an Area pattern with the size-1 tables, while ranges 3 and
                // 5 build an HV pattern with Offset1 and the limited-line table of that length.
                switch (range.Range)
                {
                    case 1:
                        p = new PuzzlePatternGroup(trigger as PuzzleBlockInstance, PuzzlePatternGroup.Pattern.Area,
                            PuzzlePatternGroup.Offset1, PuzzlePatternGroup.RangeArea1, PuzzleNodeInstance.NodeValue.None, target.IncludeSelf);
                        break;
                    case 3:
                        p = new PuzzlePatternGroup(trigger as PuzzleBlockInstance, PuzzlePatternGroup.Pattern.HV,
                            PuzzlePatternGroup.Offset1, PuzzlePatternGroup.RangeLimitedLine1_3, PuzzleNodeInstance.NodeValue.None, target.IncludeSelf);
                        break;
                    case 5:
                        p = new PuzzlePatternGroup(trigger as PuzzleBlockInstance, PuzzlePatternGroup.Pattern.HV,
                            PuzzlePatternGroup.Offset1, PuzzlePatternGroup.RangeLimitedLine1_5, PuzzleNodeInstance.NodeValue.None, target.IncludeSelf);
                        break;
                    default:
                        GameDebug.LogError("Not supported Skill Range Value from id: " + skillData.RangeId[0]);
                        break;
                }
                break;
            // Neighbour ignores Range and builds the same HV pattern as a Cross of range 3.
            case GameDataSkillRange.RangeType.Neighbour:
                p = new PuzzlePatternGroup(trigger as PuzzleBlockInstance, PuzzlePatternGroup.Pattern.HV,
                    PuzzlePatternGroup.Offset1, PuzzlePatternGroup.RangeLimitedLine1_3, PuzzleNodeInstance.NodeValue.None, target.IncludeSelf);
                break;
            default:
                GameDebug.LogError("Not supported Skill Range Type from id: " + skillData.RangeId[0]);
                break;
        }
        return p;
    }

    /// <summary>
    /// Builds one entry per value in the target row, keyed by that value's index, holding the
    /// blocks from blocks that match it. Only the Upper target type is handled; any other type
    /// returns an empty dictionary. The trigger must be a PuzzleBlockInstance, because its
    /// SceneInstance and StayingNode are read.
    /// </summary>
    public Dictionary<int, List<PuzzleBlockInstance>> GetTargetDictBySkillTarget(PuzzleBlock trigger, GameDataSkill.SkillActData skillData, List<PuzzleBlockInstance> blocks)
    {
        Dictionary<int, List<PuzzleBlockInstance>> targetDict = new Dictionary<int, List<PuzzleBlockInstance>>();
        var target = LoadTarget(skillData.TargetId);
        switch ((GameDataSkillTarget.SkillTargetType)target.Type)
        {
            case GameDataSkillTarget.SkillTargetType.Upper:
                PuzzleBlockInstance cb = trigger as PuzzleBlockInstance;
                PuzzleSceneInstance sceneInstance = cb.SceneInstance;
                // Using index i as the key lets callers match each list back to its position in
                // Values, and keys never collide because each pass uses a new i.
                for (int i = 0; i < target.Values.Count; i++)
                {
                    int eachValue = target.Values[i];
                    // A special code that the switch below does not handle leaves this list empty,
                    // so that index still gets an entry.
                    List<PuzzleBlockInstance> each_blocks = new List<PuzzleBlockInstance>();
                    // Values in [None, Count) are plain colours and are matched directly.
                    // Anything else is read as a special target code.
                    if (eachValue >= (int)PuzzleNodeInstance.NodeValue.None && eachValue < (int)PuzzleNodeInstance.NodeValue.Count)
                    {
                        // DisableRows from the target row is passed to both normal-block lookups
                        // but not to the special-block lookups.
                        each_blocks = sceneInstance.GetNormalBlocks((PuzzleNodeInstance.NodeValue)eachValue, blocks, target.DisableRows);
                    }
                    else
                    {
                        switch ((GameDataSkillTarget.SpeciallyTargerValue)eachValue)
                        {
                            case GameDataSkillTarget.SpeciallyTargerValue.AllNormalButSelfColor:
                                // Uses the colour of the node the trigger stands on as the lookup
                                // value.
                                each_blocks = sceneInstance.GetNormalBlocks(cb.StayingNode.Value, blocks, target.DisableRows);
                                break;
                            case GameDataSkillTarget.SpeciallyTargerValue.Specially:
                                each_blocks = sceneInstance.GetSpeciallyBlocks(GameDataSkillTarget.SpeciallyTargerValue.Specially, blocks);
                                break;
                            case GameDataSkillTarget.SpeciallyTargerValue.LevelTarget:
                                each_blocks = sceneInstance.GetSpeciallyBlocks(GameDataSkillTarget.SpeciallyTargerValue.LevelTarget, blocks);
                                break;
                            case GameDataSkillTarget.SpeciallyTargerValue.GainSkill:
                                each_blocks = sceneInstance.GetSpeciallyBlocks(GameDataSkillTarget.SpeciallyTargerValue.GainSkill, blocks);
                                break;
                            case GameDataSkillTarget.SpeciallyTargerValue.Debuff:
                                each_blocks = sceneInstance.GetSpeciallyBlocks(GameDataSkillTarget.SpeciallyTargerValue.Debuff, blocks);
                                break;
                        }
                    }
                    targetDict.Add(i, each_blocks);
                }
                break;
        }
        return targetDict;
    }

    /// <summary>
    /// Concatenates every list from the dictionary without removing duplicates, so a block found
    /// for two values appears twice.
    /// </summary>
    public List<PuzzleBlockInstance> GetTargetsBySkillTarget(PuzzleBlock trigger, GameDataSkill.SkillActData skillData, List<PuzzleBlockInstance> blocks)
    {
        List<PuzzleBlockInstance> returnBlock = new List<PuzzleBlockInstance>();
        Dictionary<int, List<PuzzleBlockInstance>> targetDict = GetTargetDictBySkillTarget(trigger, skillData, blocks);
        foreach (var eachTarget in targetDict.Values)
        {
            returnBlock.AddRange(eachTarget.ToArray());
        }
        return returnBlock;
    }

    /// <summary>
    /// One less than the number of ally rows; GetTotalAvailableAllies uses it as the highest ally
    /// id to check.
    /// </summary>
    public int GetPetCount()
    {
        return Allies.Count - 1;
    }

    /// <summary>
    /// Returns the ally row's Info text, which callers use as the prefab name.
    /// </summary>
    public string GetCharPrefabNameById(int id)
    {
        return LoadAlly(id).Info;
    }
}
