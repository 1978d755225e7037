/*
 * Unity component that owns the Android platform and a DefaultSerializer over a file in
 * persistentDataPath. Awake creates both, reloads the saved notifications and schedules again,
 * marked for rescheduling, each one whose delivery time is still ahead. SendNotification builds a
 * notification and passes it to Schedule, which sends it, records it as pending and rewrites the
 * file. When the platform reports a delivery, the matching pending entry is dropped, the file is
 * rewritten and NotificationDelivered is raised.
 */
using System;
using System.Collections.Generic;
using System.IO;
using QuariRen.Notifications.Android;
using UnityEngine;

namespace QuariRen.Notifications
{
    /// <summary>
    /// Sends notifications through the platform and keeps the pending ones. Those to reschedule are
    /// saved and, at start, the ones still to come are scheduled again.
    /// </summary>
    public class LocalNotificationsManager : MonoBehaviour
    {
        private const string FileName = "notifications.bin";

        public readonly List<PendingNotification> PendingNotifications = new List<PendingNotification>();
        private AndroidNotificationsPlatform platform;
        private IPendingNotificationsSerializer serializer;

        public event Action<IGameNotification> NotificationDelivered;

        private void Awake()
        {
            platform = new AndroidNotificationsPlatform();
            platform.NotificationReceived += OnNotificationReceived;
            serializer = new DefaultSerializer(Path.Combine(Application.persistentDataPath, FileName));
            // A null result counts as having no saved notifications.
            foreach (IGameNotification notification in serializer.Deserialize(platform) ?? new IGameNotification[0])
            {
                // Past notifications are never added to PendingNotifications, so the next Save
                // leaves them out of the file.
                if (notification.DeliveryTime > DateTime.Now)
                {
                    // Passing true keeps them in the saved set; their saved Id makes the platform
                    // send them with that explicit id.
                    Schedule(notification, true);
                }
            }
        }

        public void SendNotification(string title, string body, DateTime deliveryTime, int? badgeNumber = null, bool reschedule = false, string channelId = null, string smallIcon = null, string largeIcon = null)
        {
            AndroidGameNotification notification = platform.CreateNotification();
            notification.Title = title;
            notification.Body = body;
            notification.DeliveryTime = deliveryTime;
            notification.Badge = badgeNumber;
            notification.Channel = channelId;
            notification.SmallIcon = smallIcon;
            notification.LargeIcon = largeIcon;
            Schedule(notification, reschedule);
        }

        private void Schedule(IGameNotification notification, bool reschedule)
        {
            // Only AndroidGameNotification is accepted; any other type throws here. Sending comes
            // first so the Id is set before the entry is recorded and saved.
            platform.ScheduleNotification((AndroidGameNotification)notification);
            PendingNotifications.Add(new PendingNotification(notification, reschedule));
            Save();
        }

        private void Save()
        {
            // Rewrites the file with only the entries marked for rescheduling.
            serializer.Serialize(PendingNotifications.FindAll(p => p.Reschedule));
        }

        private void OnNotificationReceived(IGameNotification notification)
        {
            // Matched by reference; this works because the platform raises the same object it
            // scheduled.
            PendingNotifications.RemoveAll(p => p.Notification == notification);
            Save();
            NotificationDelivered?.Invoke(notification);
        }
    }
}
