/*
 * Base for outgoing actor notifications; through its protected constructor, each subclass sets its
 * notification type when it is created.
 */
using LaserTag.Edge.Client.Domain.Messages;

namespace LaserTag.Edge.Client.Domain.Actor.Messages.Out.Notifications.Core
{
    public class ActorOutNotification : OutNotification
    {
        public OutNotificationType Type;
        
        protected ActorOutNotification(OutNotificationType type)
        {
            Type = type;
        }
    }
}
