// Stand-in of the OneSignal push SDK: a user id made once per install and kept in PlayerPrefs.
using System;
using UnityEngine;

public static class OneSignal
{
    public enum OSInFocusDisplayOption
    {
        Notification
    }

    private const string UserIdKey = "OneSignalUserId";

    public static OSInFocusDisplayOption inFocusDisplayType;

    public static Builder StartInit(string appId, Action<string> notificationOpened)
    {
        return new Builder();
    }

    /// <summary>
    /// The user id is null until EndInit has subscribed this install.
    /// </summary>
    public static PermissionSubscriptionState GetPermissionSubscriptionState()
    {
        string userId = PlayerPrefs.GetString(UserIdKey, string.Empty);
        return new PermissionSubscriptionState(userId.Length == 0 ? null : userId);
    }

    public class Builder
    {
        /// <summary>
        /// Subscribes this install: makes its user id the first time.
        /// </summary>
        public void EndInit()
        {
            if (PlayerPrefs.GetString(UserIdKey, string.Empty).Length == 0)
            {
                PlayerPrefs.SetString(UserIdKey, Guid.NewGuid().ToString());
            }
        }
    }

    public class PermissionSubscriptionState
    {
        public readonly SubscriptionStatus subscriptionStatus;

        public PermissionSubscriptionState(string userId)
        {
            subscriptionStatus = new SubscriptionStatus { userId = userId };
        }
    }

    public class SubscriptionStatus
    {
        public string userId;
    }
}
