/*
 * VIP modes 0 to 3, so casting to VipTypeTO maps each member to its same-named counterpart.
 */
namespace LaserTag.Actor.Domain
{
	public enum VipType
    {
        Off 					= 0,
		Vip 					= 1,
		All 					= 2,
		Individual 				= 3,
	}
}
