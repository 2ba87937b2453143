/*
 * Melee activation modes with fixed values, from Button at 0 to Accelerometer at 3.
 */
namespace LaserTag.Actor.Domain
{
	public enum MeleeActivationType
	{
		Button 					=0,
		Hit 					=1,
		Auto 					=2,
		Accelerometer 			=3,
	}
}
