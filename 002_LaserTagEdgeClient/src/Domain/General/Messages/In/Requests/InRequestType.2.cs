namespace LaserTag.Edge.Client.Domain.General.Messages.In.Requests
{
    public enum InRequestType
    {
        PING = 0,
        RTYPE,
        CONNECTED,
        INCOMPATIBLE_VERSION
    }
}
