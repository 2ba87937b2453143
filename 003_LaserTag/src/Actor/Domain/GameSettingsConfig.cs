/*
 * Holds game-settings limits as a JSON config named "GameSettings". It pairs minimum and maximum
 * constants for health, respawn time, damage, range, duration and rate of fire. It also maps
 * accelerometer sensitivity to a speed value. AppConfig creates one instance with these defaults.
 */
using System.Collections.Generic;
using SyroLio.Data;
using SyroLio.Data.Serialization;

namespace LaserTag.Actor.Domain
{
    public sealed class GameSettingsConfig : Config<GameSettingsConfig, JSonSerializationPolicy>
    {
        public const string FILE_NAME = "GameSettings";

        public const int MIN_HEALTHS_VALUE = 1;
        public const int MAX_HEALTHS_VALUE = 400;
        public const int MIN_RESPAWN_TIME = 0;
        public const int MAX_RESPAWN_TIME = 999;
        public const int MIN_DAMAGE_VALUE = 1;
        public const int MAX_DAMAGE_VALUE = 255;
        public const int MIN_RANGE_VALUE = 0;
        public const int MAX_RANGE_VALUE = 100;
        public const int MIN_DURATION_VALUE = 0;
        public const int MAX_DURATION_VALUE = 60;
        public const int MIN_RATE_OF_FIRE_VALUE = 5;
        public const int MAX_RATE_OF_FIRE_VALUE = 120;

        /// <summary>
        /// Maps higher sensitivity to a smaller number: High 10, Medium 50, Low 100. Dictionary.Add
        /// throws on a repeated key, so each sensitivity is added only once.
        /// </summary>
        public readonly Dictionary<AccelerometerSensitivity, int> AccelerometerSensitivitiesSpeedMap;

        public GameSettingsConfig()
            : base(FILE_NAME)
        {
            AccelerometerSensitivitiesSpeedMap = new Dictionary<AccelerometerSensitivity, int>();
            AccelerometerSensitivitiesSpeedMap.Add(AccelerometerSensitivity.High, 10);
            AccelerometerSensitivitiesSpeedMap.Add(AccelerometerSensitivity.Medium, 50);
            AccelerometerSensitivitiesSpeedMap.Add(AccelerometerSensitivity.Low, 100);
        }
    }
}
