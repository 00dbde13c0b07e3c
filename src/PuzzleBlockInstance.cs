/*
 * Runtime board cell that mirrors a scene-side GamePuzzleBlock. The constructor links the two
 * objects to each other, registers the cell with the scene, and copies the block's rules, filters
 * and hit points. GenerateNewNode decides whether to spawn and what to spawn: it either asks the
 * level to roll the drop set or copies the block's initial properties, then adds Fence, Jam and
 * Honey states. It hands the finished key to GenerateSpecificNode. That method builds the node
 * instance and its visual, counts the node toward targets, and attaches one state visual per
 * status through AddGameState; when the cell holds a generator node, the generator records and
 * pops the new node.
 */
using System.Collections.Generic;
using System;

public class PuzzleBlockInstance : PuzzleBlock
{
	/// <summary>
	/// Starts at the scene block's HP and drops by one for each dirty-popping node popped here,
	/// stopping at zero.
	/// </summary>
	public int HitPoint = 0;
	public int mNodeGenerationPointer = 0;
	public int mNodeGenerationCycleStartPointer = 0;
	public int mNodeGenerationCircleCount = 1;
	public int nTotalDropSetProb = -1;
    public PuzzleBlockInstance (int x, int y, GamePuzzleBlock block, PuzzleSceneInstance scene)
		:base(x, y, scene)
	{
		block.BlockInstance = this;
        SceneBlock = block;
        PuzzleCoreScene.AddBlock(this);
		
        CanGenerateNewNode = block.Generating;

		CanDropOutFrom = block.CanDropOutFrom;

		#region filter
		
		// Both lists are copied into new lists, so this instance can change its filter or priority
		// without touching the scene block's lists.
		BlockFilter = new List<PuzzleScene.PuzzleDir>(block.BlockFilter);
        
		DroppingPrioirty = new List<PuzzleScene.PuzzleDir>(block.DroppingPriority);
		
        #endregion
		
		InvalidBlock = block.InvalidBlock;

		CanPass = block.CanPass;
		
		LeftTurnTrigger = block.LeftTurnTrigger;
		
		RightTurnTrigger = block.RightTurnTrigger;
		
        HitPoint = block.HP;
	}
    
    public PuzzleSceneInstance SceneInstance
    {
        get
        {
            return this.PuzzleCoreScene;
        }
    }

    /// <summary>
    /// True for an empty cell that is not a mole hole, or for a cell whose staying node is a normal
    /// node that can be popped.
    /// </summary>
    public virtual bool CanBeExpanded (PuzzleNodeInstance node = null)
	{
		return (IsEmtpyBlock() && !SceneBlock.MoleHole)
			|| (StayingNode != null && StayingNode.IsNormalNode() && StayingNode.CanBePopped());
	}
	
	/// <summary>
	/// A mole-hole cell never accepts a dropping node; otherwise the base rules decide.
	/// </summary>
	public override bool CanBeDroppedInto (PuzzleNode node, PuzzleScene.PuzzleDir from = PuzzleScene.PuzzleDir.None)
	{
		return !SceneBlock.MoleHole && base.CanBeDroppedInto(node, from );
	}
	
	/// <summary>
	/// Base bookkeeping runs first; a node whose CanPopDirty is true then removes one hit point, so
	/// HP 2 becomes 1, then 0, and stays 0.
	/// </summary>
	public override void PostPopNode (PuzzleNodeInstance node)
	{
		base.PostPopNode(node);
		
		if(node.CanPopDirty() && HitPoint > 0)
			HitPoint --;
	}
    
