// Stand-in of the Android local-notification plug-in: notifications are recorded in static lists (scheduled, cancelled ids); nothing is shown.
using System.Collections.Generic;
using UnityEngine;

public class LocalNotification
{
	public enum NotificationExecuteMode
	{
		Inexact,
		Exact,
		ExactAndAllowWhileIdle,
	}

	/// <summary>A notification as it was scheduled; repeatMs is 0 for one that fires once.</summary>
	public class Scheduled
	{
		public int id;
		public long delayMs;
		public long repeatMs;
		public string title;
		public string message;
		public Color32 bgColor;
		public bool sound;
		public bool vibrate;
		public bool lights;
		public string bigIcon;
		public NotificationExecuteMode executeMode;
	}

	static readonly List<Scheduled> scheduled = new List<Scheduled>();
	static readonly List<int> cancelled = new List<int>();

	/// <summary>The notifications scheduled and not cancelled, in the order they were sent.</summary>
	public static IReadOnlyList<Scheduled> ScheduledNotifications
	{
		get { return scheduled; }
	}

	/// <summary>Every id passed to CancelNotification, in order.</summary>
	public static IReadOnlyList<int> CancelledIds
	{
		get { return cancelled; }
	}

	public static void SendNotification(int id, long delayMs, string title, string message, Color32 bgColor, bool sound = true, bool vibrate = true, bool lights = true, string bigIcon = "", NotificationExecuteMode executeMode = NotificationExecuteMode.Inexact)
	{
		Schedule(new Scheduled { id = id, delayMs = delayMs, title = title, message = message, bgColor = bgColor, sound = sound, vibrate = vibrate, lights = lights, bigIcon = bigIcon, executeMode = executeMode });
	}

	public static void SendRepeatingNotification(int id, long delayMs, long repeatMs, string title, string message, Color32 bgColor, bool sound = true, bool vibrate = true, bool lights = true, string bigIcon = "")
	{
		Schedule(new Scheduled { id = id, delayMs = delayMs, repeatMs = repeatMs, title = title, message = message, bgColor = bgColor, sound = sound, vibrate = vibrate, lights = lights, bigIcon = bigIcon });
	}

	/// <summary>Removes the scheduled notification with that id (if any) and records the id.</summary>
	public static void CancelNotification(int id)
	{
		scheduled.RemoveAll(n => n.id == id);
		cancelled.Add(id);
	}

	/// <summary>Clears shown notifications; none are ever shown, so nothing changes.</summary>
	public static void ClearNotifications()
	{
	}

	static void Schedule(Scheduled notification)
	{
		scheduled.RemoveAll(n => n.id == notification.id);
		scheduled.Add(notification);
	}
}
