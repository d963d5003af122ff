// Stand-in of the SimpleAndroidNotifications plugin: the notification icons.
namespace Assets.SimpleAndroidNotifications
{
	public enum NotificationIcon
	{
		Heart
	}
}
