// Stand-in for the SelbeRix local-notification service: no OS notifications here. Scheduled
// notifications are kept in a list that can be read back.
using System.Collections.Generic;
using UnityEngine;

namespace SelbeRix.Notification
{
    public static class LocalNotifyServices
    {
        private static ILocalNotifyDelegate s_delegate;
        private static readonly List<LocalNotification> s_notifications = new List<LocalNotification>();

        /// <summary>
        /// The scheduled notifications, in the order they were added.
        /// </summary>
        public static List<LocalNotification> Notifications
        {
            get { return s_notifications; }
        }

        /// <summary>
        /// The last value given to SetEnable (1 = on, -1 = off).
        /// </summary>
        public static int EnableState { get; private set; } = 1;

        public static void Init(ILocalNotifyDelegate notifyDelegate)
        {
            s_delegate = notifyDelegate;
        }

        /// <summary>
        /// A notification with the id of one already scheduled replaces it.
        /// </summary>
        public static void AddNotification(string title, string content, string ticker, string content2, int day, int day2, int hour, int minute, NotifyRepeatMode repeatMode, string id)
        {
            s_notifications.RemoveAll(n => n.id == id);
            s_notifications.Add(new LocalNotification
            {
                title = title, content = content, ticker = ticker, content2 = content2,
                day = day, day2 = day2, hour = hour, minute = minute, repeatMode = repeatMode, id = id
            });
        }

        public static void RegisterLocal()
        {
            Debug.Log("[Notify] register local notifications");
        }

        public static void SetEnable(int enable)
        {
            EnableState = enable;
        }
    }

    /// <summary>
    /// One scheduled notification, as given to AddNotification.
    /// </summary>
    public class LocalNotification
    {
        public string title;
        public string content;
        public string ticker;
        public string content2;
        public int day;
        public int day2;
        public int hour;
        public int minute;
        public NotifyRepeatMode repeatMode;
        public string id;
    }

    public enum NotifyRepeatMode
    {
        Day
    }

    /// <summary>
    /// The game's side of the notification service (implemented by GameNotificationMgr).
    /// </summary>
    public interface ILocalNotifyDelegate
    {
        void OpenViaNotify(string notifySource, bool isResume);
        int LocalNotifyEnabled { get; }
        int[] AllNotifyId { get; }
    }
}
