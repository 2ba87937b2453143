/*
 * Holds license details for display and builds them from a transfer object, turning the expiry
 * timestamp into a local date.
 */
using System;
using LaserTag.GlobalServer.Domain;
using UnityEngine;
using Edge.Services;
using LaserTag.Edge.Domain;

public sealed class LicenseInfo
{
    [NonSerialized]
    public int Id;
    public string IssuedTo;
    public string Key;
    public int HostCount;
    public DateTime ExpireAt;
    public LicenseType Type;

    public string ExpireAtText
    {
        // Uses dashes, unlike the slashes of ApplicationService.StringByDate.
        get { return ExpireAt.ToString("MM-dd-yyyy"); }
    }

    public static LicenseInfo Parse(LicenseInfoTO transferObject)
    {
        var license = new LicenseInfo();
        license.IssuedTo = transferObject.Issuer;
        var timestamp = transferObject.ExpireAt;
        // The timestamp is in milliseconds and is shifted by the local zone offset captured in
        // ApplicationService.
        license.ExpireAt = ApplicationService.DateByTimestamp(timestamp);
        license.HostCount = transferObject.HostCount;
        license.Type = transferObject.Type;
        return license;
    }
}
