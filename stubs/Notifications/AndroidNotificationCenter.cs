// Stand-in for Unity Mobile Notifications (Android): keeps scheduled notifications in a list and delivers each when its time passes.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Unity.Notifications.Android
{
    public enum Importance
    {
        None,
        Low,
        Default,
        High
    }

    public enum NotificationStatus
    {
        Unknown,
        Scheduled,
        Delivered
    }

    public class AndroidNotification
    {
        public string Title;
        public string Text;
        public string SmallIcon;
        public string LargeIcon;
        public DateTime FireTime;
        public int Number;
        public string Group;
        public bool GroupSummary;
        public string SortKey;
        public string IntentData;
        public bool ShouldAutoCancel;

        public AndroidNotification()
        {
        }

        public AndroidNotification(string title, string text, DateTime fireTime)
        {
            Title = title;
            Text = text;
            FireTime = fireTime;
        }
    }

    public class AndroidNotificationChannel
    {
        public string Id;
        public string Name;
        public string Description;
        public Importance Importance;

        public AndroidNotificationChannel()
        {
        }

        public AndroidNotificationChannel(string id, string name, string description, Importance importance)
        {
            Id = id;
            Name = name;
            Description = description;
            Importance = importance;
        }
    }

    public class AndroidNotificationIntentData
    {
        public int Id { get; }
        public string Channel { get; }
        public AndroidNotification Notification { get; }

        public AndroidNotificationIntentData(int id, string channel, AndroidNotification notification)
        {
            Id = id;
            Channel = channel;
            Notification = notification;
        }
    }

    public static class AndroidNotificationCenter
    {
        public delegate void NotificationReceivedCallback(AndroidNotificationIntentData data);

        public static event NotificationReceivedCallback OnNotificationReceived;

        // The user's "allow notifications" switch; when off, due notifications are dropped, not shown.
        public static bool NotificationsEnabled { get; set; } = true;

        private static readonly Dictionary<string, AndroidNotificationChannel> channels = new Dictionary<string, AndroidNotificationChannel>();
        private static readonly List<AndroidNotificationIntentData> scheduled = new List<AndroidNotificationIntentData>();
        private static readonly HashSet<int> delivered = new HashSet<int>();
        private static int nextId = 1;

        public static bool Initialize()
        {
            Host.Frame -= DeliverDue;
            Host.Frame += DeliverDue;
            return true;
        }

        public static void RegisterNotificationChannel(AndroidNotificationChannel channel)
        {
            channels[channel.Id] = channel;
        }

        public static AndroidNotificationChannel GetNotificationChannel(string channelId)
        {
            return channels.TryGetValue(channelId, out AndroidNotificationChannel channel) ? channel : null;
        }

        public static int SendNotification(AndroidNotification notification, string channelId)
        {
            int id = nextId;
            SendNotificationWithExplicitID(notification, channelId, id);
            return id;
        }

        public static void SendNotificationWithExplicitID(AndroidNotification notification, string channelId, int id)
        {
            Initialize();
            CancelNotification(id);
            nextId = Math.Max(nextId, id + 1);
            scheduled.Add(new AndroidNotificationIntentData(id, channelId, notification));
        }

        public static void CancelNotification(int id)
        {
            scheduled.RemoveAll(n => n.Id == id);
            delivered.Remove(id);
        }

        public static void CancelAllScheduledNotifications()
        {
            scheduled.Clear();
        }

        public static void CancelAllDisplayedNotifications()
        {
            delivered.Clear();
        }

        public static NotificationStatus CheckScheduledNotificationStatus(int id)
        {
            if (scheduled.Any(n => n.Id == id))
            {
                return NotificationStatus.Scheduled;
            }
            return delivered.Contains(id) ? NotificationStatus.Delivered : NotificationStatus.Unknown;
        }

        /// <summary>
        /// Runs once per Host frame after Initialize, so notifications fall due only while frames
        /// run, judged by Host.Now; on Android the system shows them even while the app is closed,
        /// and OnNotificationReceived is raised only for those that arrive while the app is
        /// running.
        /// </summary>
        private static void DeliverDue()
        {
            foreach (AndroidNotificationIntentData data in scheduled.Where(n => n.Notification.FireTime <= Host.Now).OrderBy(n => n.Notification.FireTime).ToList())
            {
                scheduled.Remove(data);
                // As on Android 8+, a notification is shown only on a registered channel and when the user allows it.
                if (!NotificationsEnabled || !channels.TryGetValue(data.Channel ?? "", out AndroidNotificationChannel channel) || channel.Importance == Importance.None)
                {
                    Debug.Log($"[Notifications] dropped {data.Notification.Title}");
                    continue;
                }
                delivered.Add(data.Id);
                Debug.Log($"[Notifications] delivered {data.Notification.Title}");
                OnNotificationReceived?.Invoke(data);
            }
        }
    }
}
