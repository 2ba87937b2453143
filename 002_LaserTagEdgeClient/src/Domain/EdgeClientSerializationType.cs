/*
 * Lists the message formats a client can choose through EdgeClientConfiguration, which defaults to
 * MeliorLibJson.
 */
namespace LaserTag.Edge.Client.Domain
{
    public enum EdgeClientSerializationType
    {
        MeliorLibJson,
        Json
    }
}
