using UnityEngine;
using TimeSpan = System.TimeSpan;

namespace Assets.SimpleAndroidNotifications
{
	/// <summary>
	/// Notification params.
	/// </summary>
	public class NotificationParams
	{
		/// <summary>
		/// Id of notification. If there is a pending notification with such id, the notification will be updated. Use id to cancel notification.
		/// </summary>
		public int Id;

		/// <summary>
		/// Delay before notification will appear in status bar.
		/// </summary>
		public TimeSpan Delay;

		/// <summary>
		/// Big title. Usually is displayed above message. Applications name is used if title is not set.
		/// </summary>
		public string Title;

		/// <summary>
		/// Notification message.
		/// </summary>
		public string Message;

		/// <summary>
		/// Ticker. When notification is created (at delay), ticker is immediately displayed on top of the screen for a few seconds. If ticker is not set, message will be used instead.
		/// </summary>
		public string Ticker;

		/// <summary>
		/// Small notification icon.
		/// </summary>
		public NotificationIcon SmallIcon;

		/// <summary>
		/// Small icon color.
		/// </summary>
		public Color SmallIconColor;

		/// <summary>
		/// Large icon which is displayed on the left side of notification. Could be remote url starting with http.
		/// </summary>
		public string LargeIcon;

		/// <summary>
		/// Play sound.
		/// </summary>
		public bool Sound = true;

		/// <summary>
		/// Vibrate.
		/// </summary>
		public bool Vibrate = true;

		/// <summary>
		/// Use light.
		/// </summary>
		public bool Light = true;
	}
}
