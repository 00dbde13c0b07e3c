/*
 * Transition whose target is the given state id; it adds nothing to FSMTransition.
 */
using PelviRio;

public class PuzzleSceneStateTransition : FSMTransition
{
	public PuzzleSceneStateTransition(int targetId) : base(targetId)
	{
	}
}
