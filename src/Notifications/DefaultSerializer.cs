/*
 * Saves pending notifications to a single binary file and reads them back as platform
 * notifications. Serialize writes a version byte, a record count, then a fixed sequence of fields
 * per record through BinaryBuffer. Deserialize reads them in that same sequence, so both methods
 * must change together whenever a field is added, removed or reordered.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace QuariRen.Notifications
{
    public class DefaultSerializer : IPendingNotificationsSerializer
    {
        /// <summary>
        /// Written as the first byte of every file; Deserialize reads it and ignores its value.
        /// </summary>
        private const byte Version = 0;
        private readonly string filename;

        public DefaultSerializer(string filename)
        {
            this.filename = filename;
        }

        public void Serialize(IList<PendingNotification> notifications)
        {
            BinaryBuffer buffer = new BinaryBuffer();

            // A null list is saved as zero records, so it reads back as an empty array, not null.
            var count = notifications?.Count ?? 0;
            buffer.WriteByte(Version);
            buffer.WriteInt(count);

            for (var i = 0; i < count; i++)
            {
                var n = notifications[i];

                buffer.WriteInt(n.UniqueId);
                // Times are stored as raw ticks, which drop the DateTimeKind; new DateTime(ticks)
                // on reading yields an Unspecified kind.
                buffer.WriteLong(n.TriggerTime.Ticks);
                buffer.WriteLong(n.DisplayTime.Ticks);

                buffer.WriteNullableString(n.Notification.Id);
                // Title and Body use the non-nullable write while the other text fields use the
                // nullable one; each read must match its write, or every later field of the record
                // is misread.
                buffer.WriteString(n.Notification.Title);
                buffer.WriteString(n.Notification.Body);
                buffer.WriteNullableString(n.Notification.SmallIcon);
                buffer.WriteNullableString(n.Notification.LargeIcon);
                buffer.WriteNullableInt(n.Notification.Badge);
                buffer.WriteNullableString(n.Notification.Group);
                buffer.WriteNullableString(n.Notification.Style);
                buffer.WriteNullableString(n.Notification.OrderInGroup);
                buffer.WriteNullableString(n.Notification.GroupSummary);
                buffer.WriteNullableLong(n.Notification.Timeout?.Ticks);
                buffer.WriteNullableString(n.Notification.Data);
                buffer.WriteNullableString(n.Notification.UserData);
            }

            File.WriteAllBytes(filename, buffer.ToArray());
        }

        public IList<IGameNotification> Deserialize(IGameNotificationsPlatform platform)
        {
            if (!File.Exists(filename))
            {
                // A missing file yields null, unlike a file saved with no notifications, which
                // yields an empty array.
                return null;
            }
            var buffer = new BinaryBuffer(File.ReadAllBytes(filename));
            buffer.ReadByte();
            var notifications = new IGameNotification[buffer.ReadInt()];
            for (var i = 0; i < notifications.Length; i++)
            {
                // UniqueId and TriggerTime have no place on a notification: its Id holds the same id.
                buffer.ReadInt();
                buffer.ReadLong();
                IGameNotification n = notifications[i] = platform.CreateNotification();
                // The stored DisplayTime, not TriggerTime, becomes the delivery time.
                n.DeliveryTime = new DateTime(buffer.ReadLong());
                n.Id = buffer.ReadNullableString();
                n.Title = buffer.ReadString();
                n.Body = buffer.ReadString();
                n.SmallIcon = buffer.ReadNullableString();
                n.LargeIcon = buffer.ReadNullableString();
                n.Badge = buffer.ReadNullableInt();
                n.Group = buffer.ReadNullableString();
                n.Style = buffer.ReadNullableString();
                n.OrderInGroup = buffer.ReadNullableString();
                n.GroupSummary = buffer.ReadNullableString();
                // A stored null timeout stays null; otherwise ticks turn back into a TimeSpan, so
                // 600000000 ticks give 60 seconds.
                n.Timeout = buffer.ReadNullableLong() is long ticks ? new TimeSpan(ticks) : null;
                n.Data = buffer.ReadNullableString();
                n.UserData = buffer.ReadNullableString();
            }
            return notifications;
        }
    }
}
