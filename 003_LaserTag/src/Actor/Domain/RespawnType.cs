/*
 * Respawn trigger modes with fixed values: Auto 0, Button 1 and RespawnSignal 2.
 */
namespace LaserTag.Actor.Domain
{
	public enum RespawnType
	{
        Auto 					= 0,
		Button 					= 1,
		RespawnSignal 			= 2,
	}
}
