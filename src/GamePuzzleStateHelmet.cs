/*
 * Helmet skill view that writes the helmet state's Hp as text each frame before the base dead
 * check.
 */
using UnityEngine;

public class GamePuzzleStateHelmet : GamePuzzleStateSkill
{
    // Use this for initialization
    private void Start()
    {
    }

    protected override void Update()
    {
        var state = State as PuzzleStateHelmet;
        UIUtility.SetText(transform, state.Hp.ToString());
        base.Update();
    }
}
