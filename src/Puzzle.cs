/*
 * Models a puzzle board as blocks, which are cells, and nodes, which are the pieces moving between
 * them. Each block keeps two links: the node targeting it (mTargetingNode, mirrored by the node's
 * TargetingBlock) and the node staying on it (StayingNode, mirrored by StayingBlock), and
 * BindNode/Unbind and Stay/Leave keep each pair in step. On each pass UpdateBlock first turns
 * queued node keys into nodes; an unlocked block without a target then pulls one from its
 * neighbours in the pass's priority order and records the path in the node's DroppingTargets. Busy
 * blocks clear the frame's AllBlocksIdle flag.
 */
using System.Collections.Generic;
using PelviRio;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Generic pair; ToString gives e.g. "[2, 3]".
/// </summary>
public class Vec2<T>
{
    public Vec2(T v1, T v2)
    {
        x = v1;
        y = v2;
    }

    public override string ToString()
    {
        return string.Format("[{0}, {1}]", x, y);
    }

    public T x;
    public T y;
}

/// <summary>
/// Base for objects stepped each frame with the elapsed time.
/// </summary>
public abstract class CJObject
{
    public abstract void Update(float deltaTime);

    protected CJObject()
    {
    }
}

/// <summary>
/// A board cell; the base Update does nothing, and block logic runs through UpdateBlock with the
/// pass that sets the dropping order.
/// </summary>
public abstract class PuzzleBlock : CJObject
{
    protected enum BlockState
    {
        Blocked = 0,
        GoThrough = 1,
        CanDrop = 2,
        Generate = 3,
        Count = 4,
    };
    
    /// <summary>
    /// Explicit neighbour for one direction, returned by GetLogicNeighbour in place of the grid
    /// neighbour.
    /// </summary>
    public class NeighbourBlock
    {
        public PuzzleBlock Block = null;
        public PuzzleScene.PuzzleDir Dir = PuzzleScene.PuzzleDir.None;

        public NeighbourBlock(PuzzleScene.PuzzleDir d, PuzzleBlock b)
        {
            Dir = d;
            Block = b;
        }
    }

    public PuzzleBlock(int x, int y, PuzzleSceneInstance scene)
    {
        Coord = new Vec2<int>(x, y);
        PuzzleCoreScene = scene;
    }

    public override void Update(float deltaTime)
    {
    }

    /// <summary>
    /// Reads the target node without a null check; SwitchNodeToBlock checks for a node before
    /// calling it.
    /// </summary>
    public virtual bool CanMove()
    {
        return ValidBlock() && mTargetingNode.CanMove();
    }

    public virtual void BindNode(PuzzleNode node)
    {
        if (node == mTargetingNode)
            return;

        // A node targets one block at a time, so its previous block releases it first.
        if(node.TargetingBlock != null)
            node.TargetingBlock.Unbind(node);

        node.TargetingBlock = this as PuzzleBlockInstance;
        // An existing target is kept and only an empty slot takes the node, although the node now
        // points to this block.
        if (mTargetingNode == null)
            mTargetingNode = node;
    }

    public virtual void Unbind(PuzzleNode checkNode)
    {
        // Clears both sides only when checkNode is the current target, so a call with any other
        // node leaves the link alone.
        if ((mTargetingNode == checkNode) && (mTargetingNode != null))
        {
            mTargetingNode.TargetingBlock = null;
            mTargetingNode = null;
        }
    }

