namespace LaserTag.Edge.Client.Domain
{
    public enum EdgeClientSerializationType
    {
        MeliorLibJson,
    }
}
