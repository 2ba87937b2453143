/*
 * A report accepting only requests, so the Request property's cast of Message always succeeds.
 */
using System;

namespace LaserTag.Edge.Client.Domain.Messages
{
    public sealed class RequestReport : InMessageReport
    {
        public RequestReport(InRequest request, DateTime receivedAt) : base(request, receivedAt) {}

        public InRequest Request { get { return (InRequest)Message; } }
    }
}