    /// <summary>
    /// Tries to get a node for this block from one neighbour. A generator spawns a node bound here;
    /// otherwise a neighbour with a clear path hands over its droppable target or creates a node
    /// from its waiting keys, or, if it is an invalid or mole-hole cell that can be passed, is
    /// flagged DropDependency so its own update searches further and chains the drop through it.
    /// </summary>
    void GetDropCandidate(PuzzleBlock block)
    {
        if (block == null) return;

        // Generators whose teleport state is In don't spawn here.
        if (block.CanGenerateNewNode && block.SceneBlock.TelepotState != GamePuzzleBlock.Telepot.In)
        {
            // これは生成ブロックです。
            var node = block.GenerateNewNode();
            // The new node is recorded as staying at the generator, while BindNode below targets
            // it at this block.
            block.GeneratedQueue.Enqueue(node as PuzzleNodeInstance);
            node.StayingBlock = (block as PuzzleBlockInstance);

            var nodeRoot = (node as PuzzleNodeInstance).SceneNode;
            var gen = block.StayingNode as PuzzleNodeGenerator;
            
            // Parent is the first child of a generator node staying on the generator, else the
            // generator's first child if tagged GeneratorMask, else the NodeMask row for this
            // block's Coord.y.
            nodeRoot.transform.SetParent((block.StayingNode != null && gen != null) ? block.StayingNode.SceneNode.transform.GetChild(0):
                                            block.SceneBlock.transform.GetChild(0).CompareTag("GeneratorMask")
                                            ? block.SceneBlock.transform.GetChild(0)   
                                            : GameMain.Instance.NodeMask.transform.GetChild(Coord.y));    
            // Offsets the new node 30 local units up from where parenting placed it.
            nodeRoot.transform.localPosition +=  new Vector3(0,30,0);
            
            if(gen != null)
                nodeRoot.transform.DOScale(0.3f, 0.7f).From().SetEase(Ease.OutSine);
            
            node.SceneNode.DroppingVelocity = GameMain.Instance.NodeStartVel;
            
            BindNode(node);
            
        }
        else if (block.CanFindPath(block.mTargetingNode))
        {
           // BindNode unbinds the node from the neighbour first, so the neighbour's target moves
           // on to this block.
           if(block.mTargetingNode != null && block.mTargetingNode.CanDrop())
               BindNode(block.mTargetingNode);
            else if (block.WaitingList.Count>0)
               block.TryGenerateNode();
            else
            {
                if (block.InvalidBlock || block.SceneBlock.MoleHole)
                {
                    if (block.CanPass)
                    {
                        block.DropDependency = true;
                    }
                }
            }
        }
        
    }

