/*
 * Reasons a request fails: the send failed, or it timed out.
 */
namespace LaserTag.Edge.Client
{
    public enum RequestFault
    {
        SendFailed = 0x0,
        Timeout = 0x1
    }
}
