/*
 * Pairs a received message with the time it arrived; EdgeEndpoint uses it to pass on
 * notifications.
 */
using System;

namespace LaserTag.Actor.Edge.Domain
{
    public sealed class MessageReport<TMessage>
    {
        public readonly DateTime ReceivedAt;
        public readonly TMessage Message;

        public MessageReport(DateTime receivedAt, TMessage message)
        {
            ReceivedAt = receivedAt;
            Message = message;
        }
    }
}