    /// <summary>
    /// Walks pass.DroppingPriority in order and stops at the first neighbour after which this block
    /// has a target, returning true; false if none gave one. A neighbour that was only flagged, or
    /// only spawned for itself, doesn't stop the loop.
    /// </summary>
    protected bool SearchingDroppingNode(PuzzleSceneUpdatePass pass)
    {

        foreach (var d in pass.DroppingPriority)
        {
            PuzzleBlock b = GetLogicNeighbour(d);
            if (b != null)
            {
                GetDropCandidate(b);
                if (mTargetingNode != null)
                {
                    // For a teleport start the path runs through the cell below the neighbour and
                    // the cell above this one before ending here.
                    if (b.SceneBlock.TelepotState == GamePuzzleBlock.Telepot.Start)
                    {
                        mTargetingNode.DroppingTargets.Enqueue(b.GetCoordNeighbour(PuzzleScene.PuzzleDir.Down) as PuzzleBlockInstance);
                        mTargetingNode.DroppingTargets.Enqueue(GetCoordNeighbour(PuzzleScene.PuzzleDir.Up) as PuzzleBlockInstance);
                    }
                    mTargetingNode.DroppingTargets.Enqueue(this as PuzzleBlockInstance);
                    // The flagged cell has done its job once a node is found through it.
                    if (b.DropDependency)
                        b.DropDependency = false;
                    
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// The key joins the back of the queue, so earlier keys are handled first; returns whatever
    /// node stays here afterwards, which is the new node if this key was generated.
    /// </summary>
    public PuzzleNodeInstance ExecuteKey(PuzzleNodeInstance.NodeKey key)
    {
        key.Force = true;
        AddWaitingKey(key);
        TryGenerateNode();
        return StayingNode;
    }

    /// <summary>
    /// Handles only the front key. A forced key takes the staying node's state and remaining path,
    /// then calls Die on it; otherwise the first source block's path is reused. The key is dequeued
    /// only once the block is empty, so an unforced key waits while a node stays here and is
    /// retried on later updates.
    /// </summary>
    protected void TryGenerateNode()
    {
        if (WaitingList.Count > 0)
        {
            var key = WaitingList.Peek();
            PuzzleBlockInstance[] targets = null;
            if (StayingNode != null && key.Force)
            {
                // The state and path are copied before Die is called.
                key.States = StayingNode.GetStateKey();
                if (StayingNode.DroppingTargets.Count > 0)
                    targets = StayingNode.DroppingTargets.ToArray();
                StayingNode.Die();
            }
            else if (key.SourceBlocks.Count > 0)
            {
                var pInstance = key.SourceBlocks[0];
                if(pInstance.DroppingTargets.Count > 0)
                    targets = pInstance.DroppingTargets.ToArray();
            }

            if (StayingNode == null)
            {
                WaitingList.Dequeue();
                var node = GenerateSpecificNode(key);
                if (node != null)
                {
                    if (targets != null)
                    {
                        node.DroppingTargets = new Queue<PuzzleBlockInstance>(targets);
                        // With a copied path the node targets the last entry, its final
                        // destination, while Stay below still records it here.
                        targets[targets.Length - 1].BindNode(node);
                        
                    }
                    else
                        BindNode(node);

                    Stay(node as PuzzleNodeInstance);
                    
                    CitrusEventManager.instance.Raise(new UpdateTutorialTrackingEvent(node));
                }
            }
        }
    }

    public bool IsLocked()
    {
        return PuzzleCoreScene.IsLocked(Coord.x, Coord.y);
    }

    public void Lock(bool l)
    {
        PuzzleCoreScene.SetLock(Coord.x, Coord.y, l);
    }


    public virtual void UpdateBlock(float deltaTime, PuzzleSceneUpdatePass pass)
    {
        TryGenerateNode();
        
        // drpdgIdle true marks this block as busy; a locked block counts as busy.
        bool drpdgIdle = IsLocked();
        // DropDependency lets an invalid or mole-hole cell search too, which is how drops chain
        // through it.
        if ((ValidBlock() && !SceneBlock.MoleHole) || DropDependency)
        {
            if (!IsLocked())
            {
                // With a target set, the block stays busy while that node still has path entries.
                if (mTargetingNode == null)
                    drpdgIdle = SearchingDroppingNode(pass);
                else
                    drpdgIdle = mTargetingNode.DroppingTargets.Count > 0;
            }
        }

        // Any busy block clears the flag for the whole frame.
        PuzzleCoreScene.GameFrameInfo.AllBlocksIdle &= !drpdgIdle;
    }

    /// <summary>
    /// Swaps the nodes of this block and b, or moves this block's node into b when b has none;
    /// nothing happens if this block has no node or either node can't move.
    /// </summary>
    public virtual void SwitchNodeToBlock(PuzzleBlock b)
    {
        if (b == null || (b == this)) return;
        
        var src = mTargetingNode as PuzzleNodeInstance;
        var dst = b.mTargetingNode as PuzzleNodeInstance;

        if (src == null || !CanMove()) return;
        if(dst != null && !b.CanMove()) return;
        
        // Both links are cleared first because BindNode only fills an empty target slot.
        Unbind(src);
        b.Unbind(dst);

        Leave(src);
        b.Leave(dst);

        b.BindNode(src);
        b.Stay(src);
        
        src.DoMove(GamePuzzleNodeFSM.MoveType.Jump);
        if (dst != null)
        {
            BindNode(dst);
            Stay(dst);
            dst.DoMove(GamePuzzleNodeFSM.MoveType.Jump);
        }
    }


    protected virtual void PostNodeUpdate()
    {
    }

    public virtual PuzzleNode GenerateNewNode(List<PuzzleBlockInstance> effectiveNeighbours = null)
    {
        return null;
    }
    
    public virtual PuzzleNode GenerateSpecificNode(PuzzleNodeInstance.NodeKey key)
    {
        return null;
    }

    public virtual bool ValidBlock()
    {
        // Generator and invalid cells can't hold a node.
        return !(InvalidBlock || CanGenerateNewNode);
    }

    public virtual bool CanBeDroppedInto(PuzzleNode node, PuzzleScene.PuzzleDir from = PuzzleScene.PuzzleDir.None)
    {
        return ValidBlock() && !IsLocked() && mTargetingNode == null;
    }

    protected virtual bool CanFindPath(PuzzleNode node, PuzzleScene.PuzzleDir from = PuzzleScene.PuzzleDir.None)
    {
        // A path exists when the block targets no other node, has no keys waiting and is unlocked.
        return (mTargetingNode == null || (mTargetingNode == node)) && WaitingList.Count == 0 && !IsLocked();

    }

    public virtual bool CanPassBlock(PuzzleNode node, PuzzleScene.PuzzleDir from = PuzzleScene.PuzzleDir.None)
    {
        // Passable when unlocked, not holding another node that still has a path, marked CanPass
        // or a teleport cell, and with no keys waiting.
        return !IsLocked() && (StayingNode == null || (StayingNode == node) 
               || StayingNode.DroppingTargets.Count == 0) && (CanPass || SceneBlock.TelepotState!=GamePuzzleBlock.Telepot.None) && WaitingList.Count == 0;
    }

    public virtual bool CanPopNode(PuzzlePoppingMethod popMethod)
    {
        return StayingNode != null && StayingNode.CanPop(popMethod);
    }

    public virtual bool CanPopNeighbour(PuzzlePoppingMethod popMethod)
    {
        return StayingNode != null && StayingNode.CanPopNeighbour(popMethod);
    }

    public virtual bool CanPopNodeByNeighbour(PuzzlePoppingMethod popMethod)
    {
        return StayingNode != null && StayingNode.CanPoppedByNeighbour(popMethod);
    }

    public virtual void PostPopNode(PuzzleNodeInstance node)
    {
        PuzzleCoreScene.OnNodePopped(node);
    }

    public virtual void AddLogicNeighbour(PuzzleScene.PuzzleDir dir, PuzzleBlock neighbour)
    {
        // The first neighbour set for a direction wins; a duplicate is logged and ignored.
        var block = mLogicNeighbourBlocks.Find(b => b.Dir == dir);
        if (block == null)
            mLogicNeighbourBlocks.Add(new NeighbourBlock(dir, neighbour));
        else
            GameDebug.Log("Logic neighbour " + dir + " for block " + Coord + "is ready set to block " + block.Block.Coord);
    }

    public virtual PuzzleBlock GetLogicNeighbour(PuzzleScene.PuzzleDir dir)
    {
        var block = mLogicNeighbourBlocks.Find(e => e.Dir == dir);
        return block != null ? block.Block : GetCoordNeighbour(dir);
    }

    public virtual PuzzleBlock GetCoordNeighbour(PuzzleScene.PuzzleDir dir)
    {
        return PuzzleCoreScene.GetCoordNeighbour(this, dir);
    }

    public virtual bool IsEmtpyBlock()
    {
        return StayingNode == null && ValidBlock();
    }

    public virtual bool IsSceneBlock()
    {
        return ValidBlock();
    }

    public void Stay(PuzzleNodeInstance node)
    {
        StayingNode = node;
        node.StayingBlock = this as PuzzleBlockInstance;
    }

    public void Leave(PuzzleNodeInstance checkNode)
    {
        if (checkNode == StayingNode)
            StayingNode = null;
    }

    protected void AddWaitingKey(PuzzleNodeInstance.NodeKey key)
    {
        WaitingList.Enqueue(key);
    }

    public int GetIdxInScene()
    {
        // Row-major index: with Width 9, (2, 3) gives 3 * 9 + 2 = 29.
        return Coord.y * PuzzleCoreScene.Width + Coord.x;
    }

    /// <summary>
    /// Marks a generator, which spawns nodes for neighbours in GetDropCandidate and never counts as
    /// a valid cell.
    /// </summary>
    public bool CanGenerateNewNode = false;
    public bool CanDropOutFrom = false;
    public Vec2<int> Coord;
    public PuzzleSceneInstance PuzzleCoreScene;

    public List<PuzzleScene.PuzzleDir> BlockFilter;
    public List<PuzzleScene.PuzzleDir> DroppingPrioirty;

    /// <summary>
    /// Blocks start invalid until set otherwise.
    /// </summary>
    public bool InvalidBlock = true;
    public bool CanPass = true;
    public bool LeftTurnTrigger = false;
    public bool RightTurnTrigger = false;
    public GamePuzzleBlock SceneBlock;
    /// <summary>
    /// Nodes this block spawned as a generator, in spawn order.
    /// </summary>
    public Queue<PuzzleNodeInstance> GeneratedQueue = new Queue<PuzzleNodeInstance>();
    public PuzzleNodeInstance StayingNode;

    /// <summary>
    /// Node bound to drop or move into this block; it can differ from StayingNode while a node is
    /// on its way.
    /// </summary>
    protected PuzzleNode mTargetingNode;
    protected List<NeighbourBlock> mLogicNeighbourBlocks = new List<NeighbourBlock>();
    /// <summary>
    /// Keys for nodes to create here, handled one at a time from the front by TryGenerateNode.
    /// </summary>
    protected Queue<PuzzleNodeInstance.NodeKey> WaitingList = new Queue<PuzzleNodeInstance.NodeKey>();
    /// <summary>
    /// Set on a neighbour that can't take a node itself; it makes UpdateBlock search for that
    /// block.
    /// </summary>
    public bool DropDependency = false;
}

/// <summary>
/// A piece on the board; its block links are set by the block methods, and its state checks go to
/// the FSM of SceneNode.
/// </summary>
public abstract class PuzzleNode
{
    public PuzzleBlockInstance TargetingBlock;
    public PuzzleBlockInstance StayingBlock;
    public PuzzleScene.PuzzleDir MovingDir = PuzzleScene.PuzzleDir.None;
    public GamePuzzleNode SceneNode;
    public Queue<PuzzleBlockInstance> DroppingTargets = new Queue<PuzzleBlockInstance>();
    public float AutoPopDelay;
    public PuzzlePoppingMethod PopMethod;

    public abstract PuzzlePoppingMethod CreatePoppingMethod(
        PuzzlePoppingMethod.ElimitateType popType = PuzzlePoppingMethod.ElimitateType.SelfPop);

    public PuzzleNode(PuzzleBlock baseBlock, List<PuzzleBlock> subBlocks = null)
    {
    }

    public virtual bool Update(PuzzleSceneInstance.FrameInfo info)
    {
        // Folds the scene node's idle state into the frame flag.
        info.AllBlocksIdle &= SceneNode.IsIdle();

        UpdateExtra(info);

        return true;
    }

    protected virtual void UpdateExtra(PuzzleSceneInstance.FrameInfo info)
    {
    }

    public virtual bool Popable(PuzzlePoppingMethod method)
    {
        return true;
    }

    public virtual bool CanPop(PuzzlePoppingMethod popMethod)
    {
        // && binds tighter than ||: allowed when Idle, or Dropping under a Chain pop, unless it is
        // an Item pop with a nonzero AutoPopDelay; a GameStart pop also accepts Idle or Init. E.g.
        // an Item pop on an idle node with AutoPopDelay 0.5 fails the first branch and, not being
        // GameStart, is refused.
        return StayingBlock != null && FSM != null &&
               (((AutoPopDelay == 0 || popMethod.PoppingType != PuzzlePoppingMethod.ElimitateType.Item) &&
                 (FSM.IsInState(GamePuzzleNodeFSM.StateUniqueId.Idle) ||
                  FSM.IsInState(GamePuzzleNodeFSM.StateUniqueId.Dropping) &&
                  popMethod.PoppingType == PuzzlePoppingMethod.ElimitateType.Chain)) ||
                (popMethod.PoppingType == PuzzlePoppingMethod.ElimitateType.GameStart &&
                 (FSM.IsInState(GamePuzzleNodeFSM.StateUniqueId.Idle) ||
                  FSM.IsInState(GamePuzzleNodeFSM.StateUniqueId.Init)))
               ) && Popable(popMethod);
    }

    public virtual bool CanBePopped()
    {
        return true;
    }

    public virtual bool CanDrop()
    {
        // These checks read FSM directly and expect SceneNode and its FSM to be set.
        return FSM.IsInState(GamePuzzleNodeFSM.StateUniqueId.Idle) ||
               FSM.IsInState(GamePuzzleNodeFSM.StateUniqueId.Dropping) ||
               FSM.IsInState(GamePuzzleNodeFSM.StateUniqueId.Init);
    }

    public virtual bool CanMove()
    {
        return FSM.IsInState(GamePuzzleNodeFSM.StateUniqueId.Idle);
    }

    public virtual bool CanDropOut()
    {
        return false;
    }

    public virtual bool CanChange()
    {
        return FSM.IsInState(GamePuzzleNodeFSM.StateUniqueId.Idle) && DroppingTargets.Count == 0 && CanBePopped();
    }

    public virtual bool PoppableByNeighbour(PuzzlePoppingMethod popMethod)
    {
        return false;
    }

    public virtual bool CanPoppedByNeighbour(PuzzlePoppingMethod popMethod)
    {
        return PoppableByNeighbour(popMethod);
    }

    public virtual bool CanPopNeighbour(PuzzlePoppingMethod popMethod)
    {
        return popMethod.CanPopNeighbour();
    }

    public virtual void QuitBlock()
    {
        // Detaches from the targeted and the staying block, each only if that block still points
        // back to this node.
        if (TargetingBlock != null)
            TargetingBlock.Unbind(this);
        if (StayingBlock != null && StayingBlock.StayingNode == this)
            StayingBlock.Leave(this as PuzzleNodeInstance);
    }

    public virtual void Pop(PuzzlePoppingMethod popMethod)
    {
        DoPop(popMethod);
    }

    protected virtual void DoPop(PuzzlePoppingMethod method)
    {
        // The method is recorded even when there is no FSM to play the pop.
        PopMethod = method;
        if (FSM != null)
            FSM.DoPop();
    }

    public void DoMove(GamePuzzleNodeFSM.MoveType type)
    {
        FSM.DoMove(type);
    }

    public virtual void DoIdle()
    {
        FSM.DoIdle();
    }

    public virtual void Die()
    {
        QuitBlock();
    }

    public virtual bool IsItemNode()
    {
        return false;
    }

    public virtual bool IsNormalNode()
    {
        return false;
    }

    public virtual bool CanPassBy(PuzzleNode node)
    {
        return node == this;
    }

    public virtual bool IsComboNode()
    {
        return false;
    }

    public virtual bool IsInState(GamePuzzleNodeFSM.StateUniqueId id)
    {
        return FSM != null && FSM.IsInState(id);
    }

    /// <summary>
    /// Null when there is no scene node; IsInState and CanPop check for that.
    /// </summary>
    protected GamePuzzleNodeFSM FSM => SceneNode == null ? null : SceneNode.FSM;

    public virtual bool CanBlockProp()
    {
        return false;
    }

    public virtual bool IsOccupiedNode(int index = 0)
    {
        return true;
    }

    public virtual PuzzleNode GetEffectiveNode()
    {
        return this;
    }

    public virtual void TogglePopFlag()
    {
    }

    public virtual bool HaveClearedAllHoney()
    {
        return true;
    }

    public virtual void PopFromSubNode(PuzzlePoppingMethod popMethod, int index)
    {
    }

    public virtual bool CanPopFromSubNode(PuzzlePoppingMethod popMethod, int index)
    {
        return false;
    }
}
