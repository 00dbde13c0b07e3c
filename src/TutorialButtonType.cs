/// <summary>
/// Button ids passed to GameTutorialMain.CheckIsTutorialBtn; 1 is the highlighted button of a step.
/// </summary>
public static class TutorialButtonType
{
    public const int BT_BOOST = 1;
}
