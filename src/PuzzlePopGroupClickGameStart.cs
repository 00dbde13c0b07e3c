/// <summary>
/// Same click group with a threshold of 1, but its popping method is tagged GameStart instead of
/// PlayerClick.
/// </summary>
public class PuzzlePopGroupClickGameStart : PuzzlePopGroupClick
{
	public PuzzlePopGroupClickGameStart(PuzzleNodeInstance trigger) : base(trigger, 1)
	{
	}

	protected override PuzzlePoppingMethod CreatePoppingMethod()
	{
		PuzzlePoppingMethod poppingMethod = mTrigger.CreatePoppingMethod(PuzzlePoppingMethod.ElimitateType.GameStart);
		poppingMethod.PoppingGroup = this;
		return poppingMethod;
	}
}
