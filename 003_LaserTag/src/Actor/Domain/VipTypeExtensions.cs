/*
 * Maps between VipType and two separate UI option lists: VIP (Off, On) and hostage (Off, All,
 * Individual). Off in either list means VipType 0. Hostage index 1 becomes VipType 2 and index 2
 * becomes 3, and HostageModeIndex subtracts 1 to go back. This round trip holds only when All and
 * Individual have those values.
 */
namespace LaserTag.Actor.Domain
{
    public static class VipTypeExtensions
    {
        public static VipType VipModeByVipIndex(int index)
        {
            return (VipType)index;
        }

        public static VipType VipModeByHostageIndex(int index)
        {
            return (VipType)(index == 0 ? 0 : index + 1);
        }

        public static bool IsHostage(this VipType vipType)
        {
            return vipType == VipType.All || vipType == VipType.Individual;
        }

        public static int VipModeIndex(this VipType type)
        {
            return IsHostage(type) ? 0 : (int)type;
        }

        public static int HostageModeIndex(this VipType type)
        {
            return !IsHostage(type) ? 0 : (int)type - 1;
        }

        public static string[] VipModeNames { get { return new[] { "Off", "On" }; } }

        public static string[] HostageModeNames { get { return new[] { "Off", "All", "Individual" }; } }
    }
}
