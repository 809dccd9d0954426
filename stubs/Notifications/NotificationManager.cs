// Stand-in for Simple Android Notifications (Assets.SimpleAndroidNotifications.NotificationManager,
// NotificationIcon): there is no Android here. Each notification sent is recorded in Sent and kept in Pending
// until CancelAll; CancelAllCount counts the cancellations.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications {
	public enum NotificationIcon { Message }

	public class NotificationParams {
		public int Id;
		public TimeSpan Delay;
		public string Message;
	}

	public static class NotificationManager {
		public static readonly List<NotificationParams> Sent = new List<NotificationParams>();
		public static readonly List<NotificationParams> Pending = new List<NotificationParams>();
		public static int CancelAllCount;
		static int lastId;

		// Returns the notification's id.
		public static int SendWithAppIcon(TimeSpan delay, string title, string message, Color smallIconColor, NotificationIcon smallIcon, bool flag) {
			NotificationParams p = new NotificationParams { Id = ++lastId, Delay = delay, Message = message };
			Sent.Add(p);
			Pending.Add(p);
			return p.Id;
		}

		public static void CancelAll() {
			Pending.Clear();
			CancelAllCount++;
		}

		public static void Reset() {
			Sent.Clear();
			Pending.Clear();
			CancelAllCount = 0;
		}
	}
}
