/*
 * The abstract base for status effects attached to a puzzle node. It holds the owner node, the
 * kind of state, a Life value and a turn counter. The defaults send pops to SceneState, defer pop
 * checks to the owner's Popable and PoppableByNeighbour, and allow dropping. Subclasses override
 * these hooks to block, count down or redirect behaviour.
 */
using UnityEngine;

public abstract class PuzzleState
{
	public GamePuzzleState SceneState;
	protected int mCounter;

	public int Life;
	public PuzzleNodeInstance.NodeState State;

	public PuzzleNodeInstance Owner;

	public abstract PuzzleNodeInstance.StateKey GenerateKey();

	public PuzzleState(PuzzleNodeInstance node,
		PuzzleNodeInstance.NodeState s,
		int l)
	{
		State = s;
		Life = l;
		Owner = node;
	}

	public virtual void OnNodePopped()
	{
	}

	public virtual void Pop(PuzzlePoppingMethod popMethod)
	{
		// The constructor does not set SceneState, so it must be assigned before the first Pop.
		SceneState.Pop();
	}

	public virtual bool CanPopNode()
	{
		return true;
	}

	public virtual bool CanPopByNeighbour(PuzzlePoppingMethod popMethod)
	{
		// A state with no owner can never be popped by a neighbour.
		return Owner != null && Owner.PoppableByNeighbour(popMethod);
	}

	public virtual bool CanPop(PuzzlePoppingMethod popMethod)
	{
		return Owner != null && Owner.Popable(popMethod);
	}

	public virtual bool CanDrop()
	{
		return true;
	}

	public virtual bool CanLockBelt()
	{
		return false;
	}

	public virtual bool OverrideNormalFlag()
	{
		return true;
	}

	public virtual bool IsComboNode()
	{
		return false;
	}

	public virtual void OnNewTurn()
	{
		// Counter counts the OnNewTurn calls since this state was created. Subclasses compare it
		// against Life or skill turn counts.
		mCounter++;
	}

	public virtual void PlayState()
	{
	}

	public virtual bool IsDead()
	{
		return false;
	}

	public int Counter
	{
		get
		{
			return mCounter;
		}
	}
}
