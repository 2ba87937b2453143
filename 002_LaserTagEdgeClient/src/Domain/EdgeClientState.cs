/*
 * Lists the connection stages in the order a connection passes through them. Incompatible ends the
 * handshake without connecting.
 */
namespace LaserTag.Edge.Client.Domain
{
	public enum EdgeClientState
	{
		Disconnected = 0,
		Connecting,
		Initializing,
		Connected,
		Incompatible
	}
}
