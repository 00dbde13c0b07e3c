/*
 * The puzzle scene's state machine. Setup registers eleven states, each with one transition keyed
 * by its id, and wires the allowed moves. The main loop is Idle → Puzzling → EndTurn → Expanding →
 * Puzzling. Puzzling also returns to Idle or branches into Belting, Laser, MoleShow or StartTurn.
 * Update calls Reason then Act on the current state.
 */
using PelviRio;
using System.Collections.Generic;
using UnityEngine;

public class PuzzleSceneFSM : FSMSystem
{
	public enum StateUniqueId
	{
		/// <summary>
		/// Ids start at 1001 and rise by one in declaration order; each state's GetUniqueId returns
		/// one of them.
		/// </summary>
		Idle = 1001,
		GameStart,
		ResetPuzzle,
		Expanding,
		Belting,
		Laser,
		Puzzling,
		StartTurn,
		EndTurn,
		MoleShow,
		Locked
	}

	protected PuzzleSceneInstance mOwner;
	protected Dictionary<int, PuzzleSceneStateTransition> mTranstions;

	public PuzzleSceneFSM(PuzzleSceneInstance scene)
	{
		mOwner = scene;
		mTranstions = new Dictionary<int, PuzzleSceneStateTransition>();
		Setup();
	}

	public override void AddState(FSMState s)
	{
		base.AddState(s);
		// Each state gets exactly one transition, which targets it. Adding a second state with the
		// same id throws from Dictionary.Add.
		mTranstions.Add(s.GetUniqueId(), new PuzzleSceneStateTransition(s.GetUniqueId()));
	}

	public void Kill()
	{
	}

	public void Init()
	{
		// Only the entering hook of the current state runs, with a null host.
		CurrentState.DoBeforeEntering(null);
	}

	protected void Setup()
	{

		// Despite the variable name, this is the GameStart state.
		PuzzleSceneState idleState = new PuzzleSceneStateGameStart(mOwner);
		AddState(idleState);

		PuzzleSceneState normalIdleState = new PuzzleSceneStateIdle(mOwner);
		AddState(normalIdleState);

		PuzzleSceneState expandState = new PuzzleSceneStateResetPuzzle(mOwner);
		AddState(expandState);

		PuzzleSceneState expandingState = new PuzzleSceneStateExpanding(mOwner);
		AddState(expandingState);

		PuzzleSceneState puzzlingState = new PuzzleSceneStatePuzzling(mOwner);
		AddState(puzzlingState);

		PuzzleSceneState startingState = new PuzzleSceneStateStartTurn(mOwner);
		AddState(startingState);

		PuzzleSceneState endingState = new PuzzleSceneStateEndTurn(mOwner);
		AddState(endingState);

		PuzzleSceneState beltState = new PuzzleSceneStateBelting(mOwner);
		AddState(beltState);

		PuzzleSceneState laserState = new PuzzleSceneStateLaser(mOwner);
		AddState(laserState);

		PuzzleSceneState moleState = new PuzzleSceneStateMoleShow(mOwner);
		AddState(moleState);

		PuzzleSceneState lockState = new PuzzleSceneStateLocked(mOwner);
		AddState(lockState);

		// GameStart can only move on to Idle.
		idleState.AddTransition(GetTransition(normalIdleState), normalIdleState);

		normalIdleState.AddTransition(GetTransition(puzzlingState), puzzlingState);
		normalIdleState.AddTransition(GetTransition(expandState), expandState);

		expandingState.AddTransition(GetTransition(puzzlingState), puzzlingState);
		beltState.AddTransition(GetTransition(puzzlingState), puzzlingState);
		laserState.AddTransition(GetTransition(puzzlingState), puzzlingState);
		moleState.AddTransition(GetTransition(puzzlingState), puzzlingState);

		// Puzzling is the hub with the most exits; the branch states lead back into it.
		puzzlingState.AddTransition(GetTransition(endingState), endingState);
		puzzlingState.AddTransition(GetTransition(normalIdleState), normalIdleState);
		puzzlingState.AddTransition(GetTransition(laserState), laserState);
		puzzlingState.AddTransition(GetTransition(beltState), beltState);
		puzzlingState.AddTransition(GetTransition(moleState), moleState);
		puzzlingState.AddTransition(GetTransition(startingState), startingState);

		endingState.AddTransition(GetTransition(expandingState), expandingState);

		expandState.AddTransition(GetTransition(normalIdleState), normalIdleState);
		
		startingState.AddTransition(GetTransition(normalIdleState), normalIdleState);
		moleState.AddTransition(GetTransition(puzzlingState), puzzlingState);

	}

	public void Update()
	{
		// mCurrentState is read again for Act, so if Reason performed a transition that changed
		// it, the new state acts in the same frame.
		mCurrentState.Reason(null);
		mCurrentState.Act(null);
	}

	public bool IsInState(StateUniqueId id)
	{
		return CurrentStateID == (int)id;
	}

	public PuzzleSceneStateTransition GetTransition(PuzzleSceneState state)
	{
		// Throws KeyNotFoundException for a state that was never added.
		return mTranstions[state.GetUniqueId()];
	}

	public PuzzleSceneStateTransition GetTransition(int id)
	{
		return mTranstions[id];
	}
}
