/*
 * Holds the versions the server supports, built from an IncompatibleVersionRequest. The client
 * keeps it as IncompatibleVersionInfo until the next Connect or Disconnect clears it.
 */
namespace LaserTag.Edge.Client.Domain
{
    public sealed class IncompatibleVersionInformation
    {
        public readonly int SupportedProtocolVersion;
        public readonly string SupportedClientVersion;

        public IncompatibleVersionInformation(int supportedProtocolVersion, string supportedClientVersion)
        {
            SupportedProtocolVersion = supportedProtocolVersion;
            SupportedClientVersion = supportedClientVersion;
        }
    }
}
