/*
 * Base for incoming responses tagged for the actor client type; Type says which kind of response
 * arrived.
 */
using LaserTag.Edge.Client.Domain.Messages;
using LaserTag.Edge.Client.Attributes;

namespace LaserTag.Edge.Client.Domain.Actor.Messages.In.Responses.Core
{
    [ClientType(EdgeClientType.Actor)]
    public abstract class ActorInResponse : InResponse
    {
        public InResponseType Type;
    }
}
