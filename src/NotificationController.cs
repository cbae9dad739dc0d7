/*
 * Schedules local reminder notifications through SimpleAndroidNotifications each time the object
 * wakes. Awake clears earlier ones and, depending on the current hour, books a 09:00 or 20:00
 * reminder for today, or both for tomorrow once it is evening. GameSendNotification turns each
 * reminder into a delayed notification with fixed sound, vibration, light and icons.
 */
using System;
using UnityEngine;
using Assets.SimpleAndroidNotifications;

public class NotificationController : MonoBehaviour
{
    /// <summary>
    /// Set to whichever instance woke most recently.
    /// </summary>
    public static NotificationController instance_Noti;

    /// <summary>
    /// Ids 1 and 2 are the morning and evening slots; strNoti_2 is the text for both of tomorrow's
    /// reminders.
    /// </summary>
    const int idNoti_1 = 1;
    const int idNoti_2 = 2;

    const string nameGame = "Love Pet";

    const string strNoti_0 = "Let's cross all the challenges and show your love to the beloved pets!";
    const string strNoti_1 = "Only few people in the world can pass all of Love Pet's challenges! Are you one of them?";
    const string strNoti_2 = "Let's come back to Love Pet to have relaxing moments and reward some cool gifts!";

    void Awake()
    {
        instance_Noti = this;
        // Cleared first so each launch starts from an empty schedule and books at most two
        // reminders.
        CancelAll();

        DateTime dateTime = System.DateTime.Now;
        Debug.Log("Push Notification Start");

        // Before 09:00 there is one reminder at 09:00 today; at 07:30 the delay is 5400 s.
        if (dateTime.Hour < 9)
        {
            double totalSpan = (new DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day, 9, 0, 0) - dateTime).TotalSeconds;
            // The cast drops fractional seconds from the delay.
            GameSendNotification(idNoti_1, (int)totalSpan, nameGame, strNoti_0);
        }
        else if (dateTime.Hour < 20)
        {
            // From 09:00 to 19:59 there is one reminder at 20:00 today; at 18:00 the delay is 7200
            // s.
            double totalSpan = (new DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day, 20, 0, 0) - dateTime).TotalSeconds;
            GameSendNotification(idNoti_2, (int)totalSpan, nameGame, strNoti_1);
        }
        else
        {
            // From 20:00 on, both reminders move to tomorrow; at 21:00 they fall 43200 s and 82800
            // s ahead.
            DateTime tomorrow = System.DateTime.Today.AddDays(1);

            double totalSpan = (new DateTime(tomorrow.Year, tomorrow.Month, tomorrow.Day, 9, 0, 0) - dateTime).TotalSeconds;
            GameSendNotification(idNoti_1, (int)totalSpan, nameGame, strNoti_2);

            double totalSpanEvening = (new DateTime(tomorrow.Year, tomorrow.Month, tomorrow.Day, 20, 0, 0) - dateTime).TotalSeconds;
            GameSendNotification(idNoti_2, (int)totalSpanEvening, nameGame, strNoti_2);
        }
    }

    /// <summary>
    /// Sends one notification after timeDelay seconds, titled strTitle with body strInfor. The
    /// ticker is always the game name, and the large icon refers to the resource named app_icon.
    /// </summary>
    public void GameSendNotification(int id = 1, int timeDelay = 5, string strTitle = "", string strInfor = "")
    {
        Debug.Log("Push_Notification_" + id + "_Title" + strTitle + "_Time = " + timeDelay);

        NotificationManager.SendCustom(new NotificationParams
        {
            Id = id,
            Delay = System.TimeSpan.FromSeconds(timeDelay),
            Title = strTitle,
            Message = strInfor,
            Ticker = nameGame,
            Sound = true,
            Vibrate = true,
            Light = true,
            SmallIcon = NotificationIcon.Star,
            SmallIconColor = new Color(0, 0.5f, 0),
            LargeIcon = "app_icon"
        });
    }

    /// <summary>
    /// Called by Awake before it books new reminders.
    /// </summary>
    public void CancelAll()
    {
        NotificationManager.CancelAll();
    }
}
