/*
 * Lists the request kinds the server sends. PING is handled by ProcessInMessagesCommand, and the
 * rest by the initializing command.
 */
namespace LaserTag.Edge.Client.Domain.General.Messages.In.Requests
{
    public enum InRequestType
    {
        Invalid = -1,

        PING = 0,

        RTYPE = 1,
        CONNECTED = 2,
        INCOMPATIBLE_VERSION = 3
    }
}
