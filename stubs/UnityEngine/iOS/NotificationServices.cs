// Stand-in for the engine's local notification service of UnityEngine.iOS (NotificationServices,
// LocalNotification, NotificationType): nothing reaches a device; each call is recorded and printed to
// the engine log.
using System;
using System.Collections.Generic;

namespace UnityEngine.iOS
{
	[Flags]
	public enum NotificationType
	{
		None = 0,
		Badge = 1,
		Sound = 2,
		Alert = 4
	}

	public class LocalNotification
	{
		public DateTime fireDate;
		public string alertTitle;
		public string alertBody;
	}

	public static class NotificationServices
	{
		/// <summary>The notifications scheduled and not cancelled, in the order they came.</summary>
		public static readonly List<LocalNotification> scheduledLocalNotifications = new List<LocalNotification>();

		/// <summary>The kinds asked for by the last registration (None before any).</summary>
		public static NotificationType registeredTypes { get; private set; }

		public static void ScheduleLocalNotification(LocalNotification notification)
		{
			scheduledLocalNotifications.Add(notification);
			Debug.Log("local notification scheduled at " + notification.fireDate.ToString("yyyy-MM-dd HH:mm:ss") + ": " + notification.alertTitle + " / " + notification.alertBody);
		}

		public static void CancelAllLocalNotifications()
		{
			scheduledLocalNotifications.Clear();
			Debug.Log("local notifications cancelled");
		}

		public static void RegisterForNotifications(NotificationType notificationTypes)
		{
			registeredTypes = notificationTypes;
			Debug.Log("local notifications registered: " + notificationTypes);
		}
	}
}
