namespace QuariRen.Notifications
{
    /// <summary>
    /// What a serializer needs of any platform: a new notification of the platform's type.
    /// </summary>
    public interface IGameNotificationsPlatform
    {
        IGameNotification CreateNotification();
    }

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
