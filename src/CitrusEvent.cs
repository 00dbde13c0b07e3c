/*
 * Two event types with no payload: UIPlusStepView grants the extra steps on the first and closes
 * itself on the second.
 */
using UnityEngine;
using PelviRio;

public class PlusFiveVideoEvent : CitrusGameEvent {

}
public class PlusFiveVideoSkipEvent : CitrusGameEvent {

}
