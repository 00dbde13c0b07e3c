/*
 * Empty event types with no data; listeners tell them apart only by type.
 */
using PelviRio;

public class AchievementCloseEvent : CitrusGameEvent
{
}

public class AchievementUpdateEvent : CitrusGameEvent
{
}

public class FireWorkEvent : CitrusGameEvent
{
}
