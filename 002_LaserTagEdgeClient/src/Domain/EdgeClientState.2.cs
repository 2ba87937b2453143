namespace LaserTag.Edge.Client.Domain
{
    public enum EdgeClientState
    {
        Disconnected = 0,
        Connecting,
        Initializing,
        Incompatible,
        Connected
    }
}
