using PelviRio;

/// <summary>
/// Asks the current scene to open the gem shop; bForce opens it over other views.
/// </summary>
public class ShowDiamondEvent : CitrusGameEvent
{
    public bool bForce;

    public ShowDiamondEvent(bool bForce = false) : base()
    {
        this.bForce = bForce;
    }
}
