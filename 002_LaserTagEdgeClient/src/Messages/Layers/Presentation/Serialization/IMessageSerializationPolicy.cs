/*
 * Contract for turning an outgoing message into text and parsing received text into an InMessage.
 */
using LaserTag.Edge.Client.Domain.Messages;

namespace LaserTag.Edge.Client.Messages.Layers.Presentation.Serialization
{
    internal interface IMessageSerializationPolicy
    {
        string Serialize(IMessage message);

        InMessage Deserialize(string data);
    }
}
