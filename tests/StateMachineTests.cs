/*
 * Checks FSMSystem transitions using states that write their enter and leave hooks into one shared
 * log. The first test expects a registered transition to change the current state and run the old
 * state's leave hook before the new state's enter hook. The second expects an unregistered
 * transition to change nothing.
 */
using System.Collections.Generic;
using PelviRio;
using Xunit;

public class StateMachineTests
{
	/// <summary>
	/// Returns the id given to its constructor, which the tests compare with CurrentStateID.
	/// </summary>
	class RecordingState : FSMState
	{
		readonly int id;
		readonly List<string> log;

		public RecordingState(int id, List<string> log)
		{
			this.id = id;
			this.log = log;
		}

		public override int GetUniqueId() { return id; }
		public override void DoBeforeEntering(IFSMHost host) { log.Add("enter " + id); }
		public override void DoBeforeLeaving(IFSMHost host) { log.Add("leave " + id); }
	}

	[Fact]
	public void TransitionMovesToItsStateLeavingTheOldBeforeEnteringTheNew()
	{
		List<string> log = new List<string>();
		FSMSystem fsm = new FSMSystem();
		RecordingState idle = new RecordingState(1002, log);
		RecordingState popping = new RecordingState(1005, log);
		fsm.AddState(idle);
		fsm.AddState(popping);
		idle.AddTransition(new GamePuzzleNodeStateTransition(1005), popping);

		// No transition has run yet, so the first state added is expected to be current.
		Assert.Same(idle, fsm.CurrentState);
		fsm.PerformTransition(new GamePuzzleNodeStateTransition(1005));

		Assert.Same(popping, fsm.CurrentState);
		Assert.Equal(1005, fsm.CurrentStateID);
		// Leaving must be logged before entering.
		Assert.Equal(new[] { "leave 1002", "enter 1005" }, log);
	}

	[Fact]
	public void TransitionThatTheCurrentStateLacksChangesNothing()
	{
		List<string> log = new List<string>();
		FSMSystem fsm = new FSMSystem();
		RecordingState locked = new RecordingState(1008, log);
		RecordingState unlocked = new RecordingState(1009, log);
		RecordingState dead = new RecordingState(1007, log);
		fsm.AddState(locked);
		fsm.AddState(unlocked);
		fsm.AddState(dead);
		locked.AddTransition(new PuzzleSceneStateTransition(1009), unlocked);

		// State 1007 is registered with the machine, but locked has no transition to it.
		fsm.PerformTransition(new PuzzleSceneStateTransition(1007), null);

		Assert.Same(locked, fsm.CurrentState);
		// An empty log shows neither hook ran.
		Assert.Empty(log);
	}
}
