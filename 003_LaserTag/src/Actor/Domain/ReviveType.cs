/*
 * Revive modes with fixed values; Off is 0 and so is the default for an unset field.
 */
namespace LaserTag.Actor.Domain
{
	public enum ReviveType
	{
        Off 					= 0,
		Button 					= 1,
		Auto 					= 2,
	}
}
