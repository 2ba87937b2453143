using System;
using LaserTag.Actor.Hardware.Guns.Domain;
using SyroLio.Domain;
using System.Runtime.Serialization;
using UnityEngine;


namespace LaserTag.Actor.Domain.Settings
{
	[Serializable]
	public sealed class GameSettingsModel : DomainObject, ICloneable
	{
		public GameSettingsModel()
		{}
		public GameSettingsModel(SerializationInfo info, StreamingContext context) : base(info, context)
		{}


		public string Name;

		[Range(1, 400)]
		public int Health;
		public RespawnType Respawn;
		[Range(0, 999)]
		public int RespawnTime;

		[Range(1, 255)]
		public int MeleeDamage;

		[Range(0, 100)]
		public int MeleeRange;

		public MeleeActivationType MeleeActivationType;

		[Range(0, 60)]
		public int MeleeDuration;

		public bool IsUsedLedOnAttack;
		public bool IsImmuneToMeleeAttack;

		[Range(5, 120)]
		public int MeleeRateOfFire;

		public IRDirection MeleeDirection;

		public bool IsExplodeOnDeath;

		[Range(1, 255)]
		public int ExplosionDamage;

		[Range(0, 100)]
		public int ExplosionRange;

		public IRDirection ExplosionDirection;
		public AccelerometerSensitivity Sensitivity;
		public ReviveType ReviveType;
		public int Points;
		public int Xp;
		public TeamType Team;


		public bool IsUsedVibration ;

		public bool IsOutdoorMode;

		public bool IsFriendlyFire ;

		public VipType VipType ;

		public bool IsSaved;

		public bool IsPreset;

		public object Clone()
		{
			return new GameSettingsModel
			{
				Name = Name,
				Health = Health,
				Respawn = Respawn,
				RespawnTime = RespawnTime,
				MeleeDamage = MeleeDamage,
				MeleeRange = MeleeRange,
				MeleeActivationType = MeleeActivationType,
				MeleeDuration = MeleeDuration,
				IsUsedLedOnAttack = IsUsedLedOnAttack,
				IsImmuneToMeleeAttack = IsImmuneToMeleeAttack,
				IsExplodeOnDeath = IsExplodeOnDeath,
				ExplosionDamage = ExplosionDamage,
				ExplosionRange = ExplosionRange,
				Points = Points,
				Team = Team,
				IsUsedVibration = IsUsedVibration,
				IsOutdoorMode = IsOutdoorMode,
				ExplosionDirection = ExplosionDirection,
				MeleeDirection = MeleeDirection,
				ReviveType =ReviveType,
				MeleeRateOfFire = MeleeRateOfFire,
				Sensitivity = Sensitivity,
				VipType =VipType,
				Xp = Xp,
				IsSaved = IsSaved,
				IsPreset = IsPreset,
				IsFriendlyFire = IsFriendlyFire
			};
		}
	}
}
