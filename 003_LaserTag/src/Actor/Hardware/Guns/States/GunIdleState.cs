/*
 * Idle gun state with no behaviour of its own. GunManager.Stop applies it to end other activity.
 */
namespace LaserTag.Actor.Hardware.Guns.States
{
	public sealed class GunIdleState : GunState
	{
		public GunIdleState()
		{
		}
	}
}