    /// <summary>
    /// Returns null when the cell does not generate and has no initial node type, or when it is a
    /// mole hole whose initial type is not Mole.
    /// </summary>
    public override PuzzleNode GenerateNewNode (List<PuzzleBlockInstance> effectiveNeighbours = null)
    {
        if (!CanGenerateNewNode)
        {
            if (SceneBlock.InitProp.Type == PuzzleNodeInstance.NodeType.None)
                return null;
        }
        
        PuzzleNodeInstance.NodeKey key = null;

        if (SceneBlock.MoleHole && SceneBlock.InitProp.Type != PuzzleNodeInstance.NodeType.Mole) 
		    return null;
        
        // 检查drop set
        if (SceneBlock.DropSetId != -1)
        {
            // 按概率丢表
            key = GameMain.Instance.Level.GenerateNode(this, effectiveNeighbours);
        }
        else
        {
            // Without a drop set, the key is a copy of the block's initial properties, and the
            // level's spawner count for that property rises by one.
            key = new PuzzleNodeInstance.NodeKey();
            key.Prop.Copy( SceneBlock.InitProp );
		    GameMain.Instance.Level.TryToIncreaseSpawnerCount( 1, SceneBlock.InitProp );
        }

        // The key is null only when the drop-set path yields nothing, and then nothing spawns.
        if (key != null)
        {
            // 本地添加各种生成配置
            if(SceneBlock.Fence > 0)
            {
                // Fence and Honey carry the block's configured amount as the state value; Jam is
                // added with value 1 whenever the initial type is JamBox, even if the drop set
                // picked the node.
                key.States.Add(new PuzzleNodeInstance.StateKey(PuzzleNodeInstance.NodeState.Fence, SceneBlock.Fence));
            }
            
            // 果酱
            if(SceneBlock.InitProp.Type == PuzzleNodeInstance.NodeType.JamBox)
            {
                key.States.Add(new PuzzleNodeInstance.StateKey(PuzzleNodeInstance.NodeState.Jam, 1));
            }
            
            if(SceneBlock.Honey > 0)
            {
                key.States.Add(new PuzzleNodeInstance.StateKey(PuzzleNodeInstance.NodeState.Honey, SceneBlock.Honey));
            }

            return GenerateSpecificNode(key);
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Instantiates the visual prefab for a Fence, Jam or Honey state, links it and the logical
    /// state to each other, and parents it under the node transform while keeping its local
    /// placement; any other state gets no visual.
    /// </summary>
    public void AddGameState(PuzzleState state, UnityEngine.Transform node)
    {
        GamePuzzleState gameState = null;
        
        if(state.State == PuzzleNodeInstance.NodeState.Fence)
        {
            gameState = (GamePuzzleState)UnityEngine.GameObject.Instantiate(PelviRio.Singleton<GameAssetManager>.Instance.LoadAsset<GamePuzzleState>("Puzzle/PuzzleState/Fence"));
        }
        else if(state.State == PuzzleNodeInstance.NodeState.Jam)
        {
            gameState = (GamePuzzleState)UnityEngine.GameObject.Instantiate(PelviRio.Singleton<GameAssetManager>.Instance.LoadAsset<GamePuzzleState>("Puzzle/PuzzleState/Jam"));
        }
        else if(state.State == PuzzleNodeInstance.NodeState.Honey)
        {
            gameState = (GamePuzzleState)UnityEngine.GameObject.Instantiate(PelviRio.Singleton<GameAssetManager>.Instance.LoadAsset<GamePuzzleState>("Puzzle/PuzzleState/Honey"));
        }
        
        if(gameState != null)
        {
            gameState.State = state;
            state.SceneState = gameState;
            gameState.transform.SetParent(node, false);
        }
    }

	/// <summary>
	/// Builds the logical node for this cell with no sub-blocks, then loads the matching scene
	/// node, links the two, parents the scene node under the scene block and resets it.
	/// </summary>
	public override PuzzleNode GenerateSpecificNode (PuzzleNodeInstance.NodeKey key)
	{
		PuzzleNodeInstance node = PuzzleNodeInstance.CreateNodeInstance(key, this, null);

        if (node != null)
        {
            node.NodeNumber = key.Prop.NodeNumber;
            GamePuzzleNode sceneNode = null;
            UnityEngine.Transform nodeTransfrom = GameMain.Instance.LoadNode(key.Prop).transform;
            
            sceneNode = nodeTransfrom.GetComponent<GamePuzzleNode>();
            
            node.SceneNode = sceneNode;
            
            sceneNode.NodeInstance = node;
            nodeTransfrom.SetParent(this.SceneBlock.transform);

            // Counts the new node toward the level's targets once.
            GameMain.Instance.TryAddTargetCounter(node, 1);

            sceneNode.Reset();
            
            // Adds one state visual for each status entry created from the key's states.
            foreach (PuzzleState state in node.PuzzleStatus)
            {
                AddGameState(state, nodeTransfrom);
            }
        }
        
        // When the cell's staying node is a generator, it stores the new node as its last output
        // and pops itself with a SelfPop method built from that node.
        if (this.StayingNode != null)
		{
			PuzzleNodeGenerator nodeGen = this.StayingNode as PuzzleNodeGenerator;
			if (null != nodeGen)
			{
				nodeGen.LastGenerated = node;
				nodeGen.Pop( node.CreatePoppingMethod(PuzzlePoppingMethod.ElimitateType.SelfPop) );
            }
        }

        return node;
	}
}
