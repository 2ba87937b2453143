/*
 * A report whose constructor accepts only notifications, so the Notification property's cast of
 * Message cannot fail.
 */
using System;

namespace LaserTag.Edge.Client.Domain.Messages
{
    public sealed class NotificationReport : InMessageReport
    {
        public NotificationReport(InNotification notification, DateTime receivedAt) : base(notification, receivedAt) {}

        public InNotification Notification { get { return (InNotification)Message; } }
    }
}
