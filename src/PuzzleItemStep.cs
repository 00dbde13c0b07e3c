/*
 * A picker that calls AddMoveStep with minus StepToAdd on use, so the default passes -5; no
 * picking starts.
 */
using UnityEngine;

public class PuzzleItemStep : PuzzleItemPicker {

    public int StepToAdd = 5;

    public override void DoPick()
    {
        GameMain.Instance.AddMoveStep(-StepToAdd);
    }
}
