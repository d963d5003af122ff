// Stand-in of the SimpleAndroidNotifications plugin: keeps the notifications it is given, as a device would.
using System.Collections.Generic;

namespace Assets.SimpleAndroidNotifications
{
	public static class NotificationManager
	{
		/// <summary>
		/// Notifications scheduled so far, in order.
		/// </summary>
		public static List<NotificationParams> Sent { get; } = new List<NotificationParams>();

		public static void SendCustom(NotificationParams notificationParams)
		{
			Sent.Add(notificationParams);
		}
	}
}
