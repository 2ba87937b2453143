/*
 * Tells whether a UBoxActionType is one of the respawn actions. A fixed set holds every respawn
 * variant, and the IsRespawn extension method looks the value up in it.
 */
using System.Collections.Generic;

using LaserTag.Actor.Hardware.Guns.Domain;

namespace LaserTag.Actor.Hardware.Guns.Extensions
{
	public static class UBoxActionTypeExtensions
	{
		/// <summary>
		/// Hash lookup keeps IsRespawn constant-time. A respawn value that is missing from this
		/// list makes IsRespawn return false for it.
		/// </summary>
		private static readonly HashSet<UBoxActionType> _respawnTypes = new HashSet<UBoxActionType>
		{
			UBoxActionType.RESPAWN,
			UBoxActionType.RESPAWN_Flash_Bang_Launcher,
			UBoxActionType.RESPAWN_Gun_Assault_Laser,
			UBoxActionType.RESPAWN_Gun_Battle_Cannon,
			UBoxActionType.RESPAWN_Gun_Battle_Rifle,
			UBoxActionType.RESPAWN_Gun_Burst_Rifle,
			UBoxActionType.RESPAWN_Gun_ChargeRifle,
			UBoxActionType.RESPAWN_Gun_Custom1,
			UBoxActionType.RESPAWN_Gun_Custom2,
			UBoxActionType.RESPAWN_Gun_Custom3,
			UBoxActionType.RESPAWN_Gun_from_server,
			UBoxActionType.RESPAWN_Gun_grenade_launcher,
			UBoxActionType.RESPAWN_Gun_HeavyMachine_Gun,
			UBoxActionType.RESPAWN_Gun_Infected,
			UBoxActionType.RESPAWN_Gun_LaserRifle,
			UBoxActionType.RESPAWN_Gun_ShotGun,
			UBoxActionType.RESPAWN_Gun_SMG,
			UBoxActionType.RESPAWN_Gun_Sniper,
			UBoxActionType.RESPAWN_PRI_Gun_from_server,
			UBoxActionType.RESPAWN_Sticky_Grenades_Launcher
		};

		/// <summary>
		/// Returns true only for values listed in _respawnTypes. For example, RESPAWN_Gun_SMG gives
		/// true, and any value not listed gives false.
		/// </summary>
		public static bool IsRespawn(this UBoxActionType actionType)
		{
			return _respawnTypes.Contains(actionType);
		}
	}
}
