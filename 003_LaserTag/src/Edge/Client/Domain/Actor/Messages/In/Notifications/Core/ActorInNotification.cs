/*
 * Base for incoming notifications tagged for the actor client type; Type says which kind arrived.
 */
using LaserTag.Edge.Client.Domain.Messages;
using LaserTag.Edge.Client.Attributes;

namespace LaserTag.Edge.Client.Domain.Actor.Messages.In.Notifications.Core
{
    [ClientType(EdgeClientType.Actor)]
    public abstract class ActorInNotification : InNotification
    {
        public InNotificationType Type;
    }
}
