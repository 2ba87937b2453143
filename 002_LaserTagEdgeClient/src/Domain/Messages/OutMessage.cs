/*
 * Requests and notifications get a new Id, unique in this process; a response takes the Id of
 * the request it answers.
 */
using System.Threading;

namespace LaserTag.Edge.Client.Domain.Messages
{
    public abstract class OutMessage : IMessage
    {
        static int _lastId;

        public readonly string Id;

        protected OutMessage() : this(Interlocked.Increment(ref _lastId).ToString())
        {
        }

        protected OutMessage(string id)
        {
            Id = id;
        }
    }
}
