/*
 * Holds the runtime puzzle board. It builds a grid of block instances from the scene's game
 * blocks, links teleport neighbours and belts, and fills the grid with nodes, rerolling when no
 * move exists. Each frame, Update ticks the base scene, the scene FSM, jam-box groups and the
 * clickable-group hints kept in PotentialClickGroup and NodeInGroupFlag. Turn hooks (UpdateMole,
 * UpdateExpanding, UpdateLaser, UpdateBelting, UpdateNewTurn) act on the nodes in blocks and on
 * monsters, allies and status effects. Query helpers filter blocks for skills and boosts.
 * InitScene must run before Update, because it creates the FSM and NodeInGroupFlag.
 */
using System;
using System.Collections.Generic;
using PelviRio;
using UnityEngine;

public class PuzzleSceneInstance : PuzzleScene
{
	/// <summary>
	/// Per-turn bookkeeping. Reset clears the popped list and the collection flag but leaves
	/// CurrenTrunDropBlocks alone; UpdateNewTurn clears that list.
	/// </summary>
	public class TurnInfo
	{
		public bool CollectionGenerated;

		/// <summary>
		/// Filled by OnNodePopped and read by CheckExpanding.
		/// </summary>
		public List<PuzzleNodeInstance> NodePoppedLastTurn = new List<PuzzleNodeInstance>();

		public List<PuzzleBlockInstance> CurrenTrunDropBlocks = new List<PuzzleBlockInstance>();

		/// <summary>
		/// Returns true only when at least one non-empty scene block in blocks holds a node with an
		/// expand key and no node popped last turn can expand. When no such block exists, or when a
		/// popped node can expand, it returns false.
		/// </summary>
		public bool CheckExpanding(List<PuzzleBlock> blocks)
		{
			bool flag = false;
			for (int i = 0; i < blocks.Count; i++)
			{
				PuzzleBlockInstance puzzleBlockInstance = blocks[i] as PuzzleBlockInstance;
				if (!puzzleBlockInstance.IsEmtpyBlock() && puzzleBlockInstance.IsSceneBlock() && puzzleBlockInstance.StayingNode.GetExpandKey() != null)
				{
					flag = true;
					break;
				}
			}
			if (flag)
			{
				return NodePoppedLastTurn.Find((PuzzleNodeInstance node) => node.CanExpand()) == null;
			}
			return false;
		}

		public void Reset()
		{
			NodePoppedLastTurn.Clear();
			CollectionGenerated = false;
		}
	}

	/// <summary>
	/// Per-frame state. Update resets AllBlocksIdle right after mFSM.Update, so a false written
	/// during base.Update is visible to the FSM only within that frame.
	/// </summary>
	public class FrameInfo
	{
		public bool AllBlocksIdle = true;

		public void Reset()
		{
			AllBlocksIdle = true;
		}
	}

	/// <summary>
	/// PopCount grows in OnNodePopped, for normal non-combo nodes only.
	/// </summary>
	public class PuzzleInfo
	{
		public int ComboCount;

		public int PopCount;

		public void Reset()
		{
			ComboCount = 0;
			PopCount = 0;
		}
	}

	public enum SceneNodeCollectorType
	{
		Spice = 0,
		Mole = 1,
		Count = 2
	}

	public enum PlayerClickType
	{
		None = 0,
		Puzzle = 1,
		Item = 2,
		Count = 3
	}

	/// <summary>
	/// Used by GetRandomNormalBlocks, where "Auto" means combo nodes. The First variants fill from
	/// the preferred pool, then from the other pool. The Only variants stop after the preferred
	/// pool.
	/// </summary>
	public enum RandomPickPriority
	{
		NoPriority = 0,
		NonAutoFirst = 1,
		AutoFirst = 2,
		OnlyNonAuto = 3,
		OnlyAuto = 4,
		Count = 5
	}

	/// <summary>
	/// Result of CheckPanNodeState. Clickable means some group can pop. Resetable means a shuffle
	/// was scheduled. Dead means no usable pair was found. CheckPanNodeState never returns None.
	/// </summary>
	public enum PanNodeState
	{
		None = 0,
		Clickable = 1,
		Resetable = 2,
		Dead = 3
	}

	/// <summary>
	/// A chain of blocks built by InitBelts. One belt step moves the node at index i into block i +
	/// 1, and the last node wraps into block 0.
	/// </summary>
	public class Belt
	{
		public float BeltUpdateCounter;

		public List<PuzzleBlockInstance> BeltBlocks = new List<PuzzleBlockInstance>();

		public int HiliteBelt = -1;

		/// <summary>
		/// The belt may move only when none of its blocks holds a node whose CanLockBelt is true.
		/// Empty blocks do not stop it.
		/// </summary>
		public bool CanBelt()
		{
			int i = 0;
			for (int count = BeltBlocks.Count; i < count; i++)
			{
				if (BeltBlocks[i].StayingNode != null && BeltBlocks[i].StayingNode.CanLockBelt())
				{
					return false;
				}
			}
			return true;
		}
	}

	public delegate bool NodeCheckOp(PuzzleNodeInstance node);

	public delegate void NodeOperator(PuzzleNodeInstance node);

	public GamePuzzleScene GameScene;

	public TurnInfo GameTurnInfo = new TurnInfo();

	public FrameInfo GameFrameInfo = new FrameInfo();

	public PuzzleInfo GamePuzzleInfo = new PuzzleInfo();

	/// <summary>
	/// Cleared in InitScene; HiliteEdges highlights each entry.
	/// </summary>
	public List<GamePuzzlePanBlock> EdgePans = new List<GamePuzzlePanBlock>();

	/// <summary>
	/// Jam boxes grouped by GroupId through AddJamBox. UpdateJamBox pops a whole group once every
	/// box in it can pop, and InitScene clears the dictionary on each generation attempt.
	/// </summary>
	public Dictionary<int, List<PuzzleNodeJamBox>> BoxDic = new Dictionary<int, List<PuzzleNodeJamBox>>();

	/// <summary>
	/// Update clears this flag each time more than 0.05 seconds have accumulated in
	/// mAutoPopItemTimer.
	/// </summary>
	public bool AutoPopItemTrigger;

	private const float AutoPopItemStepTime = 0.05f;

	private float mAutoPopItemTimer;

	/// <summary>
	/// Rebuilt by UpdateIndicates, with one entry per clickable group found on the idle board.
	/// </summary>
	public List<PuzzlePopGroupClick> PotentialClickGroup = new List<PuzzlePopGroupClick>();

	/// <summary>
	/// Counts UpdateMole calls in a row with no mole on the board. It is reset when moles are
	/// spawned.
	/// </summary>
	private int mEmptyMoleCounter;

	/// <summary>
	/// Counts UpdateMole calls since the last spawn. It is reset together with mEmptyMoleCounter.
	/// </summary>
	private int mLastMoleGeneratingCounter;

	protected List<PuzzleMonster> mMonsters = new List<PuzzleMonster>();

	protected List<PuzzleMonster> mAllies = new List<PuzzleMonster>();

	public List<PuzzleState> PuzzleStatus = new List<PuzzleState>();

	/// <summary>
	/// Indexed by y * Width + x, and holds the click group that each cell belongs to, or null.
	/// InitScene sizes it, so it is null before InitScene runs.
	/// </summary>
	public List<PuzzlePopGroupClick> NodeInGroupFlag;

	public List<Belt> Belts = new List<Belt>();

	protected PuzzleSceneFSM mFSM;

	public bool ForceResetPuzzle;

	public PlayerClickType PlayerClicked;

	/// <summary>
	/// ResetTriggers sets this flag and the three below it to true.
	/// </summary>
	public bool LaserTrigger;

	public bool BeltTrigger;

	public bool MoleTrigger;

	public bool StartTurnTrigger;

	public PuzzleSceneFSM FSM
	{
		get
		{
			return mFSM;
		}
	}

