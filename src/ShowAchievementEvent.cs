using PelviRio;

/// <summary>
/// Asks the map to open the achievement view.
/// </summary>
public class ShowAchievementEvent : CitrusGameEvent
{
    public ShowAchievementEvent() : base() { }
}
