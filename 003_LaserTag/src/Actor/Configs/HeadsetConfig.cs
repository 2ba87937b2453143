/*
 * Holds headset constants as a JSON config named "Headset". It defines a device id range of 1 to
 * 126, a separate player id of 127 just above that range, power and revive values, and a fixed
 * list of settings messages. AppConfig creates it with these defaults.
 */
using LaserTag.Actor.Hardware.Guns.Domain.Messages;
using LaserTag.Actor.Hardware.Guns.Domain.Messages.Requests;
using SyroLio.Data;
using SyroLio.Data.Serialization;

namespace LaserTag.Actor.Configs
{
    public class HeadsetConfig : Config<HeadsetConfig, JSonSerializationPolicy>
    {
        public const string FILE_NAME = "Headset";

        public  readonly int MinDeviceId = 1;
        public  readonly int MaxDeviceId = 126;
        public  readonly int PlayerId = 127;
        public  readonly int RevivePlayerId = 1;
        public  readonly int ExplosionPowerLevel = 100;
        public  readonly int AttackPowerLevel = 100;
        public  readonly int ReviveRange = 100;
        public  readonly float ReviveDuration = 0.5f;

        /// <summary>
        /// Builds two messages once per instance: an LED message with LedColorType.Disabled and
        /// false, and an HLOOP message with LedEffectType.Disable and 0.
        /// </summary>
        public readonly IMessage[] SettingsCommands = new IMessage[] {new LED(LedColorType.Disabled, false), new HLOOP(LedEffectType.Disable, 0)};

        public HeadsetConfig() : base(FILE_NAME)
        {
        }
    }
}
