/// <summary>
/// Scene-exposed enumeration specifying how gestures should automatically reset.
/// Use it to tweak whether a recognizer should reset before or after a recognition takes place.
/// A gesture reset "while has event" implies allowing "Continuous" events to fire again, even if they have completed
/// their previous recognition sequence earlier in the same update.
/// </summary>
public enum GestureResetMode
{
	
    /// <summary>
    /// Reset state machine to "Ready" state at then end of each frame. See finger query constraints for Continuous events.
    /// </summary>
    Default = 0,

    /// <summary>
    /// Reset each finger individually, releasing gesture lock.
    /// Required on iOS if you planto use multiple Fingers actions on the selected finger.
    /// </summary>
    NextFrame = 1,

    /// <summary>
    /// At the end of the touch sequence (ie: when all touches end).
    /// </summary>
    EndOfTouchSequence = 2
}