	/// <summary>
	/// Only stores the game scene. Blocks, nodes, the FSM and belts are built later by InitScene.
	/// </summary>
	public PuzzleSceneInstance(int width, int height, GamePuzzleScene scene)
		: base(width, height)
	{
		GameScene = scene;
	}

	/// <summary>
	/// Applies nodeOperator to each staying node for which checkOp returns true. Blocks without a
	/// node are skipped, so checkOp is never called with null.
	/// </summary>
	public void OperateOnAllNodes(NodeCheckOp checkOp, NodeOperator nodeOperator)
	{
		for (int i = 0; i < mPuzzleBlocks.Count; i++)
		{
			PuzzleNodeInstance stayingNode = mPuzzleBlocks[i].StayingNode;
			if (stayingNode != null && checkOp(stayingNode))
			{
				nodeOperator(stayingNode);
			}
		}
	}

	/// <summary>
	/// Builds the board in a fixed order: blocks, neighbour links, block resets, node generation,
	/// then the FSM, belts and the group-flag table.
	/// </summary>
	public void InitScene()
	{
		EdgePans.Clear();
		for (int i = 0; i < mHeight; i++)
		{
			for (int j = 0; j < mWidth; j++)
			{
				CreateBlock(j, i);
			}
		}
		// Neighbour and teleport links are built before generation, because GenerateNewNode is
		// given the neighbouring blocks.
		BuildBlockNet();
		foreach (PuzzleBlock mPuzzleBlock in mPuzzleBlocks)
		{
			mPuzzleBlock.SceneBlock.Reset();
		}
		List<PuzzleBlockInstance> list = new List<PuzzleBlockInstance>();
		List<PuzzleBlockInstance> list2 = new List<PuzzleBlockInstance>();
		PanNodeState panNodeState;
		int num = 0;
		// Generates nodes and repeats while CheckPanNodeState reports Resetable or Dead. num is
		// raised at the start of each pass, so the pass with num 6 fails the num <= 5 test: at
		// most six passes run, and the last board is kept.
		do
		{
			num++;
			BoxDic.Clear();
			foreach (PuzzleBlock mPuzzleBlock2 in mPuzzleBlocks)
			{
				// Existing nodes die before regeneration. Those with a scene node first adjust the
				// level's target counter by -1.
				if (mPuzzleBlock2.StayingNode != null && mPuzzleBlock2.StayingNode.SceneNode != null)
				{
					GameMain.Instance.TryAddTargetCounter(mPuzzleBlock2.StayingNode, -1);
					mPuzzleBlock2.StayingNode.Die();
				}
				else if (mPuzzleBlock2.StayingNode != null)
				{
					mPuzzleBlock2.StayingNode.Die();
				}
			}
			foreach (PuzzleBlock mPuzzleBlock3 in mPuzzleBlocks)
			{
				if (!mPuzzleBlock3.ValidBlock())
				{
					continue;
				}
				list.Clear();
				// Collects the four coordinate neighbours. Only the valid ones whose
				// InitProp.Combo is set are passed to GenerateNewNode.
				list.Add(mPuzzleBlock3.GetCoordNeighbour(PuzzleDir.Up) as PuzzleBlockInstance);
				list.Add(mPuzzleBlock3.GetCoordNeighbour(PuzzleDir.Down) as PuzzleBlockInstance);
				list.Add(mPuzzleBlock3.GetCoordNeighbour(PuzzleDir.Left) as PuzzleBlockInstance);
				list.Add(mPuzzleBlock3.GetCoordNeighbour(PuzzleDir.Right) as PuzzleBlockInstance);
				list2.Clear();
				for (int k = 0; k < list.Count; k++)
				{
					PuzzleBlockInstance puzzleBlockInstance = list[k];
					if (puzzleBlockInstance != null && puzzleBlockInstance.ValidBlock() && puzzleBlockInstance.SceneBlock.InitProp.Combo)
					{
						list2.Add(puzzleBlockInstance);
					}
				}
				// A null result leaves the block empty. Otherwise the node is bound to the block
				// first and then made to stay.
				PuzzleNode node = mPuzzleBlock3.GenerateNewNode(list2);
				if (node != null)
				{
					mPuzzleBlock3.BindNode(node);
					mPuzzleBlock3.Stay(node as PuzzleNodeInstance);
				}
			}
			// Passing true makes the check use the game-start click group.
			panNodeState = CheckPanNodeState(true);
		}
		while (num <= 5 && (panNodeState == PanNodeState.Resetable || panNodeState == PanNodeState.Dead));
		GameTurnInfo.Reset();
		// The FSM is created only after node generation has finished.
		mFSM = new PuzzleSceneFSM(this);
		mFSM.Init();
		InitBelts();
		// A new List created with a size has exactly that Capacity, so the loop adds Width *
		// Height nulls. That makes every y * Width + x index valid.
		NodeInGroupFlag = new List<PuzzlePopGroupClick>(Width * Height);
		for (int l = 0; l < NodeInGroupFlag.Capacity; l++)
		{
			NodeInGroupFlag.Add(null);
		}
		// UpdateHoneyEvent is raised after a 0.2 second delay, not immediately.
		Singleton<UnityTimer>.Instance.StartTimer(0.2f, delegate
		{
			CitrusEventManager.instance.Raise(new UpdateHoneyEvent());
		});
	}

	/// <summary>
	/// Appends the box to the list for its GroupId, creating the list the first time that id is
	/// seen.
	/// </summary>
	public void AddJamBox(PuzzleNodeJamBox jam)
	{
		int groupId = jam.GroupId;
		if (BoxDic.ContainsKey(groupId))
		{
			List<PuzzleNodeJamBox> list = BoxDic[groupId];
			list.Add(jam);
		}
		else
		{
			List<PuzzleNodeJamBox> list2 = new List<PuzzleNodeJamBox>();
			list2.Add(jam);
			BoxDic.Add(groupId, list2);
		}
	}

	/// <summary>
	/// The casts truncate the coordinates toward zero. With inverseHeight, y is flipped so that 0
	/// maps to row Height - 1. Example: with Height 9, coord (2, 0) gives GetBlock(2, 8).
	/// </summary>
	public PuzzleBlock GetBlockFromCoord(Vector2 coord, bool inverseHeight = true)
	{
		int x = (int)coord.x;
		int num = (int)coord.y;
		if (inverseHeight)
		{
			num = Height - 1 - num;
		}
		return GetBlock(x, num);
	}

	/// <summary>
	/// For each block, only direction 0 with a non-zero TelepotTo creates a teleport link, and only
	/// if the neighbour in that direction exists. The block is marked Start and that neighbour Out.
	/// The target, read with a flipped height, is marked End and its Up neighbour In, and logic
	/// neighbours are added both ways. A zero TelepotTo means no teleport, so cell (0, 0) cannot be
	/// a target.
	/// </summary>
	protected virtual void BuildBlockNet()
	{
		foreach (PuzzleBlock mPuzzleBlock in mPuzzleBlocks)
		{
			for (int i = 0; i < 4; i++)
			{
				PuzzleBlock coordNeighbour = GetCoordNeighbour(mPuzzleBlock, (PuzzleDir)i);
				if (coordNeighbour == null)
				{
					continue;
				}
				Vector2 telepotTo = (mPuzzleBlock as PuzzleBlockInstance).SceneBlock.TelepotTo;
				if (i != 0 || telepotTo.Equals(Vector2.zero))
				{
					continue;
				}
				mPuzzleBlock.SceneBlock.SetTelepotState(GamePuzzleBlock.Telepot.Start);
				coordNeighbour.SceneBlock.SetTelepotState(GamePuzzleBlock.Telepot.Out);
				PuzzleBlock blockFromCoord = GetBlockFromCoord(telepotTo);
				if (blockFromCoord != null && blockFromCoord.ValidBlock())
				{
					blockFromCoord.SceneBlock.SetTelepotState(GamePuzzleBlock.Telepot.End);
					blockFromCoord.GetCoordNeighbour(PuzzleDir.Up).SceneBlock.SetTelepotState(GamePuzzleBlock.Telepot.In);
					blockFromCoord.AddLogicNeighbour(PuzzleDir.Up, mPuzzleBlock);
					mPuzzleBlock.AddLogicNeighbour(PuzzleDir.Down, blockFromCoord);
				}
			}
		}
	}

