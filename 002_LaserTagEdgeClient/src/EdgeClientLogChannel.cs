/*
 * Log channels for the edge client; PING and PONG traffic is logged on the _Hidden channels.
 */
namespace LaserTag.Edge.Client
{
    public enum EdgeClientLogChannel
    {
        EdgeClient = 0,

        EdgeClient_Serialization,
        EdgeClient_Registry,

        EdgeClient_IN,
        EdgeClient_IN_Hidden,

        EdgeClient_OUT,
        EdgeClient_OUT_Hidden
    }
}
