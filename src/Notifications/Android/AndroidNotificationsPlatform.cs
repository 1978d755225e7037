/*
 * Turns AndroidGameNotification objects into Android notifications: it registers each one's
 * channel and sends it with an id, then keeps the sent object under that id. The constructor
 * subscribes to the notification center's received callback. A received id is matched back to the
 * same object and raised through NotificationReceived, which LocalNotificationsManager listens to.
 */
using System;
using System.Collections.Generic;
using Unity.Notifications.Android;

namespace QuariRen.Notifications.Android
{
    /// <summary>
    /// Schedules notifications with the Android notification center (on their channel, registered
    /// here) and reports the ones it delivers. A scheduled notification's Id is its Android id.
    /// </summary>
    public class AndroidNotificationsPlatform : IGameNotificationsPlatform<AndroidGameNotification>
    {
        public const string DefaultChannelId = "notification_channel";

        /// <summary>
        /// Keyed by Android id. Sending again with an id already present replaces its entry.
        /// Receipt removes the entry, so each notification is reported at most once.
        /// </summary>
        private readonly Dictionary<int, AndroidGameNotification> scheduled = new Dictionary<int, AndroidGameNotification>();
        private AndroidGameNotification lastNotification;

        public event Action<IGameNotification> NotificationReceived;

        public AndroidNotificationsPlatform()
        {
            AndroidNotificationCenter.OnNotificationReceived += OnNotificationReceived;
        }

        public AndroidGameNotification CreateNotification()
        {
            return new AndroidGameNotification();
        }

        IGameNotification IGameNotificationsPlatform.CreateNotification()
        {
            return CreateNotification();
        }

        public void ScheduleNotification(AndroidGameNotification notification)
        {
            string channel = notification.Channel ?? DefaultChannelId;
            // Registered before every send so that a custom Channel exists when the notification
            // goes out on it. The channel string is used as both its id and its name.
            AndroidNotificationCenter.RegisterNotificationChannel(new AndroidNotificationChannel(channel, channel, "", Importance.Default));
            var android = new AndroidNotification(notification.Title, notification.Body, notification.DeliveryTime)
            {
                SmallIcon = notification.SmallIcon, LargeIcon = notification.LargeIcon, Number = notification.Badge ?? 0,
                Group = notification.Group, SortKey = notification.OrderInGroup, IntentData = notification.Data
            };
            // With no Id, the center picks one and it is written back; for example, an id of 5
            // becomes "5". A non-numeric Id makes int.Parse throw before anything is sent.
            if (notification.Id == null)
            {
                notification.Id = AndroidNotificationCenter.SendNotification(android, channel).ToString();
            }
            else
            {
                AndroidNotificationCenter.SendNotificationWithExplicitID(android, channel, int.Parse(notification.Id));
            }
            // Stored under the parsed int so that OnNotificationReceived can find it by data.Id.
            scheduled[int.Parse(notification.Id)] = notification;
        }

        // The last notification delivered while the app runs.
        public AndroidGameNotification GetLastNotification()
        {
            return lastNotification;
        }

        private void OnNotificationReceived(AndroidNotificationIntentData data)
        {
            // Remove both looks the id up and drops it. Ids this instance never scheduled are
            // ignored.
            if (scheduled.Remove(data.Id, out AndroidGameNotification notification))
            {
                // Set before the event fires, so handlers that call GetLastNotification already
                // see this notification.
                lastNotification = notification;
                NotificationReceived?.Invoke(notification);
            }
        }
    }
}
