/*
 * Kinds of shot numbered implicitly from Bullet at 0 in declaration order, so reordering members
 * changes their values.
 */
namespace LaserTag.Actor.Hardware.Guns.Domain
{
	public enum BulletType
	{
		Bullet,
		Arrow,
        LeadeshipAura,
        MedicHeal,
		ShieldActivate,
		PoisonShot,
		FrostShot,
		ShotgunBurst,
		StunShot,
		Concusion,
		Grenade,
        PingPlayer,
        MissShotBullet,
		Melee,
		Admin,
		UtilityBox,
	}
}
