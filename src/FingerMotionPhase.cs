/// <summary>
/// Lifecycle phase of finger motion events.
/// In the event world, a finger motion is a state change in a continuous physical touch contact on a backing surface.
/// </summary>
public enum FingerMotionPhase
{
    /// <summary>
    /// Not in any other phase. The event is either not updated or the simulator replaces Unity's NULL reference with this value.
    /// </summary>
    None = 0,
    
    /// <summary>
    /// This is a new motion event about to begin on the selected backing source surface for a touch contact.
    /// </summary>
    Started = 1,
    
    /// <summary>
    /// This is the ongoing state of a motion event continuing on the selected backing source surface for a touch contact.
    /// </summary>
    Updated = 2,
    
    /// <summary>
    /// This is the event of having lost the touch contact or finished the recognition routines in-code.
    /// </summary>
    Ended = 3
}