	/// <summary>
	/// Pairs grid cell (x, y) with the game scene's block at the same coordinates. The new instance
	/// is not stored by this method.
	/// </summary>
	public void CreateBlock(int x, int y)
	{
		GamePuzzleBlock gameBlock = GameScene.GetGameBlock(x, y);
		new PuzzleBlockInstance(x, y, gameBlock, this);
	}

	/// <summary>
	/// Runs in this order: base scene update, FSM step, frame reset, jam boxes, click hints, then
	/// the auto-pop timer.
	/// </summary>
	public override void Update(float deltaTime)
	{
		base.Update(deltaTime);
		mFSM.Update();
		GameFrameInfo.Reset();
		UpdateJamBox();
		UpdateIndicates();
		// Once more than 0.05 seconds have accumulated, the timer restarts from zero and
		// AutoPopItemTrigger is cleared. Any time beyond 0.05 seconds is dropped.
		mAutoPopItemTimer += Time.deltaTime;
		if (mAutoPopItemTimer > 0.05f)
		{
			mAutoPopItemTimer = 0f;
			AutoPopItemTrigger = false;
		}
	}

	/// <summary>
	/// Marks the cell's click group as invalid, counts normal non-combo pops, records the node for
	/// this turn, and notifies monsters first, then allies.
	/// </summary>
	public void OnNodePopped(PuzzleNodeInstance node)
	{
		// Uses the same y * Width + x index as UpdateIndicates. Example: with Width 7, cell (3, 2)
		// gives index 17.
		int index = node.StayingBlock.Coord.y * Width + node.StayingBlock.Coord.x;
		if (NodeInGroupFlag[index] != null)
		{
			NodeInGroupFlag[index].Invalid = true;
		}
		if (node.IsNormalNode() && !node.IsComboNode())
		{
			GamePuzzleInfo.PopCount++;
		}
		GameTurnInfo.NodePoppedLastTurn.Add(node);
		foreach (PuzzleMonster mMonster in mMonsters)
		{
			mMonster.OnNodePop(node);
		}
		foreach (PuzzleMonster mAlly in mAllies)
		{
			mAlly.OnNodePop(node);
		}
	}

	/// <summary>
	/// Only allies are told about whole groups; monsters receive only the per-node pops.
	/// </summary>
	public void OnNodeListPoped(PuzzlePopGroup group)
	{
		foreach (PuzzleMonster mAlly in mAllies)
		{
			mAlly.OnNodeListPop(group);
		}
	}

	/// <summary>
	/// Returns the neighbours in all four directions that accept the source block's staying node,
	/// so at most four blocks.
	/// </summary>
	protected List<PuzzleBlock> GetExpandingCandidates(PuzzleBlock from)
	{
		List<PuzzleBlock> list = new List<PuzzleBlock>(4);
		for (int i = 0; i < 4; i++)
		{
			PuzzleBlockInstance puzzleBlockInstance = from.GetCoordNeighbour((PuzzleDir)i) as PuzzleBlockInstance;
			if (puzzleBlockInstance != null && puzzleBlockInstance.CanBeExpanded(from.StayingNode))
			{
				list.Add(puzzleBlockInstance);
			}
		}
		return list;
	}

	/// <summary>
	/// A group pops only when every box in it has no jam and can pop with a self-pop method. All of
	/// its boxes then pop, and the list is emptied. An emptied group stays in BoxDic and passes
	/// with no effect on later frames.
	/// </summary>
	protected void UpdateJamBox()
	{
		foreach (KeyValuePair<int, List<PuzzleNodeJamBox>> item in BoxDic)
		{
			bool flag = true;
			foreach (PuzzleNodeJamBox value in item.Value)
			{
				// A fresh self-pop group is built for each box only to obtain its popping method.
				PuzzlePopGroupSelf puzzlePopGroupSelf = new PuzzlePopGroupSelf(value, true);
				if (value.HaveJam() || !value.CanPop(puzzlePopGroupSelf.GetPoppingMethod()))
				{
					flag = false;
					break;
				}
			}
			if (!flag)
			{
				continue;
			}
			foreach (PuzzleNodeJamBox value2 in item.Value)
			{
				value2.PopSelf(true);
			}
			item.Value.Clear();
		}
	}

	/// <summary>
	/// Ticks every mole hole, splits the holes into empty ones and ones holding a mole, decides
	/// whether to spawn, and then tells each existing mole to move.
	/// </summary>
	public void UpdateMole()
	{
		mLastMoleGeneratingCounter++;
		List<PuzzleBlockInstance> list = new List<PuzzleBlockInstance>();
		List<PuzzleCharacterNodeMole> list2 = new List<PuzzleCharacterNodeMole>();
		foreach (PuzzleBlock mPuzzleBlock in mPuzzleBlocks)
		{
			PuzzleBlockInstance puzzleBlockInstance = mPuzzleBlock as PuzzleBlockInstance;
			if (!puzzleBlockInstance.SceneBlock.MoleHole)
			{
				continue;
			}
			(puzzleBlockInstance.SceneBlock as GamePuzzleBlockMoleHole).UpdateMoleHole();
			if ((puzzleBlockInstance.SceneBlock as GamePuzzleBlockMoleHole).IsEmptyHole())
			{
				list.Add(puzzleBlockInstance);
			}
			else
			{
				list2.Add(puzzleBlockInstance.StayingNode as PuzzleCharacterNodeMole);
			}
		}
		// Spawning happens in two cases. The first is when no mole has been present for more than
		// MinMoleDuration calls; a negative MinMoleDuration turns this case off. The second is
		// when more than MaxMoleDuration calls have passed since the last spawn. Example: with
		// MinMoleDuration 2, the third empty call spawns.
		bool flag = false;
		if (list2.Count == 0)
		{
			mEmptyMoleCounter++;
			int minMoleDuration = GameMain.Instance.GetCurrentLevelData().MinMoleDuration;
			if (mEmptyMoleCounter > minMoleDuration && minMoleDuration >= 0)
			{
				flag = true;
			}
		}
		if (mLastMoleGeneratingCounter > GameMain.Instance.GetCurrentLevelData().MaxMoleDuration)
		{
			flag = true;
		}
		if (flag)
		{
			mEmptyMoleCounter = 0;
			mLastMoleGeneratingCounter = 0;
			int num = 0;
			int count = list.Count;
			// Picks up to MoleNum empty holes at random. Each pick is removed from the pool, so no
			// hole is readied twice.
			for (int i = 0; i < count && num < GameMain.Instance.GetCurrentLevelData().MoleNum; i++)
			{
				PuzzleBlockInstance puzzleBlockInstance2 = list[UnityEngine.Random.Range(0, list.Count - 1)];
				list.Remove(puzzleBlockInstance2);
				(puzzleBlockInstance2.SceneBlock as GamePuzzleBlockMoleHole).ReadyToGenerate();
				num++;
			}
		}
		// list2 was filled before spawning, so only moles present at the start of the call move.
		// Null entries, where the staying node is not a mole, are skipped.
		foreach (PuzzleCharacterNodeMole item in list2)
		{
			if (item != null)
			{
				(item.SceneNode as GamePuzzleNodeMole).MoleGoGo();
			}
		}
	}

