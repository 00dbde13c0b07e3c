/// <summary>
/// Supported banner positions.
/// </summary>
public enum IronSourceBannerPosition
{
	/// <summary>
	/// Values start at 1, so a zero value matches no position.
	/// </summary>
	TOP = 1,
	BOTTOM = 2
}
