/*
 * Holds the license state that AppModel.Save encrypts into its Data field. A new instance has no
 * license, an empty MAC address and a LastSavedTime equal to construction time. Use replaces the
 * license and the MAC address but leaves LastSavedTime unchanged.
 */
using SyroLio.Data;
using SyroLio.Data.Serialization;
using System;

namespace LaserTag.Actor.Domain
{
    public sealed class AppLicenseData 
    {
        public LicenseInfo License;
        public DateTime LastSavedTime;
        public string LastMacAddress;

        public AppLicenseData()
        {
            License = null;
            LastMacAddress = string.Empty;
            LastSavedTime = DateTime.Now;
        }

        public void Use(LicenseInfo license, string macAddress)
        {
            this.License = license;
            this.LastMacAddress = macAddress;
        }
    }
}
