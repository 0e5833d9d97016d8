// Stands in for VoxelBusters' Native Plugins (VoxelBusters.NativePlugins), the device's notification
// service: local notifications are recorded and printed, never shown; no notification ever arrives,
// so the events exist for the game to subscribe to but are not raised.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace VoxelBusters.NativePlugins
{
	public enum eNotificationRepeatInterval { NONE, MINUTE, HOUR, DAY, WEEK, MONTH, YEAR }

	public class CrossPlatformNotification
	{
		public class iOSSpecificProperties
		{
			public bool HasAction { get; set; }
			public string AlertAction { get; set; }
		}

		public class AndroidSpecificProperties
		{
			public string ContentTitle { get; set; }
			public string TickerText { get; set; }
			public string LargeIcon { get; set; }
		}

		public string AlertBody { get; set; }
		public DateTime FireDate { get; set; }
		public eNotificationRepeatInterval RepeatInterval { get; set; }
		public string SoundName { get; set; }
		public IDictionary UserInfo { get; set; }
		public iOSSpecificProperties iOSProperties { get; set; }
		public AndroidSpecificProperties AndroidProperties { get; set; }
	}

	public class NotificationService
	{
		public delegate void RegisterForRemoteNotificationCompletion(string deviceToken, string error);
		public delegate void NotificationResponse(CrossPlatformNotification notification);

		public static event RegisterForRemoteNotificationCompletion DidFinishRegisterForRemoteNotificationEvent;
		public static event NotificationResponse DidLaunchWithLocalNotificationEvent;
		public static event NotificationResponse DidLaunchWithRemoteNotificationEvent;
		public static event NotificationResponse DidReceiveLocalNotificationEvent;
		public static event NotificationResponse DidReceiveRemoteNotificationEvent;

		int lastId;

		/// <summary>Local notifications scheduled and not cancelled, by id.</summary>
		public readonly Dictionary<string, CrossPlatformNotification> Scheduled = new Dictionary<string, CrossPlatformNotification>();

		/// <summary>Clears notifications already shown (none are, here).</summary>
		public void ClearNotifications() { }

		public void CancelAllLocalNotification()
		{
			if (Scheduled.Count > 0) Debug.Log("Notifications: " + Scheduled.Count + " scheduled cancelled");
			Scheduled.Clear();
		}

		public string ScheduleLocalNotification(CrossPlatformNotification notification)
		{
			// Ids count 1, 2, 3 per service; an entry stays in Scheduled after its FireDate has
			// passed, until CancelAllLocalNotification, as nothing here ever delivers it.
			string id = (++lastId).ToString();
			Scheduled[id] = notification;
			int seconds = (int)Math.Round((notification.FireDate - DateTime.Now).TotalSeconds);
			string title = notification.AndroidProperties != null ? notification.AndroidProperties.ContentTitle + ": " : "";
			Debug.Log("Notifications: #" + id + " scheduled in " + seconds + " s (" + notification.FireDate.ToString("yyyy-MM-dd HH:mm:ss") + "): " + title + notification.AlertBody);
			return id;
		}
	}

	public static class NPBinding
	{
		static readonly NotificationService service = new NotificationService();

		public static NotificationService NotificationService { get { return service; } }
	}
}
