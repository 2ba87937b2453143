/*
 * Infrared directions whose values are not contiguous: they jump from 3 to 5, and All is 100.
 */
namespace LaserTag.Actor.Hardware.Guns.Domain
{
	public enum IRDirection
	{
		Front 				= 0,
		Back 				= 1,
		Left 				= 2,
		Right 				= 3,
		LeftAndRight 		= 5,
		FrontAndBack 		= 6,
		All 				= 100
	}
}
