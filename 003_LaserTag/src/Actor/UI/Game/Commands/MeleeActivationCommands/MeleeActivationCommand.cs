/*
 * Base for the melee activation commands. The subclasses decide when to strike, and each of them
 * calls Attack to send one infrared transmit request built from the game settings.
 */
using LaserTag.Actor.Hardware.Guns;
using LaserTag.Actor.Hardware.Guns.Domain;
using LaserTag.Actor.Hardware.Guns.Domain.Messages.Requests;
using SyroLio.Core;

namespace LaserTag.Actor.UI.Game.Commands.MeleeActivationCommands
{
    internal abstract class MeleeActivationCommand : GameCommand
    {
        protected MeleeActivationCommand()
        {
        }

        /// <summary>
        /// Logs, then writes an IRTX request to the GunManager singleton. It carries the melee
        /// direction, the Bullet type, this headset's PlayerId and the player's team. It also
        /// carries melee damage, the headset attack power level, melee range and the melee rate of
        /// fire, with the LED-on-attack setting last. Each call sends exactly one request.
        /// </summary>
        protected void Attack()
        {
            MonoLog.Log(MonoLogChannel.Game, "Attack");
            MonoSingleton<GunManager>.Instance.Write(new IRTX(Model.Settings.MeleeDirection,
                                                              BulletType.Bullet,
                                                              AppConfig.Headset.PlayerId,
                                                              Model.Settings.Team,
                                                              Model.Settings.MeleeDamage,
                                                              false,
                                                              AppConfig.Headset.AttackPowerLevel,
                                                              Model.Settings.MeleeRange,
                                                              1,
                                                              Model.Settings.MeleeRateOfFire,
                                                              Model.Settings.IsUsedLedOnAttack));
        }
    }
}
