/// <summary>
/// Enumerates five target platforms: WebPlayer, Standalones, IOS, Android and WP8.
/// </summary>
public enum BuildPlatform
{
	WebPlayer, Standalones, IOS, Android, WP8
}
