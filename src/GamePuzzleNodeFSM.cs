/*
 * Drives one puzzle node through its lifecycle states (init, idle, dropping, popping, dropping
 * out, moving, locked, unlocked and dead) with a state machine whose allowed moves are fixed in
 * Setup. Each state object is built around the same node. Adding a state also creates the single
 * transition that leads into it, keyed by that state's id, so callers pick a transition by the id
 * of the state they want. The Do methods are the entry points used by the node and by the states
 * themselves, and Update runs the current state's Reason then Act each frame while the scene may
 * update.
 */
using UnityEngine;
using System.Collections.Generic;
using PelviRio;

public class GamePuzzleNodeFSM : FSMSystem
{
    /// <summary>
    /// Seconds accumulated by the Idle state while the node has an auto-pop delay; the Popping
    /// state compares it with that delay, and Kill sets it back to zero.
    /// </summary>
    public float LiftTimer;

    public enum StateUniqueId
    {
        Init = 1001,
        Idle = 1002,
        Dropping = 1003,
        DroppingOut = 1004,
        Popping = 1005,
        Moving = 1006,
        Dead = 1007,
        Locked = 1008,
        Unlocked = 1009,
    }

    public enum MoveType
    {
        None,
        Scale,
        Move,
        Jump,
        Count,
    }
    /// <summary>
    /// Set by DoMove before it enters Moving, and read by Moving on entry to choose the tween; None
    /// and Count have no tween branch there.
    /// </summary>
    public MoveType NodeMoveType = MoveType.Move;

    protected GamePuzzleNode mOwner;
    /// <summary>
    /// Maps a state id to the transition that targets that state; AddState fills it, so every
    /// lookup by id needs the state to have been added first.
    /// </summary>
    protected Dictionary<int, GamePuzzleNodeStateTransition> mTranstions;

    public GamePuzzleNodeFSM(GamePuzzleNode node)
        : base()
    {
        mOwner = node;
        mTranstions = new Dictionary<int, GamePuzzleNodeStateTransition>();
        Setup();
    }

    public override void AddState(FSMState s)
    {
        base.AddState(s);
        // Dictionary.Add throws if a second state reports an id that was already added.
        mTranstions.Add(s.GetUniqueId(), new GamePuzzleNodeStateTransition(s.GetUniqueId()));
    }

    public void Kill()
    {
        LiftTimer = 0;
    }

    public void Reset()
    {
        // Points the machine at Init directly, without PerformTransition, so the transition table
        // is not consulted and this works even from Dead, which has no exits.
        int id = GetTransition((int)StateUniqueId.Init).GetUniqueId();
        mCurrentStateID = id;
        // The matching state gets the enter hook and, after the loop, its Reset; mCurrentState can
        // be null here, in which case only the enter hook runs.
        foreach (GamePuzzleNodeState state in mStates)
        {
            if (state.GetUniqueId() == mCurrentStateID)
            {
                if (mCurrentState != null)
                    mCurrentState.DoBeforeLeaving(null);
                mCurrentState = state;
                mCurrentState.DoBeforeEntering(null);
                break;
            }
        }
        ((GamePuzzleNodeState)CurrentState).Reset();
    }

