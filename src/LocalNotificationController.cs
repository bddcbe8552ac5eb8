/*
 * Schedules local notifications through Unity's iOS NotificationServices. SetRetentionNotification
 * turns a day count into seconds. It then picks a platform-dependent localized title and a random
 * localized body from a fixed key list, and hands off to SetLocalNotification. That method drops
 * the None type and schedules an alert that fires the given number of seconds from now.
 * Registration and cancel-all are thin wrappers over the same service.
 */
using UnityEngine;
using UnityEngine.iOS;
using IxriDor.iOS;

public class LocalNotificationController : Singleton<LocalNotificationController> 
{
    public enum LocalNotificationType
    {
        None = -1,

        Retention1,
        Retention2,
        Retention3,

        General1,
        General2,
        General3,
        General4,
        General5,
    }

    /// <summary>
    /// These are localization keys, not display text; each is resolved through LocalizationModel,
    /// which returns the key itself when the table lacks it.
    /// </summary>
    private string[] funnyJokes =
        {"StartUpComment_8",
        "StartUpComment_13",
        "StartUpComment_45",
        "StartUpComment_47",
        "StartUpComment_110",
        "StartUpComment_121",
        "StartUpComment_126",
        "StartUpComment_130",
        "StartUpComment_132",
        "StartUpComment_149",
        "StartUpComment_157",
        "StartUpComment_158",
        "StartUpComment_161",
        "StartUpComment_165",
        "StartUpComment_176"};
    
    // -----------------------------------------------
    // ----------------------------------------
    // ---------- SET RETENTION
    // ----------------------------------------
    // -----------------------------------------------
    public void SetRetentionNotification(int days, LocalNotificationType type)
    {
        // Converts days to seconds: 3 days gives 3 × 86400 = 259200. The product is int, so it
        // overflows past about 24855 days.
        int waitTime = days * 24 * 60 * 60;
        // Non-iOS devices use the Android title key; iOS uses the swipe key.
        string title = GameModel.deviceType != DeviceType.iOS ? Singleton<LocalizationModel>.instance.GetLocalizedString ("NOTIFICATION_RETENTION_ANDROID_TITLE") : Singleton<LocalizationModel>.instance.GetLocalizedString("NOTIFICATION_RETENTION_IOS_SWIPE");
        // The integer Random.Range excludes its upper bound, so the index stays within 0 to 14 for
        // the 15 keys.
        string body = Singleton<LocalizationModel>.instance.GetLocalizedString(funnyJokes [Random.Range(0, funnyJokes.Length)]);

        SetLocalNotification(waitTime, title, body, type);
    }


    public void SetLocalNotification(int waitTime, string title, string body, LocalNotificationType type)
    {
        // The comparison uses the enum's underlying value, so only None (-1) is rejected.
        if (type < 0)
            return;

        if(GameModel.isTestMode)
        {
        }

        LocalNotification notification = new LocalNotification();
        // The fire time is local DateTime.Now plus waitTime seconds.
        notification.fireDate = System.DateTime.Now.AddSeconds(waitTime);
        notification.alertTitle = title;
        notification.alertBody = body;
        NotificationServices.ScheduleLocalNotification(notification);
    }

    public void ClearAllLocalNotifications ()
    {
        NotificationServices.CancelAllLocalNotifications();
    }

    public void RegisterLocalNotifications ()
    {
        // Requests permission for alerts, badges and sounds in a single combined flag value.
        NotificationServices.RegisterForNotifications(UnityEngine.iOS.NotificationType.Alert | UnityEngine.iOS.NotificationType.Badge | UnityEngine.iOS.NotificationType.Sound);
    }
}