	/// <summary>
	/// Calls MoleGoGo on the scene node of every elephant node on the board.
	/// </summary>
	public void UpdateElephant()
	{
		foreach (PuzzleBlock mPuzzleBlock in mPuzzleBlocks)
		{
			PuzzleBlockInstance puzzleBlockInstance = mPuzzleBlock as PuzzleBlockInstance;
			if (puzzleBlockInstance.StayingNode != null && puzzleBlockInstance.StayingNode.Type == PuzzleNodeInstance.NodeType.Elephant)
			{
				PuzzleCharacterNodeElephant puzzleCharacterNodeElephant = puzzleBlockInstance.StayingNode as PuzzleCharacterNodeElephant;
				if (puzzleCharacterNodeElephant != null)
				{
					(puzzleCharacterNodeElephant.SceneNode as GamePuzzleNodeElephant).MoleGoGo();
				}
			}
		}
	}

	/// <summary>
	/// Expands one node per call. It picks a random block whose node can expand and has candidates,
	/// then a random candidate neighbour. It locks that neighbour, plays the chocolate effect, and
	/// after 0.3 seconds unlocks it and executes the source node's expand key on it.
	/// </summary>
	public void UpdateExpanding()
	{
		List<PuzzleBlockInstance> list = new List<PuzzleBlockInstance>();
		foreach (PuzzleBlock mPuzzleBlock in mPuzzleBlocks)
		{
			PuzzleNodeInstance stayingNode = (mPuzzleBlock as PuzzleBlockInstance).StayingNode;
			if (stayingNode != null && stayingNode.CanExpand() && GetExpandingCandidates(mPuzzleBlock).Count > 0)
			{
				list.Add(mPuzzleBlock as PuzzleBlockInstance);
			}
		}
		if (list.Count <= 0)
		{
			return;
		}
		// Unity's integer Random.Range excludes its maximum, so every index in the list can be
		// chosen.
		PuzzleBlockInstance puzzleBlockInstance = list[UnityEngine.Random.Range(0, list.Count)];
		List<PuzzleBlock> expandingCandidates = GetExpandingCandidates(puzzleBlockInstance);
		PuzzleBlock puzzleBlock = expandingCandidates[UnityEngine.Random.Range(0, expandingCandidates.Count)];
		puzzleBlock.Lock(true);
		// When the target has no scene node, the effect is parented to the block with a fixed
		// anchored offset. Otherwise it is parented to the existing node's transform.
		if (puzzleBlock.StayingNode == null || puzzleBlock.StayingNode.SceneNode == null)
		{
			GameObject bInstance = UnityEngine.Object.Instantiate(Resources.Load("Effect/prefab/FX_PuzzleNodeChocolate"), puzzleBlock.SceneBlock.transform, false) as GameObject;
			RectTransform component = bInstance.GetComponent<RectTransform>();
			component.anchoredPosition = new Vector2(0f, 26.1f);
			component.sizeDelta = new Vector2(0f, 0f);
			Singleton<UnityTimer>.Instance.StartTimer(0.3f, delegate
			{
				UnityEngine.Object.Destroy(bInstance);
				puzzleBlock.Lock(false);
				// The expand key is read from the source block when the timer fires, not when the
				// timer is scheduled.
				puzzleBlock.ExecuteKey(puzzleBlockInstance.StayingNode.GetExpandKey());
				puzzleBlock.StayingNode.SceneNode.SetRow();
			});
			return;
		}
		UnityEngine.Object instance = UnityEngine.Object.Instantiate(Resources.Load("Effect/prefab/FX_PuzzleNodeChocolate"), puzzleBlock.StayingNode.SceneNode.transform, false);
		Singleton<UnityTimer>.Instance.StartTimer(0.3f, delegate
		{
			UnityEngine.Object.Destroy(instance);
			puzzleBlock.Lock(false);
			puzzleBlock.ExecuteKey(puzzleBlockInstance.StayingNode.GetExpandKey());
			puzzleBlock.StayingNode.SceneNode.SetRow();
		});
	}

	/// <summary>
	/// Self-pops every laser node on the board.
	/// </summary>
	public void UpdateLaser()
	{
		foreach (PuzzleBlock mPuzzleBlock in mPuzzleBlocks)
		{
			PuzzleNodeLaser puzzleNodeLaser = mPuzzleBlock.StayingNode as PuzzleNodeLaser;
			if (puzzleNodeLaser != null)
			{
				puzzleNodeLaser.Pop(puzzleNodeLaser.CreatePoppingMethod(PuzzlePoppingMethod.ElimitateType.SelfPop));
			}
		}
	}

	/// <summary>
	/// Snapshots the staying nodes first, so each move reads the layout from before the shift.
	/// Example: blocks A, B and C holding 1, 2 and 3 end up holding 3, 1 and 2. The sound plays
	/// once for each belt that is allowed to move.
	/// </summary>
	public void UpdateBelting()
	{
		foreach (Belt belt in Belts)
		{
			if (!belt.CanBelt())
			{
				continue;
			}
			List<PuzzleNodeInstance> list = new List<PuzzleNodeInstance>();
			foreach (PuzzleBlockInstance beltBlock in belt.BeltBlocks)
			{
				list.Add(beltBlock.StayingNode);
			}
			GameMain.Instance.PlayBeltSFX();
			for (int i = 0; i < list.Count; i++)
			{
				PuzzleNodeInstance puzzleNodeInstance = list[i];
				PuzzleBlockInstance puzzleBlockInstance = belt.BeltBlocks[(i != list.Count - 1) ? (i + 1) : 0];
				// Nothing is bound into the next block when the source slot is empty.
				if (puzzleNodeInstance != null)
				{
					puzzleBlockInstance.Unbind(puzzleBlockInstance.StayingNode);
					puzzleBlockInstance.BindNode(puzzleNodeInstance);
					puzzleNodeInstance.SceneNode.FSM.DoMove(GamePuzzleNodeFSM.MoveType.Move);
				}
			}
		}
	}

	protected override PuzzleSceneUpdatePass CreateScenePass()
	{
		return base.CreateScenePass();
	}

	/// <summary>
	/// Groups idle nodes of the requested types by type. With canBePopped, only nodes that can be
	/// popped are kept. A type with no match gets no key in the result.
	/// </summary>
	public Dictionary<PuzzleNodeInstance.NodeType, List<PuzzleBlockInstance>> GetNodeSets(List<PuzzleNodeInstance.NodeType> types, bool canBePopped = false)
	{
		Dictionary<PuzzleNodeInstance.NodeType, List<PuzzleBlockInstance>> dictionary = new Dictionary<PuzzleNodeInstance.NodeType, List<PuzzleBlockInstance>>();
		foreach (PuzzleBlock mPuzzleBlock in mPuzzleBlocks)
		{
			PuzzleBlockInstance puzzleBlockInstance = mPuzzleBlock as PuzzleBlockInstance;
			List<PuzzleBlockInstance> list = null;
			if (!puzzleBlockInstance.ValidBlock() || puzzleBlockInstance.StayingNode == null || !puzzleBlockInstance.StayingNode.IsInState(GamePuzzleNodeFSM.StateUniqueId.Idle))
			{
				continue;
			}
			PuzzleNodeInstance.NodeType type = puzzleBlockInstance.StayingNode.Type;
			if (!types.Contains(type) || (canBePopped && !puzzleBlockInstance.StayingNode.CanBePopped()))
			{
				continue;
			}
			if (dictionary.ContainsKey(type))
			{
				list = dictionary[type];
			}
			if (list == null)
			{
				list = new List<PuzzleBlockInstance>();
				dictionary.Add(type, list);
			}
			list.Add(puzzleBlockInstance);
		}
		return dictionary;
	}

	public List<PuzzleBlock> GetMoles()
	{
		List<PuzzleBlock> list = new List<PuzzleBlock>();
		foreach (PuzzleBlock mPuzzleBlock in mPuzzleBlocks)
		{
			if (mPuzzleBlock.IsSceneBlock() && mPuzzleBlock.StayingNode is PuzzleCharacterNodeMole)
			{
				list.Add(mPuzzleBlock);
			}
		}
		return list;
	}

