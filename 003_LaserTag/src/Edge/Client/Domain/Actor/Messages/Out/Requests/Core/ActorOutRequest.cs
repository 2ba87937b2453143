/*
 * Base for outgoing actor requests; each subclass passes its request type to the protected
 * constructor, and the type stays readonly after that.
 */
using LaserTag.Edge.Client.Domain.Messages;

namespace LaserTag.Edge.Client.Domain.Actor.Messages.Out.Requests.Core
{
    public class ActorOutRequest : OutRequest
    {
        public readonly OutRequestType Type;

        protected ActorOutRequest(OutRequestType type)
        {
            Type = type;
        }
    }
}
