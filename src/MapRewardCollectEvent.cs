using PelviRio;

/// <summary>
/// Raised when a map reward is collected, so the level markers refresh.
/// </summary>
public class MapRewardCollectEvent : CitrusGameEvent
{
    public MapRewardCollectEvent() : base() { }
}
