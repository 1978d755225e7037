using System.Collections.Generic;
using UnityEngine;

namespace QuariRen.Notifications
{
    public class DefaultSerializer : IPendingNotificationsSerializer
    {
        private const byte Version = 0;
        private readonly string filename;

        public void Serialize(IList<PendingNotification> notifications)
        {
            BinaryBuffer buffer = new BinaryBuffer();

            // A null list is written as a count of zero, so no entries follow.
            var count = notifications?.Count ?? 0;
            // Layout: version byte, int count, then each notification's fields in this fixed
            // order, which any reader must follow.
            buffer.WriteByte(Version);
            buffer.WriteInt(count);

            for (var i = 0; i < count; i++)
            {
                var n = notifications[i];

                buffer.WriteInt(n.UniqueId);
                // Times are stored as DateTime ticks, in 100 ns units.
                buffer.WriteLong(n.TriggerTime.Ticks);
                buffer.WriteLong(n.DisplayTime.Ticks);

                buffer.WriteNullableString(n.Notification.Id);
                // Title and Body use the plain string writer; the other text fields use the
                // nullable one.
                buffer.WriteString(n.Notification.Title);
                buffer.WriteString(n.Notification.Body);
                buffer.WriteNullableString(n.Notification.SmallIcon);
                buffer.WriteNullableString(n.Notification.LargeIcon);
                buffer.WriteNullableInt(n.Notification.Badge);
                buffer.WriteNullableString(n.Notification.Group);
                buffer.WriteNullableString(n.Notification.Style);
                buffer.WriteNullableString(n.Notification.OrderInGroup);
                buffer.WriteNullableString(n.Notification.GroupSummary);
                // A missing Timeout reaches the nullable writer as null.
                buffer.WriteNullableLong(n.Notification.Timeout?.Ticks);
                buffer.WriteNullableString(n.Notification.Data);
                buffer.WriteNullableString(n.Notification.UserData);
            }

        }

        public IList<IGameNotification> Deserialize(IGameNotificationsPlatform platform)
        {
            return null;
        }
    }
}
