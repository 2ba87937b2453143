/*
 * Outgoing response base; subclasses must pass an explicit Id, which bypasses the counter.
 */
namespace LaserTag.Edge.Client.Domain.Messages
{
    public abstract class OutResponse : OutMessage
    {
        protected OutResponse(string id) : base(id)
        {
        }
    }
}
