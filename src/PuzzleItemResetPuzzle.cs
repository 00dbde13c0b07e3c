/*
 * A picker that calls GameMain.ResetPuzzle on use; no picking starts and smCurrentItem stays null.
 */
using UnityEngine;

public class PuzzleItemResetPuzzle : PuzzleItemPicker {

    public override void DoPick()
    {
        GameMain.Instance.ResetPuzzle();
    }
}
