namespace QuariRen.Notifications
{
    /// <summary>
    /// The constraint ties creation, scheduling and retrieval to one notification type per
    /// platform.
    /// </summary>
    public interface IGameNotificationsPlatform<TNotificationType> : IGameNotificationsPlatform where TNotificationType : IGameNotification
    {
        TNotificationType CreateNotification();
        void ScheduleNotification(TNotificationType notification);
        TNotificationType GetLastNotification();
    }
}
