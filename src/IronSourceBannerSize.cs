using System;

/// <summary>
/// Banner Supported sizes
/// </summary>
public enum IronSourceBannerSize
{
	/// <summary>
	/// Values start at 1, so a zero value matches no size.
	/// </summary>
	BANNER = 1,
	LARGE_BANNER = 2,
	RECTANGLE_BANNER = 3,
	[Obsolete("not supported yet")]
	TABLET_BANNER = 4,
	SMART_BANNER = 5
}
