/// <summary>
/// Lifecycle phase of finger hover events.
/// </summary>
public enum FingerHoverPhase
{
    /// <summary>
    /// Not in any other phase. The event is either not updated or the simulator replaces Unity's NULL reference with this value.
    /// </summary>
    None = 0,
    
    /// <summary>
    /// A hovering finger has begun intercepting its parent's raycast surface.
    /// </summary>
    Enter = 1,
    
    /// <summary>
    /// A hovering finger has stopped intercepting its parent's raycast surface.
    /// </summary>
    Exit = 2
}
