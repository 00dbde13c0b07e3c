using System.Collections.Generic;

namespace PelviRio
{
	/// <summary>
	/// What owns a state machine; the states receive it in their calls.
	/// </summary>
	public interface IFSMHost
	{
	}

	public class FSMTransition : IFSMTransition
	{
		readonly int mTargetId;

		public FSMTransition(int targetId)
		{
			mTargetId = targetId;
		}

		public int GetUniqueId()
		{
			return mTargetId;
		}
	}

	/// <summary>
	/// A state with its outgoing transitions, each keyed by the transition's id. Adding a transition
	/// again replaces its target.
	/// </summary>
	public abstract class FSMState : IFSMState
	{
		protected Dictionary<int, IFSMState> mTransitions = new Dictionary<int, IFSMState>();

		protected FSMState()
		{
		}

		public abstract int GetUniqueId();

		public void AddTransition(IFSMTransition transition, IFSMState targetState)
		{
			mTransitions[transition.GetUniqueId()] = targetState;
		}

		public void DeleteTransition(IFSMTransition transition)
		{
			mTransitions.Remove(transition.GetUniqueId());
		}

		public IFSMState GetNextState(IFSMTransition transition)
		{
			IFSMState state;
			return mTransitions.TryGetValue(transition.GetUniqueId(), out state) ? state : null;
		}

		public virtual void DoBeforeEntering(IFSMHost host)
		{
		}

		public virtual void DoBeforeLeaving(IFSMHost host)
		{
		}

		public virtual void Reason(IFSMHost host)
		{
		}

		public virtual void Act(IFSMHost host)
		{
		}
	}

	/// <summary>
	/// The first state added is the current one. A transition that the current state has not
	/// registered changes nothing; otherwise the old state leaves before the new one enters.
	/// </summary>
	public class FSMSystem : IFSMSystem
	{
		protected List<FSMState> mStates = new List<FSMState>();
		protected int mCurrentStateID;
		protected FSMState mCurrentState;

		public FSMSystem()
		{
		}

		public int CurrentStateID
		{
			get { return mCurrentStateID; }
		}

		public IFSMState CurrentState
		{
			get { return mCurrentState; }
		}

		public virtual void AddState(FSMState s)
		{
			if (mStates.Count == 0)
			{
				mCurrentState = s;
				mCurrentStateID = s.GetUniqueId();
			}
			mStates.Add(s);
		}

		public void PerformTransition(IFSMTransition transition)
		{
			PerformTransition(transition, null);
		}

		public void PerformTransition(IFSMTransition transition, IFSMHost host)
		{
			FSMState next = mCurrentState == null ? null : mCurrentState.GetNextState(transition) as FSMState;
			if (next == null)
				return;
			mCurrentState.DoBeforeLeaving(host);
			mCurrentState = next;
			mCurrentStateID = next.GetUniqueId();
			next.DoBeforeEntering(host);
		}
	}
}
