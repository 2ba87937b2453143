/*
 * Infrared transmit request with eleven values at MessageParameter indexes 0 to 10. In order they
 * are direction, bullet type, player id, team, damage, critical flag, power level, range, pulse
 * count, rate of fire and flash flag.
 */
using System;
using LaserTag.Actor.Domain;
using UnityEngine;

namespace LaserTag.Actor.Hardware.Guns.Domain.Messages.Requests
{
    [Serializable]
    public sealed class IRTX : Request
    {
        [MessageParameter(0)]
        public readonly IRDirection Direction;
        [MessageParameter(1)]
        public readonly BulletType BulletType;
        [MessageParameter(2)]
        [Range(0, 63)]
        public readonly int PlayerId;
        [MessageParameter(3)]
        public readonly TeamType Team;
        [MessageParameter(4)]
        [Range(0, 255)]
        public readonly int Damage;
        [MessageParameter(5)]
        public readonly bool IsCriticalShot;
        [MessageParameter(6)]
        [Range(0, 3)]
        public readonly int PowerLevel;
        [MessageParameter(7)]
        [Range(0, 100)]
        public readonly int Range;
        [MessageParameter(8)]
        [Range(0, 100)]
        public readonly int CountIRPulses;
        [MessageParameter(9)]
        public readonly int RateOfFire;
        [MessageParameter(10)]
        public readonly bool FlashLED;

        public IRTX()
        {
        }

        /// <summary>
        /// Stores every argument as given. The fields' Range limits (player id 0–63, damage 0–255,
        /// power level 0–3, range and pulse count 0–100) are not checked here, so callers must keep
        /// to them.
        /// </summary>
        public IRTX(IRDirection direction, BulletType bulletType, int playerId, TeamType team, int damage, bool isCriticalShot,
            int powerLevel, int range, int countIRPulses, int rateOfFire, bool flashLED)
        {
            Direction = direction;
            BulletType = bulletType;
            PlayerId = playerId;
            Team = team;
            Damage = damage;
            IsCriticalShot = isCriticalShot;
            PowerLevel = powerLevel;
            Range = range;
            CountIRPulses = countIRPulses;
            RateOfFire = rateOfFire;
            FlashLED = flashLED;
        }
    }
}
