/*
 * Request kinds 0 to 7; HADSK is 3 here, so casting RequestType.HADSK to NotificationType gives
 * INIT.
 */
namespace LaserTag.Actor.Hardware.Guns.Domain.Messages.Requests
{
	public enum RequestType
	{
		LED 		= 0,
        HLOOP 		= 1,
        IRTX 		= 2,
        HADSK 		= 3,
        INDOOR 		= 4,
        BLINK 		= 5,
        CHASE 		= 6,
        GLOW 		= 7,
	}
}
