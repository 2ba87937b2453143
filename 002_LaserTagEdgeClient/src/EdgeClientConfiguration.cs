/*
 * Holds immutable settings passed to Connect. The initializing command reports the client type and
 * both versions when answering the server's RTYPE request, and SerializationType selects the
 * message format.
 */
using LaserTag.Edge.Client.Domain;

namespace LaserTag.Edge.Client
{
	public sealed class EdgeClientConfiguration
	{
		#region Fields
		public readonly EdgeClientType ClientType;
		public readonly string ClientVersion;
		public readonly int ProtocolVersion;
		public readonly EdgeClientSerializationType SerializationType;
		#endregion

		#region Constructor
		/// <summary>
		/// When no format is given, serialization defaults to MeliorLibJson.
		/// </summary>
		public EdgeClientConfiguration(EdgeClientType clientType, string clientVersion, int protocolVersion, EdgeClientSerializationType serializationType = EdgeClientSerializationType.MeliorLibJson)
		{
			ClientType = clientType;
			ClientVersion = clientVersion;
			ProtocolVersion = protocolVersion;
			SerializationType = serializationType;
		}
		#endregion
	}
}