	/// <summary>
	/// Keeps scene blocks that hold a normal node. A value of None matches any value. A row listed
	/// in enableRows is skipped unless the list also contains -1. excludeAutoChain drops combo
	/// nodes, excludeValues drops the listed values, and allowFence false drops nodes that cannot
	/// be popped.
	/// </summary>
	public List<PuzzleBlockInstance> GetNormalBlocks(PuzzleNodeInstance.NodeValue value = PuzzleNodeInstance.NodeValue.None, bool needIdle = false, List<int> enableRows = null, bool excludeAutoChain = false, List<PuzzleNodeInstance.NodeValue> excludeValues = null, bool allowFence = true)
	{
		List<PuzzleBlockInstance> list = new List<PuzzleBlockInstance>();
		foreach (PuzzleBlock mPuzzleBlock in mPuzzleBlocks)
		{
			if (!mPuzzleBlock.IsSceneBlock())
			{
				continue;
			}
			PuzzleBlockInstance puzzleBlockInstance = mPuzzleBlock as PuzzleBlockInstance;
			PuzzleNodeInstance stayingNode = puzzleBlockInstance.StayingNode;
			if (stayingNode == null || !stayingNode.IsNormalNode() || ((stayingNode.Value != value) && (value != PuzzleNodeInstance.NodeValue.None)) || (needIdle && !stayingNode.IsInState(GamePuzzleNodeFSM.StateUniqueId.Idle)) || (enableRows != null && enableRows.Contains(puzzleBlockInstance.Coord.y) && !enableRows.Contains(-1)) || (excludeAutoChain && stayingNode.IsComboNode()) || (excludeValues != null && excludeValues.Contains(stayingNode.Value)) || (!allowFence && !stayingNode.CanBePopped()))
			{
				continue;
			}
			list.Add(puzzleBlockInstance);
		}
		return list;
	}

	/// <summary>
	/// Applies the same kind of filter to the given list. disableRows skips the listed rows unless
	/// it contains -1, and a value of None matches any value.
	/// </summary>
	public List<PuzzleBlockInstance> GetNormalBlocks(PuzzleNodeInstance.NodeValue value, List<PuzzleBlockInstance> blocks, List<int> disableRows = null)
	{
		List<PuzzleBlockInstance> list = new List<PuzzleBlockInstance>();
		for (int i = 0; i < blocks.Count; i++)
		{
			PuzzleBlockInstance puzzleBlockInstance = blocks[i];
			if (!puzzleBlockInstance.IsSceneBlock())
			{
				continue;
			}
			PuzzleNodeInstance stayingNode = puzzleBlockInstance.StayingNode;
			if (stayingNode != null && stayingNode.IsNormalNode() && ((stayingNode.Value == value || value == PuzzleNodeInstance.NodeValue.None) && (disableRows == null || !disableRows.Contains(puzzleBlockInstance.Coord.y) || disableRows.Contains(-1))))
			{
				list.Add(puzzleBlockInstance);
			}
		}
		return list;
	}

	/// <summary>
	/// Draws up to count distinct idle normal blocks at random, excluding nodes that cannot be
	/// popped. It never returns more blocks than are available.
	/// </summary>
	public List<PuzzleBlockInstance> GetRandomNormalBlocks(int count, GameDataSkill.SkillActData mData, RandomPickPriority priority = RandomPickPriority.NoPriority, List<PuzzleNodeInstance.NodeValue> excludeList = null)
	{
		List<PuzzleBlockInstance> list = new List<PuzzleBlockInstance>();
		List<PuzzleBlockInstance> normalBlocks = GetNormalBlocks(PuzzleNodeInstance.NodeValue.None, true, null, false, excludeList, false);
		if (priority == RandomPickPriority.NoPriority)
		{
			while (count > 0 && normalBlocks.Count > 0)
			{
				int index = UnityEngine.Random.Range(0, normalBlocks.Count);
				list.Add(normalBlocks[index]);
				normalBlocks.RemoveAt(index);
				count--;
			}
			return list;
		}
		// normalBlocks2 holds the non-combo blocks. After RemoveAll, normalBlocks (also referred
		// to as list2) holds only the combo blocks. Example: with 5 combo blocks, 3 non-combo
		// blocks and count 4, NonAutoFirst returns all 3 non-combo blocks plus 1 combo block,
		// while OnlyNonAuto returns the 3 non-combo blocks.
		List<PuzzleBlockInstance> normalBlocks2 = GetNormalBlocks(PuzzleNodeInstance.NodeValue.None, true, null, true, excludeList, false);
		normalBlocks.RemoveAll((PuzzleBlockInstance b) => normalBlocks2.Contains(b));
		List<PuzzleBlockInstance> list2 = normalBlocks;
		if (priority == RandomPickPriority.NonAutoFirst || priority == RandomPickPriority.OnlyNonAuto)
		{
			while (count > 0 && normalBlocks2.Count > 0)
			{
				int index2 = UnityEngine.Random.Range(0, normalBlocks2.Count);
				list.Add(normalBlocks2[index2]);
				normalBlocks2.RemoveAt(index2);
				count--;
			}
			while (count > 0 && list2.Count > 0 && priority == RandomPickPriority.NonAutoFirst)
			{
				int index3 = UnityEngine.Random.Range(0, list2.Count);
				list.Add(list2[index3]);
				list2.RemoveAt(index3);
				count--;
			}
		}
		else if (priority == RandomPickPriority.AutoFirst || priority == RandomPickPriority.OnlyAuto)
		{
			while (count > 0 && list2.Count > 0)
			{
				int index4 = UnityEngine.Random.Range(0, list2.Count);
				list.Add(list2[index4]);
				list2.RemoveAt(index4);
				count--;
			}
			while (count > 0 && normalBlocks2.Count > 0 && priority == RandomPickPriority.AutoFirst)
			{
				int index5 = UnityEngine.Random.Range(0, normalBlocks2.Count);
				list.Add(normalBlocks2[index5]);
				normalBlocks2.RemoveAt(index5);
				count--;
			}
		}
		return list;
	}

	/// <summary>
	/// An item of None matches any item; needIdle keeps only idle nodes.
	/// </summary>
	public List<PuzzleBlockInstance> GetItemBlocks(PuzzleNodeInstance.ItemType item = PuzzleNodeInstance.ItemType.None, bool needIdle = false)
	{
		List<PuzzleBlockInstance> list = new List<PuzzleBlockInstance>();
		foreach (PuzzleBlock mPuzzleBlock in mPuzzleBlocks)
		{
			if (!mPuzzleBlock.IsSceneBlock())
			{
				continue;
			}
			PuzzleBlockInstance puzzleBlockInstance = mPuzzleBlock as PuzzleBlockInstance;
			PuzzleNodeInstance stayingNode = puzzleBlockInstance.StayingNode;
			if (stayingNode != null && stayingNode.IsItemNode() && ((stayingNode.Item == item || item == PuzzleNodeInstance.ItemType.None) && (!needIdle || stayingNode.IsInState(GamePuzzleNodeFSM.StateUniqueId.Idle))))
			{
				list.Add(puzzleBlockInstance);
			}
		}
		return list;
	}

