/*
 * Checks the local-notification path. It tests how the gateway's list of days becomes scheduled
 * reminders and the binary save-and-load round trip of Android notifications. It also tests that
 * reminders flagged for rescheduling are reloaded after a restart, and that a due reminder is
 * delivered to the gateway. The gateway and the notification manager are reached as components on
 * the object named NotificationGateway, and private state is written with Set and read through
 * reflection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using QuariRen.Example;
using QuariRen.Notifications;
using QuariRen.Notifications.Android;
using QuariRen.Stick;
using UnityEngine;
using Xunit;

namespace QuariRen.Tests
{
    public class NotificationTests : GameTest
    {
        /// <summary>
        /// The gateway object carries both NotificationGateway and LocalNotificationsManager, and
        /// this helper fetches either one.
        /// </summary>
        static T Gateway<T>() where T : Component => Host.Find("NotificationGateway").GetComponent<T>();

        [Fact]
        public void TheDaysAboveTwoAreScheduledAnHourPastTheDayWithATranslatedReminder()
        {
            Scene.Build();
            // The day list is set before the first frame runs. Of -1, 0, 2, 2.5, 10 and 100, only
            // 2.5, 10 and 100 are expected to be scheduled, so a value of exactly two is left out.
            Gateway<NotificationGateway>().Set("notificationDays", new List<float> { -1, 0, 2, 2.5f, 10, 100 });
            DateTime start = DateTime.Now;
            Host.Run(Host.FrameTime);
            List<PendingNotification> pending = Gateway<LocalNotificationsManager>().PendingNotifications;
            // Each value is the hours to the display time, less one, over 24. For example, 2.5
            // days plus an hour is 61 hours, and (61 - 1) / 24 = 2.5. Rounding the hours absorbs
            // the time between start and the first frame.
            Assert.Equal(new[] { 2.5, 10, 100 }, pending.Select(p => Math.Round((p.DisplayTime - start).TotalHours - 1) / 24));
            // Each reminder is flagged for rescheduling and has a badge of 1. Its title comes from
            // the first five entries of the title table and its body from the first four entries
            // of the body table.
            Assert.All(pending, p => Assert.True(p.Reschedule && p.Notification.Badge == 1
                && Strings.NotificationTitles[..5].Contains(p.Notification.Title) && Strings.NotificationBodies[..4].Contains(p.Notification.Body)));
        }

        [Fact]
        public void ASavedNotificationReadsBackWithEveryField()
        {
            var full = new AndroidGameNotification
            {
                Id = "7", Title = "t", Body = "b", SmallIcon = "s", LargeIcon = "l", Badge = 3, Group = "g", Style = "st", OrderInGroup = "o",
                GroupSummary = "gs", Timeout = TimeSpan.FromMinutes(5), Data = "d", UserData = "u", DeliveryTime = new DateTime(2026, 12, 16, 10, 0, 0)
            };
            // A notification with empty strings and no other fields set checks that unset values
            // also survive the round trip.
            var empty = new AndroidGameNotification { Title = "", Body = "" };
            var serializer = new DefaultSerializer(Path.Combine(Application.persistentDataPath, "n.bin"));
            serializer.Serialize(new[] { new PendingNotification(full, true), new PendingNotification(empty, false) });
            // Setting strict to true also fails on extra or missing members, so every field must
            // read back exactly.
            Assert.Equivalent(new[] { full, empty }, serializer.Deserialize(new AndroidNotificationsPlatform()), strict: true);
        }

        [Fact]
        public void RemindersToRescheduleAreScheduledAgainAfterARestart()
        {
            Scene.Build();
            Host.Run(Host.FrameTime);
            Gateway<LocalNotificationsManager>().SendNotification("Once", "b", DateTime.Now.AddDays(5));
            string[] ids = Gateway<LocalNotificationsManager>().PendingNotifications.Where(p => p.Reschedule).Select(p => p.Notification.Id).ToArray();
            // After a restart and rebuild, the pending list must hold exactly the ids that were
            // flagged for rescheduling, in the same order.
            Restart();
            Scene.Build();
            Assert.Equal(ids, Gateway<LocalNotificationsManager>().PendingNotifications.Select(p => p.Notification.Id));
        }

        [Fact]
        public void AReminderDueIsDeliveredToTheGatewaysHandler()
        {
            Scene.Build();
            Host.Run(Host.FrameTime);
            var manager = Gateway<LocalNotificationsManager>();
            IGameNotification first = manager.PendingNotifications[0].Notification, delivered = null;
            manager.NotificationDelivered += n => delivered = n;
            // The clock jumps three days and 3660 seconds, and the single frame that follows lets
            // the manager process the reminders now due.
            Host.Skip(TimeSpan.FromDays(3).TotalSeconds + 3660);
            Host.Run(Host.FrameTime);
            Assert.Same(first, delivered);
            Assert.Single(manager.PendingNotifications);
            // The event's private backing field is read by reflection to confirm that the gateway
            // has subscribed itself as a handler.
            var handlers = (Delegate)typeof(LocalNotificationsManager).GetField("NotificationDelivered", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(manager);
            Assert.Contains(handlers.GetInvocationList(), h => ReferenceEquals(h.Target, Gateway<NotificationGateway>()));
        }
    }
}
