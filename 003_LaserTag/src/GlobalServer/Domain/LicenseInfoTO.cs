/*
 * Transfer object for license data. Its fields map to the JSON names hostCount, expireAt, type and
 * issuer.
 */
using LaserTag.Edge.Domain;

using SyroLio.Data.Serialization;

namespace LaserTag.GlobalServer.Domain
{
  public sealed class LicenseInfoTO
  {
    [JsonProperty("hostCount")]
    public int HostCount;
    [JsonProperty("expireAt")]
    public long ExpireAt;
    [JsonProperty("type")]
    public LicenseType Type;
    [JsonProperty("issuer")]
    public string Issuer;
  }
}
