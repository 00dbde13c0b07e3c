/*
 * A transition that leads to the state whose id it is constructed with.
 */
using PelviRio;
public class GamePuzzleNodeStateTransition : FSMTransition
{
    public GamePuzzleNodeStateTransition(int targetId)
        : base(targetId)
    { }
}
