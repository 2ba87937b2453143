/*
 * Holds the callbacks for one outgoing message: Success after it is sent and Fault if sending
 * fails. The one-argument constructor leaves Fault null, which SendMessageCommand checks for.
 */
using System;
using LaserTag.Edge.Client.Domain.Messages;

namespace LaserTag.Edge.Client
{
    public sealed class MessageListener
    {
        public readonly Action<OutMessage> Success;
        public readonly Action<OutMessage> Fault;

		public MessageListener(Action<OutMessage> success, Action<OutMessage> fault)
        {
            Success = success;
            Fault = fault;
        }

		public MessageListener(Action<OutMessage> success) : this(success, null) { }
	}
}
