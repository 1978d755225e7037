namespace QuariRen.Notifications
{
    /// <summary>
    /// Pairs a notification with a flag saying whether it should be rescheduled.
    /// </summary>
    public class PendingNotification
    {
        public bool Reschedule;
        public readonly IGameNotification Notification;
    }
}
