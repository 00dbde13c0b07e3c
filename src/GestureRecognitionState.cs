/// <summary>
/// Recognition state machine of a recognizer.
/// The machine starts in some Ready state, then may move to Started and back to Ready.
/// Discrete recognizers will then move to Recognized (and Ready).
/// Continuous recognizers will move to Changed and eventually Ended (and Ready).
/// In addition, recognizers will ultimately move to Failed if incoming input conditions aren't met.
/// </summary>
public enum GestureRecognitionState
{
    /// <summary>
    /// State machine is ready for recognizing a gesture.
    /// </summary>
    Ready = 0,
    
    /// <summary>
    /// Gesture recognition identified a new motion event beginning.
    /// </summary>
    Started = 1,
    
    /// <summary>
    /// Gesture recognition has matched all expected conditions and is now actively processing touch inputs.
    /// </summary>
    InProgress = 2,
    
    /// <summary>
    /// Gesture recognition has encountered invalid input causing recognition to halt for the moment or permanently.
    /// </summary>
    Failed = 3,
    
    /// <summary>
    /// Gesture recognition has correcly validated incoming inputs which fit the target recognition profile.
    /// Discrete recognizers will move immediately from their Started and/or InProgress state to Recognized then back to Ready.
    /// Continuous recognizers will do the same after they finally complete their recognition sequence (Ended).
    /// </summary>
    Recognized = 4,
    
    /// <summary>
    /// Recognizers are processing inputs waiting for a change event and can resume recognition. Only continuous gestures use this state. 
    /// </summary>
    Ended = 4,
    
    /// <summary>
    /// Gesture recognition encountered invalid input that makes it impossible to continue recognition until a full reset occurs.
    /// </summary>
    FailAndRetry = 5
}
