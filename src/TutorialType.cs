/// <summary>
/// Button ids passed to GameTutorialMain.CheckIsTutorialBtn; 1 is the highlighted button of a step.
/// </summary>
public enum TutorialType
{
    finishGameBtn = 1,
}
