namespace CodeStage.AdvancedFPSCounter
{
	using CodeStage.AdvancedFPSCounter.Labels;

	/// <summary>
	/// Simple delegate for void method with no parameters.
	/// </summary>
	public delegate void OperationHandler();
}
