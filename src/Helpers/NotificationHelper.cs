/*
 * Registers the device with OneSignal, reports login and logout to a game server, and seeds energy
 * and daily bonus timers from the server's reply. Start runs as a coroutine: it posts
 * "game.userLogin" with the OneSignal user id, waits for the answer, parses it into RequestResult
 * and hands time_diff to EnergyHelper and EveryDayBonus. OnDisable and losing application focus
 * both post "game.userLogout" with the same id without waiting for a reply. ScheduleCustom builds
 * a local Android notification through SimpleAndroidNotifications.
 */
using System;
using System.Collections;
using Assets.SimpleAndroidNotifications;
using Serialized;
using UnityEngine;
using UnityEngine.Networking;
using NotificationManager = Assets.SimpleAndroidNotifications.NotificationManager;

namespace Helpers
{
    public class NotificationHelper : MonoBehaviour
    {
        public static NotificationHelper Instance { get; private set; }
        private string _oneSignalUserId;
        [SerializeField]
        private string _notificationServerURL = "http://203.0.113.10:8088/rafting_api/api.php";

        IEnumerator Start()
        {
            // Instance is assigned in Start rather than Awake, so it stays null for any code that
            // reads it earlier in the same frame.
            Instance = this;
            OneSignal.StartInit("ONESIGNAL_APP_ID", null).EndInit();
            // A missing user id is sent as an empty string.
            _oneSignalUserId = OneSignal.GetPermissionSubscriptionState().subscriptionStatus.userId ?? string.Empty;
            OneSignal.inFocusDisplayType = OneSignal.OSInFocusDisplayOption.Notification;

            UnityWebRequest request = UnityWebRequest.Post(_notificationServerURL, new System.Collections.Generic.Dictionary<string, string>()
            {
                { "method", "game.userLogin" },
                { "user_onesignal_id", _oneSignalUserId },
            });

            request.chunkedTransfer = false;
            yield return request.SendWebRequest();
            
            string data = request.downloadHandler.text;
            // An empty body ends the coroutine here, leaving energy and the daily bonus
            // uninitialized.
            if (data.Length == 0)
            {
                yield break;
            }

            var result = JsonUtility.FromJson<RequestResult>(data);

            Debug.Log("_oneSignalUserId " + _oneSignalUserId + " time_diff " + result.data.time_diff);
            
            // Both coroutines run on this component, so they stop if this object is disabled or
            // destroyed.
            StartCoroutine(EnergyHelper.Instance.InitEnergy(result.data.time_diff));
            StartCoroutine(EveryDayBonus.Instance.InitEveryDayBonus(result.data.time_diff));
        }

        private void ScheduleCustom(int dellay, string header, string message, bool sound, bool vibrate, NotificationIcon icon)
        {
            var notificationParams = new NotificationParams
            {
                Id = UnityEngine.Random.Range(0, int.MaxValue),
                Delay = TimeSpan.FromSeconds(dellay),
                Title = header,
                Message = message,
                Ticker = string.Empty,
                Sound = sound,
                Vibrate = vibrate,
                Light = true,
                SmallIcon = icon,
                SmallIconColor = new Color(1F,1F,1F),
                LargeIcon = "app_icon"
            };

            NotificationManager.SendCustom(notificationParams);
        }

        void OnDisable()
        {
            Debug.Log("Send Web Request userLogout");
            UnityWebRequest request = UnityWebRequest.Post(_notificationServerURL, new System.Collections.Generic.Dictionary<string, string>()
            {
                { "method", "game.userLogout" },
                { "user_onesignal_id", _oneSignalUserId },
            });
            request.chunkedTransfer = false;
            request.SendWebRequest();
        }

        private void OnApplicationFocus(bool focus)
        {
            if (focus == false)
            {
                UnityWebRequest request = UnityWebRequest.Post(_notificationServerURL, new System.Collections.Generic.Dictionary<string, string>()
                {
                    { "method", "game.userLogout" },
                    { "user_onesignal_id", _oneSignalUserId },
                });
                request.chunkedTransfer = false;
                request.SendWebRequest();
            }
        }
    }
}
