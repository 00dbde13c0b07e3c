using PelviRio;

/// <summary>
/// Asks the level popup's character to unload.
/// </summary>
public class UnloadCharacterEvent : CitrusGameEvent
{
    public UnloadCharacterEvent() : base() { }
}
