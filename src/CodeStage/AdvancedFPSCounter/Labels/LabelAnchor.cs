namespace CodeStage.AdvancedFPSCounter.Labels
{
	/// <summary>
	/// All available anchors for the label.
	/// </summary>
	public enum LabelAnchor : byte
	{
		/// <summary>
		/// Anchors to the upper left corner of the screen.
		/// </summary>
		UpperLeft,

		/// <summary>
		/// Anchors to the upper right corner of the screen.
		/// </summary>
		UpperRight,

		/// <summary>
		/// Anchors to the lower left corner of the screen.
		/// </summary>
		LowerLeft,

		/// <summary>
		/// Anchors to the lower right corner of the screen.
		/// </summary>
		LowerRight
	}
}
