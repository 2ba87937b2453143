/*
 * Base of incoming messages, carrying their Id as a settable public field.
 */
namespace LaserTag.Edge.Client.Domain.Messages
{
    public abstract class InMessage : IMessage
    {
        public string Id;
    }
}