    /// <summary>
    /// All nine states must be added before any transition is wired, because GetTransition looks
    /// each one up by id.
    /// </summary>
    protected void Setup()
    {
        GamePuzzleNodeState stateInit = new PuzzleNodeStateInit(mOwner);
        AddState(stateInit);

        GamePuzzleNodeState stateIdle = new PuzzleNodeStateIdle(mOwner);
        AddState(stateIdle);

        GamePuzzleNodeState stateDropping = new PuzzleNodeStateDropping(mOwner);
        AddState(stateDropping);

        GamePuzzleNodeState statePopping = new PuzzleNodeStatePopping(mOwner);
        AddState(statePopping);

        GamePuzzleNodeState statePoppingOut = new PuzzleNodeStateDroppingOut(mOwner);
        AddState(statePoppingOut);

        GamePuzzleNodeState stateDead = new PuzzleNodeStateDead(mOwner);
        AddState(stateDead);

        GamePuzzleNodeState stateMoving = new PuzzleNodeStateMoving(mOwner);
        AddState(stateMoving);

        GamePuzzleNodeState stateLocked = new PuzzleNodeStateLocked(mOwner);
        AddState(stateLocked);

        GamePuzzleNodeState stateUnlocked = new PuzzleNodeStateUnlocked(mOwner);
        AddState(stateUnlocked);

        #region transition
        // Locked leads only to Unlocked, DroppingOut only to Dead, and Dead has no exits; every
        // other state is wired to the states it may hand off to.
        stateInit.AddTransition(GetTransition(stateIdle), stateIdle);
        stateInit.AddTransition(GetTransition(stateDead), stateDead);
        stateInit.AddTransition(GetTransition(stateDropping), stateDropping);
        stateInit.AddTransition(GetTransition(statePopping), statePopping);

        stateIdle.AddTransition(GetTransition(statePopping), statePopping);
        stateIdle.AddTransition(GetTransition(stateDropping), stateDropping);
        stateIdle.AddTransition(GetTransition(statePoppingOut), statePoppingOut);
        stateIdle.AddTransition(GetTransition(stateMoving), stateMoving);
        stateIdle.AddTransition(GetTransition(stateDead), stateDead);
        stateIdle.AddTransition(GetTransition(stateLocked), stateLocked);

        stateDropping.AddTransition(GetTransition(stateIdle), stateIdle);
        stateDropping.AddTransition(GetTransition(statePopping), statePopping);
        stateDropping.AddTransition(GetTransition(stateDead), stateDead);
        stateDropping.AddTransition(GetTransition(stateLocked), stateLocked);

        statePoppingOut.AddTransition(GetTransition(stateDead), stateDead);

        statePopping.AddTransition(GetTransition(statePoppingOut), statePoppingOut);
        statePopping.AddTransition(GetTransition(stateIdle), stateIdle);

        stateMoving.AddTransition(GetTransition(stateIdle), stateIdle);
        stateMoving.AddTransition(GetTransition(statePoppingOut), statePoppingOut);
        stateMoving.AddTransition(GetTransition(stateDead), stateDead);
        stateMoving.AddTransition(GetTransition(statePopping), statePopping);

        stateLocked.AddTransition(GetTransition(stateUnlocked), stateUnlocked);

        stateUnlocked.AddTransition(GetTransition(stateDead), stateDead);
        stateUnlocked.AddTransition(GetTransition(statePopping), statePopping);
        stateUnlocked.AddTransition(GetTransition(stateIdle), stateIdle);
        #endregion
    }

    public void DoIdle()
    {
        PerformTransition(GetTransition((int)StateUniqueId.Idle));
    }

    public void DoDropping()
    {
        PerformTransition(GetTransition((int)StateUniqueId.Dropping));
    }

    public void DoPop()
    {
        PerformTransition(GetTransition((int)StateUniqueId.Popping));
    }

    public void DoMove(MoveType type = MoveType.Move)
    {
        // Set before the transition so that Moving's entry hook sees the requested style.
        NodeMoveType = type;
        PerformTransition(GetTransition((int)StateUniqueId.Moving));
    }

    public void DoDie()
    {
        // Ignored while the node is already dead or popping, so this call never switches a popping
        // node to Dead.
        if (IsInState(StateUniqueId.Dead) || IsInState(StateUniqueId.Popping))
            return;
        PerformTransition(GetTransition((int)StateUniqueId.Dead));
    }

    public void DoLock()
    {
        PerformTransition(GetTransition((int)StateUniqueId.Locked));
    }

    public void DoUnLock()
    {
        // Unlocking is only attempted from Locked.
        if (IsInState(StateUniqueId.Locked))
            PerformTransition(GetTransition((int)StateUniqueId.Unlocked));
    }

    public void DoDropOut()
    {
        PerformTransition(GetTransition((int)StateUniqueId.DroppingOut));
    }

    public bool IsInState(StateUniqueId id)
    {
        return CurrentStateID == (int)id;
    }

    public void Update()
    {
        // Nothing advances, including the LiftTimer accumulation, while the game reports that the
        // scene cannot update.
        if (GameMain.Instance.CanUpdateScene())
        {
            // mCurrentState is read again after Reason, so if Reason changes the state, the new
            // state's Act runs in the same frame.
            mCurrentState.Reason(null);
            mCurrentState.Act(null);
        }
    }

    public GamePuzzleNodeStateTransition GetTransition(GamePuzzleNodeState state)
    {
        // Both overloads throw KeyNotFoundException for an id that was never added.
        return (GamePuzzleNodeStateTransition)mTranstions[state.GetUniqueId()];
    }

    public GamePuzzleNodeStateTransition GetTransition(int id)
    {
        return (GamePuzzleNodeStateTransition)mTranstions[id];
    }



}
