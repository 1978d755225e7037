/*
 * Contract for saving pending notifications and rebuilding them through a platform's factory.
 */
namespace QuariRen.Notifications
{
    using System.Collections.Generic;
    public interface IPendingNotificationsSerializer
    {
        void Serialize(IList<PendingNotification> notifications);
        IList<IGameNotification> Deserialize(IGameNotificationsPlatform platform);
    }
}
