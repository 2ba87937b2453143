/*
 * Holds one set of game rules as public fields: health, respawn, melee and explosion values,
 * sensor, team and VIP options, and flags for whether the set is saved or a preset. The menu shows
 * its Name as the preset name and passes it to the game and presets scenes, and the settings
 * states edit it through the controller's SettingModel. Clone gives an independent copy, so one
 * set can be changed without touching another.
 */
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
		/// <summary>
		/// Deserialization constructor: it passes the serialization data to the DomainObject base
		/// constructor and reads no field here itself.
		/// </summary>
		public GameSettingsModel(SerializationInfo info, StreamingContext context) : base(info, context)
		{}


		public string Name;

		/// <summary>
		/// Range only bounds the value in the Unity Inspector. Values set from code or loaded data
		/// are not clamped, so code that needs these limits must check them against
		/// GameSettingsConfig itself.
		/// </summary>
		[Range(GameSettingsConfig.MIN_HEALTHS_VALUE, GameSettingsConfig.MAX_HEALTHS_VALUE)]
		public int Health;
		public RespawnType Respawn;
		[Range(GameSettingsConfig.MIN_RESPAWN_TIME, GameSettingsConfig.MAX_RESPAWN_TIME)]
		public int RespawnTime;

		[Range(GameSettingsConfig.MIN_DAMAGE_VALUE, GameSettingsConfig.MAX_DAMAGE_VALUE)]
		public int MeleeDamage;

		[Range(GameSettingsConfig.MIN_RANGE_VALUE, GameSettingsConfig.MAX_RANGE_VALUE)]
		public int MeleeRange;

		public MeleeActivationType MeleeActivationType;

		[Range(GameSettingsConfig.MIN_DURATION_VALUE, GameSettingsConfig.MAX_DURATION_VALUE)]
		public int MeleeDuration;

		public bool IsUsedLedOnAttack;
		public bool IsImmuneToMeleeAttack;

		[Range(GameSettingsConfig.MIN_RATE_OF_FIRE_VALUE, GameSettingsConfig.MAX_RATE_OF_FIRE_VALUE)]
		public int MeleeRateOfFire;

		public IRDirection MeleeDirection;

		public bool IsExplodeOnDeath;

		[Range(GameSettingsConfig.MIN_DAMAGE_VALUE, GameSettingsConfig.MAX_DAMAGE_VALUE)]
		public int ExplosionDamage;

		[Range(GameSettingsConfig.MIN_RANGE_VALUE, GameSettingsConfig.MAX_RANGE_VALUE)]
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

		/// <summary>
		/// Builds a new instance through the parameterless constructor and copies every field
		/// declared in this class. All of them are value types or strings, so the copy shares no
		/// mutable data with the original.
		/// </summary>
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
