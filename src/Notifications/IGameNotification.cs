using System;

namespace QuariRen.Notifications
{
    /// <summary>
    /// A notification of one platform: the fields the serializer keeps, plus the channel and the
    /// delivery time that scheduling needs.
    /// </summary>
    public interface IGameNotification
    {
        string Id { get; set; }
        string Title { get; set; }
        string Body { get; set; }
        string SmallIcon { get; set; }
        string LargeIcon { get; set; }
        int? Badge { get; set; }
        string Group { get; set; }
        string Style { get; set; }
        string OrderInGroup { get; set; }
        string GroupSummary { get; set; }
        TimeSpan? Timeout { get; set; }
        string Data { get; set; }
        string UserData { get; set; }
        string Channel { get; set; }
        DateTime DeliveryTime { get; set; }
    }
}
