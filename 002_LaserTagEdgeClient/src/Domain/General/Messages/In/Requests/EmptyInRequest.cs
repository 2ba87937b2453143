/*
 * Request with no payload beyond the base fields, used for RTYPE, CONNECTED and PING. The handlers
 * only read its Type and Id.
 */
using LaserTag.Edge.Client.Attributes;

namespace LaserTag.Edge.Client.Domain.General.Messages.In.Requests
{
    [ClientType(EdgeClientType.EdgeCustomer, EdgeClientType.CallSign, EdgeClientType.Actor)]
    [InMessageTypes(InRequestType.RTYPE, InRequestType.CONNECTED, InRequestType.PING)]
    sealed class EmptyInRequest : GeneralInRequest
    {
        public EmptyInRequest()
        {
        }
    }
}
