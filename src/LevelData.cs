/*
 * A ScriptableObject describing one puzzle level: a Width×Height board of BlockData stored row by
 * row in PuzzleBlocks, plus spawners, drop sets, targets, move and time limits, and the
 * MainLevelData record. The constructor calls ResizeBlocks, so a new asset starts with 11×11 = 121
 * blocks. GetBlock, GetBlockInLevelData and GetGrid convert between grid coordinates and list
 * indices, and SetBeltDir builds on GetGrid. After changing Width or Height, ResizeBlocks must run
 * before any lookup, or the indices no longer line up.
 */
using UnityEngine;
using System.Collections.Generic;

using System;

public class LevelData : ScriptableObject {

	[Serializable]
	public class DropProp
	{
		public PuzzleNodeInstance.NodeInitProp Prop;
		public float ForceWeight = 100;

		/// <summary>
		/// The weight defaults to 100 when the caller gives none.
		/// </summary>
		public DropProp(PuzzleNodeInstance.NodeInitProp prop, float weight = 100)
		{
			Prop = prop;
			ForceWeight = weight;
		}
	}

	[Serializable]
	public class LevelTarget
	{
		public int Count;
		public int Id;
		public GameMain.TargetType Type = GameMain.TargetType.None;
	}

	[Serializable]
    public class DropSet
    {
        public int Id;
		public List<DropProp> Drops = new List<DropProp>();
    }

	[Serializable]
	public class AirplaneGoal
	{
		public List<int> Goals = new List<int>();

		public AirplaneGoal(List<int> goals)
		{
			Goals = goals;
		}
	}

	[Serializable]
	public class SpawnerProp
	{
		public DropProp Prop;
		public int Max;
		public int Type;
	}

	[Serializable]
	public class BlockData
	{
        public bool Generating = false;

		public int HP;
		public bool DropOut;
        public bool CanDropCollect = false;
		public int Fence;
		public int Honey;
		public bool MoleHole = false;
        public PuzzleNodeInstance.NodeInitProp InitProp = new PuzzleNodeInstance.NodeInitProp();

        public bool InvalidBlock = true;
		public int DropSetId = -1;
        public bool CanPass = true;

        public Vector2 TelepotTo = Vector2.zero;
        public Vector2 TransTo = Vector2.zero;
        public PuzzleScene.PuzzleDir TransDir = PuzzleScene.PuzzleDir.None;
        public PuzzleScene.PuzzleDir TransEntryDir = PuzzleScene.PuzzleDir.None;

        /// <summary>
        /// Every field goes back to the same value as its field initializer, and InitProp gets a
        /// fresh instance rather than being cleared in place.
        /// </summary>
        public void Reset()
        {
			InitProp = new PuzzleNodeInstance.NodeInitProp();

            InvalidBlock = true;
			HP = 0;
            DropSetId = -1;
            CanPass = true;
			Fence = 0;
			Honey = 0;
            CanDropCollect = false;
			DropOut = false;
            TelepotTo = Vector2.zero;
            TransTo = Vector2.zero;
            TransDir = PuzzleScene.PuzzleDir.None;
            TransEntryDir = PuzzleScene.PuzzleDir.None;
            MoleHole = false;
            Generating = false;
        }
	}
	public List<BlockData> PuzzleBlocks = new List<BlockData>();

	[Serializable]
	public class MainLevelData
	{
		public int id;
		public int worldId;
		public int star1 = 10000;
		public int star2 = 50000;
		public int star3 = 100000;
		public List<int> star1Reward = new List<int>();
		public List<int> star1Count = new List<int>();
		public List<int> star2Reward = new List<int>();
		public List<int> star2Count = new List<int>();
		public List<int> star3Reward = new List<int>();
		public List<int> star3Count = new List<int>();
		public int stamina = 6;
		public List<int> allyIds = new List<int>();
		public float mpGain = 1.5f;
		public List<int> repeatReward = new List<int>();
		public List<int> repeatCount = new List<int>();
        public int stepLimit = 20;
	}
	public MainLevelData MLevelData = new MainLevelData();


    public int Width = 11;
    public int Height = 11;

    public int LevelId = 1;
    public int LevelSubId = -1;

	public int MinMoleDuration;
	public int HardLv;
	public int FullMp;

    public List<SpawnerProp> Spawners = new List<SpawnerProp>();
    public List<DropSet> DropSets = new List<DropSet>();

    public List<LevelTarget> Targets = new List<LevelTarget>();
    public Dictionary<int, int> Rewards = new Dictionary<int, int>();

    public int CollectDuration = 5;

    public int MaxMoleDuration = 4;
    public int MoleNum = 2;

	public int Move = 99;

    public int MainTime;
    public int MainTimeB;

    public List<int> TempSkin = new List<int>();

    public List<int> MoveList = new List<int>();
	public List<AirplaneGoal> AirplaneGoals = new List<AirplaneGoal>(); 

	public LevelData()
	{
        ResizeBlocks();
	}

    public BlockData GetBlock(Vector2 grid)
    {
        // Row-major index y*Width + x; with Width 11, grid (3, 2) maps to 2*11 + 3 = 25.
        // Coordinates outside the board give an index out of the list's range and throw.
        return PuzzleBlocks[(int)(grid.y * Width + grid.x)];
    }

	public BlockData GetBlockInLevelData(int i, int j)
	{
		// Flips j so that row 0 is at the top. Otherwise the index matches GetBlock.
		var realJ = Height - 1 - j;
		// With Height 11 and Width 11, j = 0 becomes realJ = 10, so cell (i, 0) is index 110 + i.
		var index = realJ * Width + i;
		return PuzzleBlocks[index];
	}

	public Vector2 GetGrid(BlockData block)
	{
		// Matches by reference. A block not in the list gives index -1, which C# integer math
		// turns into (-1, 0).
		var index = PuzzleBlocks.FindIndex((BlockData b) => { return b == block; });
        // Inverse of GetBlock: index 25 with Width 11 gives (25 % 11, 25 / 11) = (3, 2).
        return new Vector2((index % Width), (index / Width));
	}

    public void SetBeltDir(BlockData src, BlockData target)
    {
        Vector2 targetGrid = GetGrid(target);
        // The belt link is stored as the target's grid coordinates, not as a reference to the
        // target block.
        src.TransTo = targetGrid;
    }

    public void ResizeBlocks()
    {
        // Growing appends default blocks, which start invalid, and shrinking trims from the end.
        // Because storage is row-major, changing Width shifts which cell each existing block
        // belongs to.
        var targetCount = Width * Height;
        while (PuzzleBlocks.Count < targetCount)
        {
            PuzzleBlocks.Add(new BlockData());
        }

        if (PuzzleBlocks.Count > targetCount)
        {
            PuzzleBlocks.RemoveRange(targetCount, PuzzleBlocks.Count - targetCount);
        }
        // Marks row 0 (indices 0..Width-1) as invalid. The next loop marks the first and last
        // column of every row, for example indices 0 and 10, then 11 and 21, with Width 11.
        var j = 0;
        for ( ; j < Width; j++)
        {
            PuzzleBlocks[j].InvalidBlock = true;
        }

        for ( j = 0; j < Height; j++)
        {
            PuzzleBlocks[j * Width].InvalidBlock = true;
            PuzzleBlocks[(j + 1) * Width - 1].InvalidBlock = true;
        }
    }

	public void SetMainLevelData(MainLevelData data)
	{
		// Keeps the passed object itself, so later edits through the caller's reference change
		// this level.
		MLevelData = data;
	}
}
