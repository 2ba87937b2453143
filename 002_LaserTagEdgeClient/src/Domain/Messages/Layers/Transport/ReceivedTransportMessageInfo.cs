/*
 * Pairs one received chunk of socket text with the local time it arrived, so stale entries can be
 * dropped later.
 */
using System;

namespace LaserTag.Edge.Client.Domain.Messages.Layers.Transport
{
    internal class ReceivedTransportMessageInfo
    {
        public readonly string Message;
        public readonly DateTime ReceivedTime;


        public ReceivedTransportMessageInfo(string message, DateTime receivedTime)
        {
            Message = message;
            ReceivedTime = receivedTime;
        }
    }
}
