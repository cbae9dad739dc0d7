// Stand-in for Simple Android Notifications (Assets.SimpleAndroidNotifications): scheduled notifications are recorded and printed.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public enum NotificationIcon
    {
        Bell,
        Clock,
        Heart,
        Star
    }

    public class NotificationParams
    {
        public int Id;
        public TimeSpan Delay;
        public string Title;
        public string Message;
        public string Ticker;
        public bool Sound;
        public bool Vibrate;
        public bool Light;
        public NotificationIcon SmallIcon;
        public Color SmallIconColor;
        public string LargeIcon;
    }

    public static class NotificationManager
    {
        /// <summary>The notifications now scheduled, for tests to read.</summary>
        public static readonly List<NotificationParams> Scheduled = new List<NotificationParams>();

        /// <summary>Schedules the notification; one with the same id is replaced.</summary>
        public static void SendCustom(NotificationParams notificationParams)
        {
            Scheduled.RemoveAll(n => n.Id == notificationParams.Id);
            Scheduled.Add(notificationParams);
            Debug.Log("[Notification] " + notificationParams.Title + " in " + notificationParams.Delay + ": " + notificationParams.Message);
        }

        public static void CancelAll()
        {
            Scheduled.Clear();
            Debug.Log("[Notification] all cancelled");
        }
    }
}