	/// <summary>
	/// Matches by sType: special nodes other than DropCollect, or skill nodes of the GainSkill or
	/// Debuff type. Any other sType matches nothing. Unlike GetNormalBlocks, enableRows here keeps
	/// the rows it lists, and -1 keeps all rows. A block repeated in blocks is added only once.
	/// </summary>
	public List<PuzzleBlockInstance> GetSpeciallyBlocks(GameDataSkillTarget.SpeciallyTargerValue sType, List<PuzzleBlockInstance> blocks, List<int> enableRows = null)
	{
		List<PuzzleBlockInstance> list = new List<PuzzleBlockInstance>();
		for (int i = 0; i < blocks.Count; i++)
		{
			PuzzleBlockInstance puzzleBlockInstance = blocks[i];
			PuzzleNodeInstance stayingNode = puzzleBlockInstance.StayingNode;
			if (puzzleBlockInstance.IsSceneBlock() && stayingNode != null)
			{
				bool flag = false;
				switch (sType)
				{
				case GameDataSkillTarget.SpeciallyTargerValue.Specially:
					flag = stayingNode.IsSpeciallyNode() && stayingNode.Type != PuzzleNodeInstance.NodeType.DropCollect;
					break;
				case GameDataSkillTarget.SpeciallyTargerValue.GainSkill:
					flag = stayingNode.IsSkillNode() && stayingNode.SkillType == PuzzleNodeInstance.NodeSkillType.GainSkill;
					break;
				case GameDataSkillTarget.SpeciallyTargerValue.Debuff:
					flag = stayingNode.IsSkillNode() && stayingNode.SkillType == PuzzleNodeInstance.NodeSkillType.Debuff;
					break;
				}
				if (flag && !list.Contains(puzzleBlockInstance) && (enableRows == null || enableRows.Contains(puzzleBlockInstance.Coord.y) || enableRows.Contains(-1)))
				{
					list.Add(puzzleBlockInstance);
				}
			}
		}
		return list;
	}

	public List<PuzzleBlockInstance> GetSideBlocks(PuzzleDir dir)
	{
		return GetUpperBlockers();
	}

	/// <summary>
	/// Scans column lindIdx from row Height - 1 downward and returns the first scene block. Returns
	/// null if the column has none.
	/// </summary>
	public PuzzleBlockInstance GetUpperBlock(int lindIdx)
	{
		for (int num = Height - 1; num >= 0; num--)
		{
			PuzzleBlock block = GetBlock(lindIdx, num);
			if (block.IsSceneBlock())
			{
				return block as PuzzleBlockInstance;
			}
		}
		return null;
	}

	/// <summary>
	/// Returns one entry per column that has a scene block: the scene block with the highest y.
	/// </summary>
	protected List<PuzzleBlockInstance> GetUpperBlockers()
	{
		List<PuzzleBlockInstance> list = new List<PuzzleBlockInstance>();
		for (int i = 0; i < Width; i++)
		{
			for (int num = Height - 1; num >= 0; num--)
			{
				PuzzleBlock block = GetBlock(i, num);
				if (block.IsSceneBlock())
				{
					list.Add(block as PuzzleBlockInstance);
					break;
				}
			}
		}
		return list;
	}

	/// <summary>
	/// Executes key on one random normal scene block. At least one such block must exist, or the
	/// index is out of range.
	/// </summary>
	public void AddStartBoost(PuzzleNodeInstance.NodeKey key)
	{
		List<PuzzleBlockInstance> normalBlocks = GetNormalBlocks(PuzzleNodeInstance.NodeValue.None, false, null, false, null, true);
		normalBlocks[UnityEngine.Random.Range(0, normalBlocks.Count)].ExecuteKey(key);
	}

	/// <summary>
	/// Forwards the puzzle-end notice to each staying node.
	/// </summary>
	public void OnPuzzleEnd()
	{
		foreach (PuzzleBlock mPuzzleBlock in mPuzzleBlocks)
		{
			PuzzleNodeInstance stayingNode = mPuzzleBlock.StayingNode;
			if (stayingNode != null)
			{
				stayingNode.OnPuzzleEnd();
			}
		}
	}

	public void OnEndTurn()
	{
		foreach (PuzzleBlock mPuzzleBlock in mPuzzleBlocks)
		{
			PuzzleNodeInstance stayingNode = mPuzzleBlock.StayingNode;
			if (stayingNode != null)
			{
				stayingNode.OnEndTurn();
			}
		}
	}

	public void OnStartGame()
	{
		foreach (PuzzleBlock mPuzzleBlock in mPuzzleBlocks)
		{
			PuzzleNodeInstance stayingNode = mPuzzleBlock.StayingNode;
			if (stayingNode != null)
			{
				stayingNode.OnStartGame();
			}
		}
	}

	/// <summary>
	/// Notifies every block and its node, then monsters, then allies, then status effects. Statuses
	/// are walked backwards so that removing dead ones does not skip entries. The drop blocks for
	/// the turn are cleared last.
	/// </summary>
	public void UpdateNewTurn()
	{
		foreach (PuzzleBlock mPuzzleBlock in mPuzzleBlocks)
		{
			mPuzzleBlock.SceneBlock.OnNewTurn();
			PuzzleNodeInstance stayingNode = mPuzzleBlock.StayingNode;
			if (stayingNode != null)
			{
				stayingNode.OnNewTurn();
			}
		}
		foreach (PuzzleMonster mMonster in mMonsters)
		{
			mMonster.OnNewTurn();
		}
		foreach (PuzzleMonster mAlly in mAllies)
		{
			mAlly.OnNewTurn();
		}
		for (int num = PuzzleStatus.Count - 1; num >= 0; num--)
		{
			PuzzleState puzzleState = PuzzleStatus[num];
			puzzleState.OnNewTurn();
			if (puzzleState.IsDead())
			{
				PuzzleStatus.RemoveAt(num);
			}
		}
		GameTurnInfo.CurrenTrunDropBlocks.Clear();
	}

