/*
 * Carries the server's supported protocol and client versions for INCOMPATIBLE_VERSION. When these
 * fields are not set they stay 0 and an empty string rather than null.
 */
using LaserTag.Edge.Client.Attributes;

namespace LaserTag.Edge.Client.Domain.General.Messages.In.Requests
{
    [ClientType(EdgeClientType.EdgeCustomer, EdgeClientType.CallSign, EdgeClientType.Actor)]
    [InMessageTypes(InRequestType.INCOMPATIBLE_VERSION)]
    sealed class IncompatibleVersionRequest : GeneralInRequest
    {
        public int SupportedProtocolVersion = 0;
        public string SupportedClientVersion = string.Empty;

        public IncompatibleVersionRequest() {}
    }
}
