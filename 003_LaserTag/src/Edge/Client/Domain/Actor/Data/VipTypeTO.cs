/*
 * VIP modes numbered 0 to 3, identical in names and values to VipType.
 */
namespace LaserTag.Edge.Client.Domain.Actor.Data
{
	public enum VipTypeTO
	{
        Off 						= 0,
		Vip 						= 1,
		All 						= 2,
		Individual 					= 3,
	}
}
