/*
 * Base for the revive activation commands; Revive sends one infrared transmit request and the
 * subclasses decide when.
 */
using LaserTag.Actor.Hardware.Guns;
using LaserTag.Actor.Hardware.Guns.Domain;
using LaserTag.Actor.Hardware.Guns.Domain.Messages.Requests;
using SyroLio.Core;

namespace LaserTag.Actor.UI.Game.Commands.ReviveCommands
{
    internal abstract class ReviveActivationCommand : GameCommand
    {
        protected ReviveActivationCommand()
        {
        }

        protected void Revive()
        {
            MonoLog.Log(MonoLogChannel.Game, "Revive");
            // Sent in all directions as a UtilityBox with the headset's RevivePlayerId and the
            // player's team. Damage and rate of fire are 0, and the range is ReviveRange. False
            // sits where Attack passes the LED setting.
            MonoSingleton<GunManager>.Instance.Write(new IRTX(IRDirection.All,
                                                              BulletType.UtilityBox,
                                                              AppConfig.Headset.RevivePlayerId,
                                                              Model.Settings.Team,
                                                              0,
                                                              false,
                                                              AppConfig.Headset.AttackPowerLevel,
                                                              AppConfig.Headset.ReviveRange,
                                                              1,
                                                              0,
                                                              false));
        }
    }
}
