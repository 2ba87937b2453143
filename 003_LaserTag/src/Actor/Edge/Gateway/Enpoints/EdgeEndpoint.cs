/*
 * Base class for endpoints that turn edge client notifications into MessageReport events.
 * Subclasses pass NotificationReport objects to OnNotificationReceived. Only ActorInNotification
 * payloads go through, wrapped with their receive time; all others are dropped without notice.
 */
using System;
using LaserTag.Actor.Edge.Domain;
using LaserTag.Edge.Client.Domain.Actor.Messages.In.Notifications.Core;
using LaserTag.Edge.Client.Domain.Messages;
using SyroLio.Core;

namespace LaserTag.Actor.Edge.Gateway.Enpoints
{

    public abstract class EdgeEndpoint : MonoScheduledBehaviour
    {
        public event Action<MessageReport<ActorInNotification>> NotificationReceived;

        protected EdgeEndpoint()
        {
        }

        protected override void Start()
        {
            base.Start();

            // Renames the GameObject to the concrete type, such as WiFiEdgeEndpoint.
            gameObject.name = GetType().Name;
        }

        protected void OnNotificationReceived(NotificationReport report)
        {
            var message = report.Notification as ActorInNotification;

            if (null != message)
            {
                NotificationReceived.SafeInvoke (new MessageReport<ActorInNotification> (report.ReceivedAt, message));
            }
        }
    }
}
