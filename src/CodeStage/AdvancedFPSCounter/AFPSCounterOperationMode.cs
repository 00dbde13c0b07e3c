namespace CodeStage.AdvancedFPSCounter
{
	/// <summary>
	///  All available FPS Counter operation modes.
	/// </summary>
	public enum AFPSCounterOperationMode : byte
	{
		/// <summary>
		/// Completely disables the FPS Counter.
		/// </summary>
		Disabled,
		
		/// <summary>
		/// Simple counter mode for gathering and publishing of the FPS, DPS, ms data without
		/// instantiate of any visual representation.
		/// So, you'll need to get this data in runtime and implement visualization
		/// via custom output of the desired effect.
		/// This mode can be useful with custom GUI scripts with some build-in (or paid)
		/// effects.
		/// </summary>
		Background,
		
		/// <summary>
		/// Most advanced and complex operation mode which makes FPS Counter
		/// publish gathered FPS data with the help of the chosen labels.
		/// </summary>
		Normal
	}
}
