/*
 * Defines the base for the concrete puzzle nodes: the enums and key types that describe a node, a
 * factory that turns a NodeKey into the matching subclass, and a per-node list of PuzzleState
 * objects that change how the node behaves. CreateNodeInstance chooses the subclass from the key's
 * NodeInitProp. The constructor copies type, colour, item and number from the key, then builds
 * each listed state through AddNodeState. Capability queries such as dropping, popping, shuffling
 * and belt locking combine the base PuzzleNode answer with the answers of the attached states, and
 * UpdateExtra removes dead states each frame. Subclasses override the virtual hooks to give each
 * node type its own rules.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class PuzzleNodeInstance : PuzzleNode
{
	#region Struct&Enum
	public enum NodeType
	{
		None = -1,
		Normal,
		Item,
		DropCollect,
		LockedNormal,
		LockedNone,
		PopByNeighbour,
		Mole,
		LockedExpanding,
		LockedColored,
		PoppenByItem,
		Calabash,
		PoppenByItemLocked,
		Frozen,
		Fire,
		Ash,
		Blocker,
		WaterGun,
		Universal,
		Drag,
		Bucket,
		IceHole,
		Laser,
		Plant,
		NodeGenerator,
		PropBlocker,
		PopToCombo,
		Elephant,
		MagicBall,
		JamBox,
		Gift,
		SnowMan,
		BubbleGenerator,
        BigRocket,
        TargetRocket,
		Owl,
        Gum,
        DropCake,
        Balloon,
        Dummy,
        SunFlower,
        Amber,
        Airplane,
        Invisible,
		Count
	}

	public enum ItemType
	{
		None,
		H1,
		V1,
		HV1,
		Area3,
		All,
		Merged_HV1,
		Merged_HV3,
		Merged_Area5,
		Merged_All_All,
        Merged_All_Changing,
        Combo,
        Count
	}

	public enum NodeSkillType
	{
		None,
		GainSkill,
		Debuff,
	}

	public enum NodeValue
	{
		None = -1,
		Purple,
		Yellow,
		Green,
		Blue,
		Red,
        Orange,
        Count,
	}

	public enum NodeState
	{
		None = -1,
		Bomb,
		Skill,
		Helmet,
		Poison,
		Fence,
		Recover,
		WaterGun,
		AutoChain,
		Jam,
		Honey,
		Count
	}


    /// <summary>
    /// Compact description of one state to attach to a node; Life goes to the state's constructor,
    /// and a non-zero SkillId makes AddNodeState create a skill first.
    /// </summary>
    public struct StateKey
    {
        public NodeState State;
        public int Life;
        public int SkillId;

        public StateKey(NodeState s, int l = 0, int sid = 0)
        {
            State = s;
            Life = l;
            SkillId = sid;
        }
    }

    /// <summary>
    /// Serializable spawn properties of a node; the factory reads Type, Item, Value and Combo to
    /// choose a class, and subclass constructors read fields such as HitPoint and GroupId.
    /// </summary>
    [System.Serializable] 
    public class NodeInitProp
    {
        public NodeType Type;
        public ItemType Item;
        public NodeValue Value = NodeValue.None;
		public int CollectionId = -1;
		public int HitPoint = 1;
		public int BombLife = 0;
		public bool Combo = false;
		public int GroupId = -1;
		public int NodeNumber = 0;

		/// <summary>
		/// A fresh prop goes through Reset, so it starts as an uncoloured Normal node with one hit
		/// point, no item, no bomb life and no group.
		/// </summary>
		public NodeInitProp()
		{
			Reset();
		}

		public NodeInitProp(NodeInitProp from)
		{
			Copy(from);
		}

		public void Copy(NodeInitProp from)
		{
			Type = from.Type;
			Value = from.Value;
			Item = from.Item;
			CollectionId = from.CollectionId;
			HitPoint = from.HitPoint;
			BombLife = from.BombLife;
			Combo = from.Combo;
			GroupId = from.GroupId;
			NodeNumber = from.NodeNumber;
		}

		public void Reset()
		{
			Type = NodeType.Normal;
			Value = NodeValue.None;
			Item = ItemType.None;
			CollectionId = -1;
			HitPoint = 1;
			BombLife = 0;
			Combo = false;
			GroupId = -1;
			NodeNumber = 0;
		}

		/// <summary>
		/// Field-by-field comparison in which NodeNumber is not compared, so two props that differ
		/// only in NodeNumber count as equal; prop must not be null.
		/// </summary>
		public bool Equals(NodeInitProp prop)
		{
			return Type == prop.Type
				&& Value == prop.Value
				&& Item == prop.Item
				&& CollectionId == prop.CollectionId
				&& HitPoint == prop.HitPoint
				&& BombLife == prop.BombLife
				&& Combo == prop.Combo
				&& GroupId == prop.GroupId;
		}
    }



	/// <summary>
	/// Everything needed to build one node instance: the spawn properties, the states to attach,
	/// the blocks it came from, and an effect name to play when it is generated.
	/// </summary>
	public class NodeKey
	{
		public NodeInitProp Prop = new NodeInitProp();
		public List<PuzzleNodeInstance> SourceBlocks = new List<PuzzleNodeInstance>();  //blocks nodes generated from
		public List<StateKey> States = new List<StateKey>();
        //  effect when a node is generated
        public string GeneratingEff = string.Empty;
		public bool Force = false;
		// Animation
		public float AutoPopDelay = 0.0f;
        public const string LocalEffName = "LocalEff";

		public NodeKey() { }
	}

    /// <summary>
    /// Pattern data for item nodes, taken from the PuzzlePatternGroup offset and range tables; for
    /// the All-type items the factory passes null instead of an ItemKey.
    /// </summary>
    public class ItemKey
    {
        public int[] Offset = new int[ 1 ];
        public int[] Range = null;
        public ItemKey(int[] o, int[] r)
        {
            Offset = o;
            Range = r;
        }
    }

    public class CharacterKey
    {
        public string Name;
        public CharacterKey(string name)
        {
            Name = name;
        }
    }
	#endregion

	#region Attribute
	/// <summary>
	/// The base constructor does not set this; subclasses that use it assign it, for example from
	/// key.Prop.HitPoint, and DoDamage lowers it.
	/// </summary>
	public int HitPoint;
	/// <summary>
	/// States currently attached to the node; dead ones stay in the list until the next UpdateExtra
	/// removes them.
	/// </summary>
	public List<PuzzleState> PuzzleStatus = new List<PuzzleState>();
	public NodeType Type;
	public NodeValue Value;
	public ItemType Item;
	public NodeSkillType SkillType;
	/// <summary>
	/// Holds the same list object as the generating key's SourceBlocks, not a copy.
	/// </summary>
	public List<PuzzleNodeInstance> SourceBlocks;       
	public NodeKey GeneratedKey;
    public bool IsGoingToBeMerged;
    public int NodeNumber;
	#endregion

	/// <summary>
	/// Copies the key's identity fields first and then attaches each StateKey, so every state is
	/// built after Value and Type are already set.
	/// </summary>
	public PuzzleNodeInstance(NodeKey key, PuzzleBlock block, List<PuzzleBlock> subBlocks)
		: base(block, subBlocks)
	{
		GeneratedKey = key;
		SourceBlocks = key.SourceBlocks;
		Value = key.Prop.Value;
		Type = key.Prop.Type;
        Item = key.Prop.Item;
		AutoPopDelay = key.AutoPopDelay;
        NodeNumber = key.Prop.NodeNumber;

		foreach (StateKey state in key.States)
		{
			AddNodeState(state);
		}
	}

	#region Initialization
	/// <summary>
	/// Picks the subclass from key.Prop.Type, and for some types also from a second field: Combo
	/// for Normal, Value for PopByNeighbour, Item for Item. Several types share a class; for
	/// example BubbleGenerator uses PuzzleNodePopByItem and Dummy uses PuzzleNodePopByNeighbour. A
	/// type with no branch here, such as TargetRocket, returns null, so callers must handle a null
	/// result.
	/// </summary>
	public static PuzzleNodeInstance CreateNodeInstance(NodeKey key, PuzzleBlock block, List<PuzzleBlock> subBlocks)
	{
		if (key.Prop.Type == NodeType.Normal)
		{
            if (key.Prop.Combo)
			{
				return new PuzzleNodeCombo(key, block, subBlocks);
			}
			else
			{
				return new PuzzleNodeNormal(key, block, subBlocks);
			}
		}
		else if (key.Prop.Type == NodeType.LockedNormal)
		{
			return null;
		}
		else if (key.Prop.Type == NodeType.LockedNone)
		{
			return new PuzzleLockerNodeNoneColor(key, block, subBlocks);
		}
        else if (key.Prop.Type == NodeType.DropCake)
        {
            return new PuzzleNodeDropCake(key, block, subBlocks);
        }
		else if (key.Prop.Type == NodeType.Item)
		{
			// H1 and V1 get the same class and the same pattern key; item types without a case,
			// such as HV1, Combo or Merged_All_Changing, return null.
			switch (key.Prop.Item)
			{
				case ItemType.H1:
					return new PuzzleItemNodeInstanceLine1(key, new ItemKey(PuzzlePatternGroup.Offset1, PuzzlePatternGroup.RangeUnimitedLine1), block, subBlocks);
				case ItemType.V1:
					return new PuzzleItemNodeInstanceLine1(key, new ItemKey(PuzzlePatternGroup.Offset1, PuzzlePatternGroup.RangeUnimitedLine1), block, subBlocks);
				case ItemType.Area3:
                    return new PuzzleItemNodeArea(key, new ItemKey(PuzzlePatternGroup.Offset5, PuzzlePatternGroup.RangeCross5), block, subBlocks);
				case ItemType.All:
                    return new PuzzleItemNodeAll(key, null, block, subBlocks); //RangeAll
				case ItemType.Merged_HV1:
                    return new PuzzleItemMergedHV(key, new ItemKey(PuzzlePatternGroup.Offset1, PuzzlePatternGroup.RangeUnimitedLine1), block, subBlocks);
				case ItemType.Merged_HV3:
                    return new PuzzleItemMergedHV(key, new ItemKey(PuzzlePatternGroup.Offset3, PuzzlePatternGroup.RangeUnlimitedLine3), block, subBlocks);
				case ItemType.Merged_Area5:
                    return new PuzzleItemMergedArea(key, new ItemKey(PuzzlePatternGroup.Offset7, PuzzlePatternGroup.RangeArea7), block, subBlocks);
				case ItemType.Merged_All_All:
                    return new PuzzleItemMergedAll(key, null, block, subBlocks); //RangeAll
				default:
					return null;
			}
		}
		else if (key.Prop.Type == NodeType.DropCollect)
		{
			return new PuzzleDropCollect(key, block, subBlocks);
		}
        else if(key.Prop.Type == NodeType.PopToCombo)
        {
            return new PuzzleNodePopToCombo(key, block, subBlocks);
        }
		else if (key.Prop.Type == NodeType.PopByNeighbour)
		{
            // A colourless key builds the plain neighbour-pop node, and any colour builds the
            // colour-aware variant.
            if (key.Prop.Value == NodeValue.None)
            {
                return new PuzzleNodePopByNeighbour(key, block, subBlocks);
            }
            else
            {
                return new PuzzleNodePopColorNeighbour(key, block, subBlocks);
            }
		}
		else if (key.Prop.Type == NodeType.Mole)
		{
            return new PuzzleCharacterNodeMole(key, block, subBlocks, null);
		}
		else if (key.Prop.Type == NodeType.Elephant)
		{
            return new PuzzleCharacterNodeElephant(key, block, subBlocks, null);
		}
		else if (key.Prop.Type == NodeType.MagicBall)
		{
			return new PuzzleNodeMagicBall(key, block, subBlocks);
		}
		else if (key.Prop.Type == NodeType.JamBox)
		{
			return new PuzzleNodeJamBox(key, block, subBlocks);
		}
		else if (key.Prop.Type == NodeType.LockedExpanding)
		{
			return new PuzzleNodeExpending(key, block, subBlocks);
		}
        else if (key.Prop.Type == NodeType.LockedColored)
        {
            return new PuzzleNodeColoredCake(key, block, subBlocks);
        }
        else if (key.Prop.Type == NodeType.PoppenByItem)
        {
            return new PuzzleNodePopByItem(key, block, subBlocks);
        }
        else if (key.Prop.Type == NodeType.Calabash)
        {
            return new PuzzleNodeColoredDrop(key, block, subBlocks);
        }
        else if (key.Prop.Type == NodeType.Frozen)
        {
            return new PuzzleSkillNodeFreezing(key, block, subBlocks);
        }
		else if (key.Prop.Type == NodeType.PoppenByItemLocked)
		{
			return new PuzzleNodePopByItemLocked(key, block, subBlocks);
		}
		else if (key.Prop.Type == NodeType.Fire)
		{
			return new PuzzleSkillNodeFiring(key, block, subBlocks);
		}
		else if (key.Prop.Type == NodeType.Ash)
        {
			return new PuzzleSkillNodeAsh(key, block, subBlocks);
		}
		else if (key.Prop.Type == NodeType.Blocker)
		{
			return new PuzzleSkillNodeBlocker(key, block, subBlocks);
		}
		else if (key.Prop.Type == NodeType.WaterGun)
		{
			return new PuzzleSkillNodeWaterGun(key, block, subBlocks);
		}
		else if (key.Prop.Type == NodeType.Universal)
		{
			return new PuzzleNodeUniversal(key, block, subBlocks);
		}
        else if (key.Prop.Type == NodeType.Drag)
        {
            return new PuzzleNodeDrag(key, block, subBlocks);
        }
		else if (key.Prop.Type == NodeType.Bucket)
		{
			return new PuzzleNodeBucket(key, block, subBlocks);
		}
		else if (key.Prop.Type == NodeType.IceHole)
		{
			return new PuzzleNodeIceHole(key, block, subBlocks);
		}
		else if (key.Prop.Type == NodeType.Laser)
		{
			return new PuzzleNodeLaser(key, block, subBlocks);
		}
		else if (key.Prop.Type == NodeType.Plant)
		{
			return new PuzzleNodePlant(key, block, subBlocks);
		}
		else if (key.Prop.Type == NodeType.NodeGenerator)
		{
			return new PuzzleNodeGenerator(key, block, subBlocks);
		}
        else if (key.Prop.Type == NodeType.PropBlocker)
        {
            return new PuzzleNodePropBlocker(key, block, subBlocks);
        }
		else if (key.Prop.Type == NodeType.Gift)
		{
			return new PuzzleNodeGift(key, block, subBlocks);
		}
		else if (key.Prop.Type == NodeType.SnowMan)
		{
			return new PuzzleNodeSnowMan(key, block, subBlocks);
		}
		else if (key.Prop.Type == NodeType.BigRocket)
		{
			return new PuzzleNodeRocket(key, block, subBlocks);
		}
		else if (key.Prop.Type == NodeType.BubbleGenerator)
		{
			return new PuzzleNodePopByItem(key, block, subBlocks);
		}
        else if (key.Prop.Type == NodeType.Dummy)
        {
            return new PuzzleNodePopByNeighbour(key, block, subBlocks);
        }
        else if (key.Prop.Type == NodeType.Gum)
        {
            return new PuzzleNodeGum(key, block, subBlocks);
        }
        else if (key.Prop.Type == NodeType.Owl)
        {
            return new PuzzleNodeOwl(key, block, subBlocks);
        }
        else if (key.Prop.Type == NodeType.Balloon)
        {
            return new PuzzleNodeBalloon(key, block, subBlocks);
        }
        else if (key.Prop.Type == NodeType.SunFlower)
        {
            return new PuzzleNodeSunFlower(key, block, subBlocks);
        }
        else if (key.Prop.Type == NodeType.Amber)
        {
            return new PuzzleNodeAmber(key, block, subBlocks);
        }
        else if (key.Prop.Type == NodeType.Airplane)
        {
            return new PuzzleNodeAirplane(key, block, subBlocks);
        }
		else if (key.Prop.Type == NodeType.Invisible)
		{
			// Invisible nodes built here have no owner and index -1, while AddSubNode builds them
			// with an owner and an index.
			return new PuzzleNodeInvisible(key, block, null, -1);
		}
		return null;
	}
	#endregion
	#region Skill/State
    /// <summary>
    /// Builds the PuzzleState that matches key.State and appends it. When SkillId is non-zero, the
    /// skill is created first and its type overwrites SkillType, even for state kinds that do not
    /// take the skill, such as Bomb. Keys with None or Count match no case and add nothing. The
    /// state is attached to the scene through the staying block only when SceneNode exists;
    /// otherwise it is only recorded in PuzzleStatus.
    /// </summary>
    public void AddNodeState(StateKey key)
    {
        PuzzleState state = null;
        PuzzleSkill skill = null;

        if (key.SkillId != 0)
        {
            skill = GameSkillManager.Instance.CreateSkill(key.SkillId);
            SkillType = (NodeSkillType)skill.SkillType();
        }

        switch (key.State)
        {
            case NodeState.Bomb:
                state = new PuzzleStateBomb(this, NodeState.Bomb, key.Life);
                break;
            case NodeState.Fence:
                state = new PuzzleStateFence(this, NodeState.Fence, key.Life);
                break;
			case NodeState.Honey:
				state = new PuzzleStateHoney(this, NodeState.Honey, key.Life);
				break;
            case NodeState.Skill:
                state = new PuzzleStateSkill(this, NodeState.Skill, key.Life, skill);
                break;
            case NodeState.Poison:
                state = new PuzzleStateSkill(this, NodeState.Poison, key.Life, skill);
                break;
            case NodeState.Helmet:
                state = new PuzzleStateHelmet(this, NodeState.Helmet, key.Life, skill);
                break;
            case NodeState.WaterGun:
                state = new PuzzleStateWaterGun(this, NodeState.Skill, key.Life, skill);
                break;
            case NodeState.Recover:
                state = new PuzzleStateSkill(this, NodeState.Recover, key.Life, skill);
                break;
            case NodeState.Jam:
                state = new PuzzleStateJam(this, NodeState.Jam, key.Life);
                break;
            case NodeState.AutoChain:
                state = new PuzzleStateAutoChain(this, NodeState.AutoChain, key.Life);
                break;
        }

        if (state != null)
        {
            PuzzleStatus.Add(state);
            if (SceneNode != null)
            {
                (StayingBlock as PuzzleBlockInstance).AddGameState(state, SceneNode.transform);
            }
        }
    }
	#endregion

	#region Operation
	/// <summary>
	/// Tells the scene node's state machine to die before the base cleanup runs; with no scene
	/// node, only the base Die runs.
	/// </summary>
	public override void Die()
	{
		if (SceneNode != null)
		{
			SceneNode.FSM.DoDie();
		}
		base.Die();
	}

	public bool IsFSMLocked()
	{
		return SceneNode.FSM.CurrentStateID == 1008;
	}

	/// <summary>
	/// Expects both StayingBlock and SceneNode to be set, whereas UnLock below tolerates either of
	/// them being null.
	/// </summary>
	virtual public void Lock()
	{
		StayingBlock.Lock(true);
		SceneNode.FSM.DoLock();
	}

	virtual public void UnLock()
	{
		if (StayingBlock != null)
		{
			StayingBlock.Lock(false);
		}
		if (SceneNode != null)
		{
			SceneNode.FSM.DoUnLock();
		}
	}
	#endregion

	#region Getter
	/// <summary>
	/// Snapshots the live states as StateKeys and skips dead ones, so the result can serve as
	/// another NodeKey's States.
	/// </summary>
	public List<StateKey> GetStateKey()
	{
		List<StateKey> keys = new List<StateKey>();
		foreach (PuzzleState state in PuzzleStatus)
		{
			if (!state.IsDead())
			{
				keys.Add(state.GenerateKey());
			}
		}
		return keys;
	}

	virtual public int GetCollectionId()
	{
		return 0;
	}

    /// <summary>
    /// True if any attached state can lock the belt; a node with no states returns false unless a
    /// subclass overrides this.
    /// </summary>
    virtual public bool CanLockBelt()
    {
        bool can = false;
        foreach (PuzzleState state in PuzzleStatus)
        {
            can |= state.CanLockBelt();
        }
        return can;
    }

	/// <summary>
	/// Counts a Fence state whether or not it is dead, unlike HaveJam, so a dead fence is still
	/// seen until UpdateExtra removes it; HaveHoney behaves the same way.
	/// </summary>
	virtual public bool HaveFence()
	{
		for (int i = 0; i < PuzzleStatus.Count; ++i)
		{
			if (PuzzleStatus[i].State == NodeState.Fence)
			{
				return true;
			}
		}
		return false;
	}

	virtual public bool HaveHoney()
	{
		for (int i = 0; i < PuzzleStatus.Count; ++i)
		{
			if (PuzzleStatus[i].State == NodeState.Honey)
			{
				return true;
			}
		}
		return false;
	}

	virtual public bool HaveFenceOrHoney()
	{
		return HaveFence() || HaveHoney();
	}

    virtual public bool HaveSubOwner()
    {
        return false;
    }

	virtual public bool HaveJam()
	{
		for (int i = 0; i < PuzzleStatus.Count; ++i)
		{
			if (PuzzleStatus[i].State == NodeState.Jam && !PuzzleStatus[i].IsDead())
			{
				return true;
			}
		}
		return false;
	}
    /// <summary>
    /// Returns the point half a block height above the block's local position, converted to world
    /// space through the scene block's parent transform; it needs StayingBlock and its SceneBlock
    /// to exist.
    /// </summary>
    virtual public Vector3 GetPuzzleItemHitPoint()
    {
        return StayingBlock.SceneBlock.transform.parent.TransformPoint(StayingBlock.SceneBlock.transform.localPosition + new Vector3(0.0f, 0.5f * GameMain.Instance.GetBlockSize().y, 0.0f));
    }
	#endregion

    #region New Flow
    public override bool CanPoppedByNeighbour(PuzzlePoppingMethod popMethod)
    {
        bool can = base.CanPoppedByNeighbour(popMethod);
        for (int i = 0; i < PuzzleStatus.Count; ++i)
        {
            PuzzleState state = PuzzleStatus[i];
            can = state.CanPopByNeighbour(popMethod);
        }

        return can;
    }

    /// <summary>
    /// Combines the base answer with every state's answer using AND, so a single state returning
    /// false keeps the node in place; with no states, the base answer stands.
    /// </summary>
    public override bool CanDrop()
    {
        bool can = base.CanDrop();
        for (int i = 0; i < PuzzleStatus.Count; ++i)
        {
            PuzzleState state = PuzzleStatus[i];
            can &= state.CanDrop();
        }

        return can;
    }


    /// <summary>
    /// Any state that refuses popping vetoes it before the base check runs.
    /// </summary>
    public override bool CanBePopped()
    {
        for (int i = 0; i < PuzzleStatus.Count; ++i)
        {
            PuzzleState state = PuzzleStatus[i];
            if (!state.CanPopNode())
            {
                return false;
            }
        }
        return base.CanBePopped();
    }

    /// <summary>
    /// Only poppable, non-combo nodes that report themselves as normal can be shuffled; the combo
    /// check comes first, so a combo node that also counts as normal is still excluded.
    /// </summary>
    public bool CanBeShuffled()
    {
        if (!CanBePopped())
        {
            return false;
        }

        if (IsComboNode())
        {
            return false;
        }

        if (IsNormalNode())
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Wraps this node in a self-pop group and pops it immediately; the elimination type defaults
    /// to SelfPop.
    /// </summary>
    public void PopSelf(bool poppingEffOn = true, PuzzlePoppingMethod.ElimitateType poppingType = PuzzlePoppingMethod.ElimitateType.SelfPop)
    {
		PuzzlePopGroupSelf group = new PuzzlePopGroupSelf(this, poppingEffOn, poppingType);
        group.Pop();
    }

    /// <summary>
    /// Only normal and item nodes look for a neighbour. The loop casts 0 to 3 to
    /// PuzzleScene.PuzzleDir to visit the four coordinate neighbours. With a null method, any
    /// continuous neighbour counts; otherwise that neighbour must also accept the method.
    /// </summary>
    public bool HasContinuousNode(PuzzlePoppingMethod method = null)
    {
        if (IsNormalNode() || IsItemNode())
        {
            for (int i = 0; i < 4; ++i)
            {
                PuzzleBlock block = StayingBlock.GetCoordNeighbour((PuzzleScene.PuzzleDir)i);
                if (block != null && block.StayingNode != null && ContinuousTo(block.StayingNode))
                {
                    if (method == null || block.StayingNode.CanPop(method))
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    public override bool CanPop(PuzzlePoppingMethod popMethod)
    {
        bool can = base.CanPop(popMethod);

        for (int i = 0; i < PuzzleStatus.Count; ++i)
        {
            PuzzleState state = PuzzleStatus[i];
            can = state.CanPop(popMethod);
        }

        // A node whose state machine is in the Locked state cannot pop, whatever the states
        // answered.
        if (FSM != null)
        {
            can &= !FSM.IsInState(GamePuzzleNodeFSM.StateUniqueId.Locked);
        }

        return can;
    }

    #endregion

    #region Update
    /// <summary>
    /// Removes dead states in place; stepping i back after RemoveAt keeps the element that moves
    /// into slot i from being skipped.
    /// </summary>
    protected override void UpdateExtra(PuzzleSceneInstance.FrameInfo info)
    {
	    base.UpdateExtra(info);
		for (int i = 0; i < PuzzleStatus.Count; ++i)
		{
			if (PuzzleStatus[i].IsDead())
			{
				PuzzleStatus.RemoveAt(i);
				--i;
			}
		}
    }
    #endregion

    /// <summary>
    /// The popping method carries this node's own Value and Type together with the given
    /// elimination type.
    /// </summary>
    public override PuzzlePoppingMethod CreatePoppingMethod(PuzzlePoppingMethod.ElimitateType popType = PuzzlePoppingMethod.ElimitateType.SelfPop)
    {
        return new PuzzlePoppingMethod(1, Value, Type, popType);
    }

	/// <summary>
	/// Base nodes chain with nothing; subclasses such as PuzzleNodeNormal define which neighbours
	/// chain with them.
	/// </summary>
	virtual public bool ContinuousTo(PuzzleNodeInstance node)
	{
		return false;
	}

	/// <summary>
	/// Forwards the new turn to each attached state, dead or alive, in list order.
	/// </summary>
	virtual public void OnNewTurn()
	{
		foreach (PuzzleState state in PuzzleStatus)
		{
			state.OnNewTurn();
		}
	}

    virtual public void OnStartGame()
    {

    }

    virtual public void OnEndTurn()
    {

    }

    virtual public void OnPuzzleEnd()
    {

    }

    virtual public bool CanPopDirty()
    {
        return false;
    }

    #region Classify
    public override bool IsItemNode()
    {
		return Type == NodeType.Item;
    }
    virtual public bool IsSkillNode()
    {
        return false;
    }
    virtual public bool IsSpeciallyNode()
    {
        return false;
    }
	#endregion

	/// <summary>
	/// Creates an invisible placeholder that occupies block b for this node at index i. It loads
	/// the placeholder's scene object, links node and scene object in both directions, parents the
	/// object under the block and resets it. If this node has honey, the placeholder gets its own
	/// Honey state with life 1, attached to block b's scene. Finally, the block binds and holds the
	/// placeholder.
	/// </summary>
	virtual protected PuzzleNodeInvisible AddSubNode(PuzzleBlock b, PuzzleNode holder, int i)
	{
		NodeKey nodeKey = new NodeKey();
		nodeKey.Prop.Type = NodeType.Invisible;
		PuzzleNodeInstance nodeIns = new PuzzleNodeInvisible(nodeKey, b, this, i);

		GameObject nodeObj = GameMain.Instance.LoadNode(nodeKey.Prop);
		GamePuzzleNode sceneNode = nodeObj.GetComponent<GamePuzzleNode>();
		nodeIns.SceneNode = sceneNode;
		sceneNode.NodeInstance = nodeIns;
		sceneNode.transform.SetParent(b.SceneBlock.transform);
		sceneNode.Reset();

		if (HaveHoney())
		{
			PuzzleStateHoney state = new PuzzleStateHoney(nodeIns, NodeState.Honey, 1);
			nodeIns.PuzzleStatus.Add(state);
			(b as PuzzleBlockInstance).AddGameState(state, sceneNode.transform);
		}

		b.BindNode(nodeIns);
		b.Stay(nodeIns);
		return nodeIns as PuzzleNodeInvisible;
	}

    public virtual bool CanGenerateItem()
    {
        return true;
    }

    public virtual bool CanExpand()
    {
        return false;
    }

    public virtual NodeKey GetExpandKey()
    {
        return null;
    }

	public override bool IsComboNode()
	{
		return false;
	}

	// Damaging
	public virtual void DoDamage(int d)
	{
		HitPoint -= d;
	}

	/// <summary>
	/// The base returns this node for any cell coordinates; overrides can map a touched cell to
	/// another node.
	/// </summary>
	public virtual PuzzleNodeInstance GetTouchPuzzleNode(int x, int y)
	{
		return this;
	}

	/// <summary>
	/// Maps colour numbers 1 to 6 to NodeValue in an order different from the enum's, so 1 gives
	/// Red even though Red's enum value is 4; any other number, including 0, gives None.
	/// </summary>
	public static NodeValue ChangeFromIntToNodeValue(int value)
	{
		if (value == 1)
		{
			return NodeValue.Red;
		}
		else if (value == 2)
		{
			return NodeValue.Yellow;
		}
		else if (value == 3)
		{
			return NodeValue.Green;
		}
		else if (value == 4)
		{
			return NodeValue.Blue;
		}
		else if (value == 5)
		{
			return NodeValue.Purple;
		}
        else if (value == 6)
        {
            return NodeValue.Orange;
        }
        else
        {
            return NodeValue.None;
        }
	}

	/// <summary>
	/// Inverse of ChangeFromIntToNodeValue for the six colours; None or Count logs an error and
	/// returns 0, which the forward mapping turns back into None.
	/// </summary>
	public static int ChangeFromNodeValueToInt(NodeValue value)
	{
		if (value == NodeValue.Red)
		{
			return 1;
		}
		else if (value == NodeValue.Yellow)
		{
			return 2;
		}
		else if (value == NodeValue.Green)
		{
			return 3;
		}
		else if (value == NodeValue.Blue)
		{
			return 4;
		}
		else if (value == NodeValue.Purple)
		{
			return 5;
		}
        else if (value == NodeValue.Orange)
        {
            return 6;
        }
        else
        {
            Debug.Log("Error to Change From NodeValue to Int !");
        }

        return 0;

	}

    public bool DoPopEff = true;    
    protected int mLastDamagerTurn = -1;
}
