/*
 * Pairs an incoming message with the time it was received; subclasses add typed views of Message.
 */
using System;

namespace LaserTag.Edge.Client.Domain.Messages
{
    public class InMessageReport
    {
        public readonly InMessage Message;
        public readonly DateTime ReceivedAt;

        public InMessageReport(InMessage message, DateTime receivedAt)
        {
            Message = message;
            ReceivedAt = receivedAt;
        }
    }
}
