// Stand-in for the native local-notifications plugin (NativeNotification): nothing reaches the
// device; each scheduled notification is logged and kept in a list (one per id, a new one with the
// same id replaces it) until all are cancelled.
using System.Collections.Generic;
using UnityEngine;

public class NativeNotification
{
	static List<(int id, string title, string body, uint seconds)> scheduled;

	public static List<(int id, string title, string body, uint seconds)> Scheduled {
		get { return scheduled ?? (scheduled = new List<(int id, string title, string body, uint seconds)>()); }
	}

	public static void CreateNotification(int id, string smallIcon, string largeIcon, string title, string body, string ticker, bool autoCancel,
		Color color, bool vibrate, string sound, bool ongoing, uint seconds)
	{
		Debug.Log("NativeNotification: scheduled id " + id + " in " + seconds + " s: " + title + " - " + body);
		Scheduled.RemoveAll(n => n.id == id);
		Scheduled.Add((id, title, body, seconds));
	}

	public static void CancelAllScheduledNotifications()
	{
		Debug.Log("NativeNotification: cancelled " + Scheduled.Count + " scheduled notifications");
		Scheduled.Clear();
	}
}
