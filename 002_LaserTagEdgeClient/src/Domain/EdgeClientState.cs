/*
 * Lists the connection stages in the order a connection passes through them. Incompatible ends the
 * handshake without connecting.
 */
namespace LaserTag.Edge.Client.Domain
{
	public enum EdgeClientState
	{
		Disconnected,
		Connecting,
		Initializing,
		Connected,
		Incompatible
	}
}
