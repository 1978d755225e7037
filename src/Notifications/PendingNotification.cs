using System;

namespace QuariRen.Notifications
{
    /// <summary>
    /// Pairs a notification with a flag saying whether it should be rescheduled.
    /// </summary>
    public class PendingNotification
    {
        public bool Reschedule;
        public readonly IGameNotification Notification;
        // When it was scheduled; it shows at DisplayTime.
        public DateTime TriggerTime = DateTime.Now;

        public PendingNotification(IGameNotification notification, bool reschedule)
        {
            Notification = notification;
            Reschedule = reschedule;
        }

        // The platform's number for it, 0 while it has none.
        public int UniqueId => int.TryParse(Notification.Id, out int id) ? id : 0;
        public DateTime DisplayTime => Notification.DeliveryTime;
    }
}
