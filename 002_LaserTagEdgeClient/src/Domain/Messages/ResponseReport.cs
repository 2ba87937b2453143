/*
 * A report accepting only responses, so the Response property's cast of Message always succeeds.
 */
using System;

namespace LaserTag.Edge.Client.Domain.Messages
{
    public sealed class ResponseReport : InMessageReport
    {
        public ResponseReport(InResponse response, DateTime receivedAt) : base(response, receivedAt) {}

        public InResponse Response { get { return (InResponse)Message; } }
    }
}
