/*
 * Carries the two callbacks that the transport commands use to report received messages and lost
 * connections back to their owner, the TransportMessageClient here.
 */
using System;
using LaserTag.Edge.Client.Domain.Messages.Layers.Transport;

namespace LaserTag.Edge.Client.Messages.Layers.Transport
{
    internal sealed class TransportMessageListener
    {
        public readonly Action<ReceivedTransportMessageInfo> MessageReceived;
        public readonly Action ConnectionLost;

        public TransportMessageListener(Action<ReceivedTransportMessageInfo> messageReceived, Action connectionLost)
        {
            MessageReceived = messageReceived;
            ConnectionLost = connectionLost;
        }
    }
}
