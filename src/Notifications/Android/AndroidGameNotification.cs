/*
 * Plain property bag that LocalNotificationsManager fills and AndroidNotificationsPlatform turns
 * into an Android notification.
 */
using System;

namespace QuariRen.Notifications.Android
{
    /// <summary>
    /// The Android platform's notification: the fields that AndroidNotificationsPlatform schedules.
    /// </summary>
    public class AndroidGameNotification : IGameNotification
    {
        /// <summary>
        /// Null until scheduled, when the platform stores the Android id here as a decimal string;
        /// when set beforehand it must parse as an int.
        /// </summary>
        public string Id { get; set; }
        public string Title { get; set; }
        public string Body { get; set; }
        public string SmallIcon { get; set; }
        public string LargeIcon { get; set; }
        /// <summary>
        /// Null is sent to Android as a Number of 0.
        /// </summary>
        public int? Badge { get; set; }
        public string Group { get; set; }
        public string Style { get; set; }
        /// <summary>
        /// Sent as the Android notification's SortKey.
        /// </summary>
        public string OrderInGroup { get; set; }
        public string GroupSummary { get; set; }
        public TimeSpan? Timeout { get; set; }
        public string Data { get; set; }
        public string UserData { get; set; }
        /// <summary>
        /// Null means AndroidNotificationsPlatform.DefaultChannelId.
        /// </summary>
        public string Channel { get; set; }
        public DateTime DeliveryTime { get; set; }
    }
}
