/*
 * Maps game VIP modes to their message counterparts, using a fixed table that one extension method
 * reads.
 */
using System.Collections.Generic;
using LaserTag.Actor.Domain;
using LaserTag.Edge.Client.Domain.Actor.Data;

namespace LaserTag.Edge.Client.Domain.Actor.Extensions
{
    public static class VipTypeExtensions
    {
        private static readonly Dictionary<VipType, VipTypeTO> VipMap = new Dictionary<VipType, VipTypeTO>
        {
            { VipType.Off,          VipTypeTO.Off},
            { VipType.Vip,          VipTypeTO.Vip},
            { VipType.All,          VipTypeTO.All},
            { VipType.Individual,   VipTypeTO.Individual}
        };

        public static VipTypeTO GetTO(this VipType vipType)
        {
            VipTypeTO result;
            // A VipType value missing from the table falls back to Off instead of throwing, so an
            // unmapped mode reads as no VIP.
            return VipMap.TryGetValue(vipType, out result) ? result : VipTypeTO.Off;
        }
    }
}