	/// <summary>
	/// Returns Clickable as soon as any scene node forms a poppable click group. Otherwise it
	/// collects the normal nodes that can pop by chain and looks for two with the same value that
	/// shuffling can bring together; if there are none, the board is Dead. When a pair is found, it
	/// locks the game, schedules the swaps after ShuffleDitherDelay, and returns Resetable before
	/// the swaps happen.
	/// </summary>
	public PanNodeState CheckPanNodeState(bool bStartGame = false)
	{
		List<PuzzleBlockInstance> list = new List<PuzzleBlockInstance>();
		int i = 0;
		for (int count = PuzzleBlocks.Count; i < count; i++)
		{
			PuzzleBlock puzzleBlock = PuzzleBlocks[i];
			PuzzleNodeInstance stayingNode = puzzleBlock.StayingNode;
			if (!puzzleBlock.IsSceneBlock() || stayingNode == null)
			{
				continue;
			}
			PuzzlePopGroupClick puzzlePopGroupClick = null;
			puzzlePopGroupClick = ((!bStartGame) ? new PuzzlePopGroupClick(stayingNode, 1) : new PuzzlePopGroupClickGameStart(stayingNode));
			if (puzzlePopGroupClick.CanPop())
			{
				return PanNodeState.Clickable;
			}
			if (stayingNode.IsNormalNode() && stayingNode.CanBePopped() && stayingNode.CanPop(stayingNode.CreatePoppingMethod(PuzzlePoppingMethod.ElimitateType.Chain)))
			{
				list.Add(puzzleBlock as PuzzleBlockInstance);
			}
		}
		// array holds the list indices of the chosen pair. array2 maps each node value to 1 plus
		// the list index of the first node seen with that value, where 0 means unseen. Node values
		// must therefore stay below 6.
		int[] array = new int[2];
		PuzzleNodeInstance.NodeValue nodeValue = PuzzleNodeInstance.NodeValue.None;
		bool flag = true;
		byte[] array2 = new byte[6];
		PuzzleBlockInstance nextToUnmovable = null;
		for (int j = 0; j < list.Count; j++)
		{
			PuzzleNodeInstance stayingNode2 = list[j].StayingNode;
			if (array2[(int)stayingNode2.Value] == 0)
			{
				array2[(int)stayingNode2.Value] = (byte)(j + 1);
				continue;
			}
			int num = array2[(int)stayingNode2.Value] - 1;
			// Pairs in which neither node can be shuffled are skipped. Otherwise
			// puzzleBlockInstance becomes the node that cannot be shuffled, if there is one.
			if (!list[num].StayingNode.CanBeShuffled() && !list[j].StayingNode.CanBeShuffled())
			{
				continue;
			}
			PuzzleBlockInstance puzzleBlockInstance = list[num];
			puzzleBlockInstance = ((!puzzleBlockInstance.StayingNode.CanBeShuffled()) ? puzzleBlockInstance : list[j]);
			if (!puzzleBlockInstance.StayingNode.CanBeShuffled())
			{
				// The fixed node needs a shufflable neighbour in the list (nextToUnmovable) to
				// receive its partner. If there is none, the pair is dropped. When the fixed node
				// was the first one seen for that value, the current node takes its place as first
				// seen.
				for (int k = 0; k < 4; k++)
				{
					PuzzleBlockInstance puzzleBlockInstance2 = puzzleBlockInstance.GetCoordNeighbour((PuzzleDir)k) as PuzzleBlockInstance;
					if (puzzleBlockInstance2 != null && puzzleBlockInstance2.StayingNode != null && puzzleBlockInstance2.StayingNode.CanBeShuffled() && list.Contains(puzzleBlockInstance2))
					{
						nextToUnmovable = puzzleBlockInstance2;
						break;
					}
				}
				if (nextToUnmovable == null)
				{
					if (puzzleBlockInstance == list[num])
					{
						array2[(int)stayingNode2.Value] = (byte)(j + 1);
					}
					continue;
				}
			}
			flag = false;
			array[0] = num;
			array[1] = j;
			nodeValue = stayingNode2.Value;
			break;
		}
		if (flag)
		{
			return PanNodeState.Dead;
		}
		flag = true;
		PuzzleBlockInstance puzzleBlockInstance3 = list[array[0]];
		PuzzleBlockInstance puzzleBlockInstance4 = list[array[1]];
		// One node of the pair is fixed, so the movable node is later swapped into
		// nextToUnmovable, beside the fixed node.
		if (!puzzleBlockInstance3.StayingNode.CanBeShuffled() || !puzzleBlockInstance4.StayingNode.CanBeShuffled())
		{
			PuzzleBlockInstance puzzleBlockInstance5 = (puzzleBlockInstance3.StayingNode.CanBeShuffled() ? puzzleBlockInstance4 : puzzleBlockInstance3);
			PuzzleBlockInstance movable = ((puzzleBlockInstance5 != puzzleBlockInstance3) ? puzzleBlockInstance3 : puzzleBlockInstance4);
			GameMain.Instance.LockGame(true);
			UnityTimer.Start(GameMain.Instance, GameMain.Instance.ShuffleDitherDelay, delegate
			{
				GameMain.Instance.UnLockGame(GameMain.GameState.Running, true);
				movable.SwitchNodeToBlock(nextToUnmovable);
				list.Remove(puzzleBlockInstance3);
				list.Remove(puzzleBlockInstance4);
				list.Remove(nextToUnmovable);
				// The rest of the list is shuffled by pairwise swaps, with two entries removed per
				// round, until at most one entry is left.
				while (list.Count > 1)
				{
					int index = UnityEngine.Random.Range(0, list.Count - 2);
					int index2 = UnityEngine.Random.Range(index, list.Count - 1);
					if (list[index].StayingNode.CanBeShuffled() && list[index2].StayingNode.CanBeShuffled())
					{
						list[index].SwitchNodeToBlock(list[index2]);
					}
					list.RemoveAt(index2);
					list.RemoveAt(index);
				}
			});
			return PanNodeState.Resetable;
		}
		// Both nodes of the pair are movable. The code searches for a shufflable block whose Up or
		// Right neighbour is listed and shufflable, and the pair's nodes are moved into that
		// adjacent pair of blocks.
		PuzzleBlockInstance candidate = null;
		PuzzleBlockInstance candidate2 = null;
		PuzzleBlockInstance puzzleBlockInstance6 = null;
		PuzzleBlockInstance puzzleBlockInstance7 = null;
		List<int> list2 = new List<int>(list.Count);
		for (int l = 0; l < list.Count; l++)
		{
			list2.Add(l);
		}
		for (int m = 0; m < list.Count; m++)
		{
			// list2 is the shrinking pool of unchecked indices; an index is removed whenever its
			// block fails.
			int index3 = UnityEngine.Random.Range(0, list2.Count - 1);
			PuzzleBlockInstance puzzleBlockInstance8 = list[list2[index3]];
			if (!puzzleBlockInstance8.StayingNode.CanBeShuffled())
			{
				list2.RemoveAt(index3);
				continue;
			}
			PuzzleBlockInstance puzzleBlockInstance9 = puzzleBlockInstance8.GetCoordNeighbour(PuzzleDir.Up) as PuzzleBlockInstance;
			PuzzleBlockInstance puzzleBlockInstance10 = puzzleBlockInstance8.GetCoordNeighbour(PuzzleDir.Right) as PuzzleBlockInstance;
			PuzzleBlockInstance puzzleBlockInstance11 = null;
			if (puzzleBlockInstance9 != null && list.Contains(puzzleBlockInstance9))
			{
				puzzleBlockInstance11 = puzzleBlockInstance9;
			}
			else if (puzzleBlockInstance10 != null && list.Contains(puzzleBlockInstance10))
			{
				puzzleBlockInstance11 = puzzleBlockInstance10;
			}
			if (puzzleBlockInstance11 != null && puzzleBlockInstance11.StayingNode.CanBeShuffled())
			{
				candidate = puzzleBlockInstance8;
				candidate2 = puzzleBlockInstance11;
				int num2 = array[0];
				int num3 = array[1];
				int num4 = list2[index3];
				int index4 = list.IndexOf(puzzleBlockInstance11);
				// A pair member is swapped into a candidate only when that candidate does not
				// already hold the pair's value. The choice avoids using the pair member that
				// already sits in the other candidate slot.
				if (puzzleBlockInstance8.StayingNode.Value != nodeValue)
				{
					puzzleBlockInstance6 = ((num2 == index4) ? list[num3] : list[num2]);
				}
				if (puzzleBlockInstance11.StayingNode.Value != nodeValue)
				{
					puzzleBlockInstance7 = ((num3 == num4) ? list[num2] : list[num3]);
				}
				flag = false;
				break;
			}
			list2.RemoveAt(index3);
		}
		if (flag)
		{
			return PanNodeState.Dead;
		}
		GameMain.Instance.LockGame(true);
		UnityTimer.Start(GameMain.Instance, GameMain.Instance.ShuffleDitherDelay, delegate
		{
			GameMain.Instance.UnLockGame(GameMain.GameState.Running, true);
			if (puzzleBlockInstance6 != null)
			{
				candidate.SwitchNodeToBlock(puzzleBlockInstance6);
				list.Remove(puzzleBlockInstance6);
				list.Remove(candidate);
			}
			if (puzzleBlockInstance7 != null)
			{
				candidate2.SwitchNodeToBlock(puzzleBlockInstance7);
				list.Remove(puzzleBlockInstance7);
				list.Remove(candidate2);
			}
			while (list.Count > 1)
			{
				int index5 = UnityEngine.Random.Range(0, list.Count - 2);
				int index6 = UnityEngine.Random.Range(index5, list.Count - 1);
				if (list[index5].StayingNode.CanBeShuffled() && list[index6].StayingNode.CanBeShuffled())
				{
					list[index5].SwitchNodeToBlock(list[index6]);
				}
				list.RemoveAt(index6);
				list.RemoveAt(index5);
			}
		});
		return PanNodeState.Resetable;
	}

