/// <summary>
/// Lifecycle phase of gestures recognized as continuous events.
/// </summary>
public enum ContinuousGesturePhase
{
    /// <summary>
    /// Not in any other phase.
    /// </summary>
    None = 0,
    
    /// <summary>
    /// A continuous gesture has started to be recognized.
    /// </summary>
    Started = 1,
    
    /// <summary>
    /// A continuous gesture is currently being recognized.
    /// </summary>
    Updated = 2,
    
    /// <summary>
    /// A continuous gesture has successfully completed its recognition sequence.
    /// </summary>
    Ended = 3
}
