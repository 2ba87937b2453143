/*
 * Accelerometer sensitivity levels with explicit values, running from High at 0 to Low at 2.
 */
namespace LaserTag.Actor.Domain
{
	public enum AccelerometerSensitivity
	{
		High		= 0,
		Medium 		= 1,
		Low 		= 2,
	}
}