	public void UpdateIndicates()
	{
		// Hints are cleared whenever the player may click or the game is not running. They are
		// rebuilt only when the game is running and the FSM is idle.
		if (GameMain.Instance.CanPlayerClick() || !GameMain.Instance.IsGameRunning())
		{
			PotentialClickGroup.Clear();
			for (int i = 0; i < NodeInGroupFlag.Count; i++)
			{
				NodeInGroupFlag[i] = null;
			}
			if (GameMain.Instance.IsGameRunning() && FSM.IsInState(PuzzleSceneFSM.StateUniqueId.Idle))
			{
				PuzzlePoppingMethod puzzlePoppingMethod = new PuzzlePoppingMethod(1, PuzzleNodeInstance.NodeValue.None, PuzzleNodeInstance.NodeType.None, PuzzlePoppingMethod.ElimitateType.PlayerClick);
				int j = 0;
				for (int count = PuzzleBlocks.Count; j < count; j++)
				{
					PuzzleBlock puzzleBlock = PuzzleBlocks[j];
					int index = puzzleBlock.Coord.y * Width + puzzleBlock.Coord.x;
					PuzzleNodeInstance stayingNode = puzzleBlock.StayingNode;
					// A cell already claimed by a group is skipped, so each group is built once,
					// from its first cell in block order. Only normal or item nodes that can pop,
					// have a continuous node and have no auto-pop delay can start a group.
					if (puzzleBlock.IsSceneBlock() && stayingNode != null && NodeInGroupFlag[index] == null && (stayingNode.IsNormalNode() || stayingNode.IsItemNode()) && stayingNode.CanPop(puzzlePoppingMethod) && stayingNode.HasContinuousNode(puzzlePoppingMethod) && stayingNode.AutoPopDelay.Equals(0f))
					{
						PuzzlePopGroupClick puzzlePopGroupClick = new PuzzlePopGroupClick(stayingNode, 1);
						if (puzzlePopGroupClick.CanPop())
						{
							PotentialClickGroup.Add(puzzlePopGroupClick);
							for (int k = 0; k < puzzlePopGroupClick.PopList.Count; k++)
							{
								PuzzleNodeInstance puzzleNodeInstance = puzzlePopGroupClick.PopList[k];
								NodeInGroupFlag[puzzleNodeInstance.StayingBlock.Coord.y * Width + puzzleNodeInstance.StayingBlock.Coord.x] = puzzlePopGroupClick;
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Returns false before InitScene creates the FSM.
	/// </summary>
	public bool IsInIdle()
	{
		if (FSM != null)
		{
			return FSM.IsInState(PuzzleSceneFSM.StateUniqueId.Idle);
		}
		return false;
	}

	/// <summary>
	/// Walks from block along dir to the edge of the grid. It locks each occupied node that can be
	/// popped by an item and self-pops it after i * blockStepTime. i counts only the qualifying
	/// nodes, so with a step of 0.1 three such nodes pop at 0, 0.1 and 0.2 seconds, whatever gaps
	/// lie between them.
	/// </summary>
	public void PopALineFrom(PuzzleBlockInstance block, PuzzleDir dir, float blockStepTime)
	{
		int i = 0;
		for (PuzzleBlockInstance puzzleBlockInstance = block; puzzleBlockInstance != null; puzzleBlockInstance = puzzleBlockInstance.GetCoordNeighbour(dir) as PuzzleBlockInstance)
		{
			PuzzleNodeInstance stayingNode = puzzleBlockInstance.StayingNode;
			if (stayingNode != null && stayingNode.CanPop(stayingNode.CreatePoppingMethod(PuzzlePoppingMethod.ElimitateType.PuzzleItem)) && stayingNode.IsOccupiedNode())
			{
				// The node stays locked until its timer fires; it is then unlocked and set to idle
				// before it pops.
				stayingNode.Lock();
				float time = (float)i++ * blockStepTime;
				UnityTimer.Start(GameMain.Instance, time, delegate
				{
					stayingNode.UnLock();
					stayingNode.DoIdle();
					stayingNode.PopSelf(true);
				});
			}
		}
	}

	/// <summary>
	/// Does nothing while a node is flying. The game is won when the level has targets and every
	/// target counter is at most 0. It is lost when the limit is reached and onlyCanWin is false.
	/// Otherwise, for sub-board ids 0 and 1, it moves to the next board once every LData target has
	/// reached its collected count. A level with no targets never wins here.
	/// </summary>
	public void TryEndGame(bool onlyCanWin = false)
	{
		if (GameMain.Instance.HasFlyingNode())
		{
			return;
		}
		bool flag = true;
		PuzzleGameLevel level = GameMain.Instance.Level;
		if (level.Targets.Count == 0)
		{
			flag = false;
		}
		else
		{
			for (int i = 0; i < level.Targets.Count; i++)
			{
				if (level.GetTargetCounter(i) > 0)
				{
					flag = false;
				}
			}
		}
		if (flag)
		{
			level.EndGame(true);
		}
		else if (level.ReachLimit() && !onlyCanWin)
		{
			level.EndGame(false);
		}
		else if (level.currentSubId >= 0 && level.currentSubId <= 1)
		{
			bool flag2 = true;
			for (int j = 0; j < level.LData.Targets.Count; j++)
			{
				LevelData.LevelTarget levelTarget = level.LData.Targets[j];
				int collectedNode = level.GetCollectedNode(levelTarget.Type);
				if (collectedNode < levelTarget.Count)
				{
					flag2 = false;
					break;
				}
			}
			if (flag2)
			{
				GameMain.Instance.ResetToNextBoard();
			}
		}
	}

	public void HiliteEdges()
	{
		for (int i = 0; i < EdgePans.Count; i++)
		{
			UnityScene.GetCurrentScene().HiliteObject(EdgePans[i].gameObject, true, 0, false);
		}
	}

	public void ResetTriggers()
	{
		LaserTrigger = true;
		BeltTrigger = true;
		MoleTrigger = true;
		StartTurnTrigger = true;
	}

	public PuzzleMonster GetMonster(int index = 0)
	{
		// Returns null only for an empty list; an index past the end still throws.
		if (mMonsters.Count > 0)
		{
			return mMonsters[index];
		}
		return null;
	}

	public void AddAlly(PuzzleMonster ally)
	{
		mAllies.Add(ally);
	}

	public PuzzleMonster GetAlly(int index = 0)
	{
		if (mAllies.Count > 0)
		{
			return mAllies[index];
		}
		return null;
	}

	/// <summary>
	/// Collects the blocks with a non-zero TransTarget, then follows TransTarget links from the
	/// first remaining block, without flipping the height and skipping invalid blocks. Each chain
	/// stops at a block already in the belt or at the grid edge. Building continues only while each
	/// chain shrinks the pool and closes back on its start block; otherwise it stops, and any
	/// remaining blocks join no belt.
	/// </summary>
	private void InitBelts()
	{
		List<PuzzleBlockInstance> list = new List<PuzzleBlockInstance>();
		int i = 0;
		for (int count = mPuzzleBlocks.Count; i < count; i++)
		{
			PuzzleBlockInstance puzzleBlockInstance = mPuzzleBlocks[i] as PuzzleBlockInstance;
			if (puzzleBlockInstance.SceneBlock.TransTarget != Vector2.zero)
			{
				list.Add(puzzleBlockInstance);
			}
		}
		int num = list.Count;
		while (num > 0)
		{
			Belt belt = new Belt();
			Belts.Add(belt);
			PuzzleBlockInstance puzzleBlockInstance2 = list[0];
			PuzzleBlockInstance puzzleBlockInstance3 = puzzleBlockInstance2;
			while (puzzleBlockInstance3 != null && !belt.BeltBlocks.Contains(puzzleBlockInstance3))
			{
				belt.BeltBlocks.Add(puzzleBlockInstance3);
				list.Remove(puzzleBlockInstance3);
				puzzleBlockInstance3 = GetBlockFromCoord(puzzleBlockInstance3.SceneBlock.TransTarget, false) as PuzzleBlockInstance;
				while (puzzleBlockInstance3 != null && puzzleBlockInstance3.InvalidBlock)
				{
					puzzleBlockInstance3 = GetBlockFromCoord(puzzleBlockInstance3.SceneBlock.TransTarget, false) as PuzzleBlockInstance;
				}
			}
			// Stops when a pass removed nothing from the pool, so a chain cannot loop forever.
			if (num == list.Count)
			{
				break;
			}
			num = list.Count;
			if (puzzleBlockInstance3 == null || puzzleBlockInstance3 != puzzleBlockInstance2)
			{
				break;
			}
		}
	}
}
