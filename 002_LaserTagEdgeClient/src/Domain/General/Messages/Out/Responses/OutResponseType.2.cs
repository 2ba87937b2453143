namespace LaserTag.Edge.Client.Domain.General.Messages.Out.Responses
{
    public enum OutResponseType
    {
        PONG = 0,
        RTYPE,
        CONNECTED,
        INCOMPATIBLE_VERSION
    }
}
