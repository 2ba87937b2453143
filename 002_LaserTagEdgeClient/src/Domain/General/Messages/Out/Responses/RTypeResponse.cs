/*
 * Reply to the server's RTYPE request. It reports the client type, client version and protocol
 * version, which the handshake takes from the client's EdgeClientConfiguration.
 */
namespace LaserTag.Edge.Client.Domain.General.Messages.Out.Responses
{
    sealed class RTypeResponse : GeneralOutResponse
    {
        public readonly EdgeClientType ClientType;
        public readonly string ClientVersion;
        public readonly int ProtocolVersion;

        public RTypeResponse(string id, EdgeClientType clientType, string clientVersion, int protocolVersion) : base(OutResponseType.RTYPE, id)
        {
			ClientType = clientType;
            ClientVersion = clientVersion;
            ProtocolVersion = protocolVersion;
		}
	}
}
