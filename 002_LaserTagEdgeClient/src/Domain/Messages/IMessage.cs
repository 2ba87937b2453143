/*
 * Marker interface that both the incoming and the outgoing message bases implement.
 */
namespace LaserTag.Edge.Client.Domain.Messages
{
    public interface IMessage
    {
    }
}
