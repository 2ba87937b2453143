/*
 * Holds two parts. GameService turns game settings into gun LED requests and builds default
 * settings. SoundManager is a singleton that throttles sound requests and announces them through
 * events. It does not play audio itself: PlaySound raises SoundPlayed and StopAllSounds raises
 * AllSoundsStopped for listeners to act on. On start it runs the gun-sound simulation command on
 * its own state machine.
 */
#region Usings

using System;
using LaserTag.Actor.Domain;
using LaserTag.Actor.Domain.Settings;
using LaserTag.Actor.Hardware.Guns.Domain.Messages.Requests;
using SyroLio.Core;
using SyroLio.Utils;
using UnityEngine;
using LedColorType = LaserTag.Actor.Hardware.Guns.Domain.Messages.Requests.LedColorType;
using Guns = LaserTag.Actor.Hardware.Guns;

#endregion

namespace LaserTag.Actor.Services
{
	public static class GameService
	{
		public static LED GetLedBySettings(GameSettingsModel settings)
		{
			// Combines the settings-derived color with the outdoor flag.
			return new LED(GetLedColorBySettings(settings), settings.IsOutdoorMode);
		}

		public static LedColorType GetLedColorBySettings(GameSettingsModel settings)
		{
			// Any VIP mode other than Off overrides the team color with white.
			if (settings.VipType != VipType.Off) return LedColorType.White;
			// The team enum's name is parsed as a color name, so each TeamType needs a
			// LedColorType member of the same name, for example Green to Green.
			return settings.Team.ToString().Parse<LedColorType>();
		}
		
		/// <summary>
		/// Same team-to-color mapping with no VIP override.
		/// </summary>
		public static LedColorType GetLedColorBySettingsWithoutVip(GameSettingsModel settings)
		{
			return settings.Team.ToString().Parse<LedColorType>();
		}

		/// <summary>
		/// Returns fresh settings with fixed values, and only isPreset varies. The result is not
		/// marked saved, so callers that persist it set IsSaved themselves.
		/// </summary>
		public static GameSettingsModel CreateDefaultSettings(bool isPreset)
		{
			var settingsModel = new GameSettingsModel();

			settingsModel.Name = String.Empty;
			settingsModel.Health = 200;
			settingsModel.IsOutdoorMode = false;
			settingsModel.IsUsedVibration = true;

			settingsModel.VipType = VipType.Off;

			settingsModel.MeleeDamage = 20;
			settingsModel.MeleeDuration = 1;
			settingsModel.MeleeRange = 60;
			settingsModel.MeleeActivationType = MeleeActivationType.Auto;
			settingsModel.MeleeDirection = Guns.Domain.IRDirection.Front;
			settingsModel.MeleeRateOfFire = 40;

			settingsModel.IsExplodeOnDeath = false;
			settingsModel.ExplosionDamage = 50;
			settingsModel.ExplosionRange = 85;
			settingsModel.ExplosionDirection = Guns.Domain.IRDirection.All;

			settingsModel.IsUsedLedOnAttack = true;
			settingsModel.IsImmuneToMeleeAttack = false;
			settingsModel.Points = 1;
			settingsModel.Xp = 1;

			settingsModel.Team = TeamType.Green;
			settingsModel.Sensitivity = AccelerometerSensitivity.Medium;

			settingsModel.Respawn = RespawnType.Auto;
			settingsModel.RespawnTime = 8;

			settingsModel.ReviveType = ReviveType.Off;

			settingsModel.IsSaved = false;

			settingsModel.IsFriendlyFire = false;

			settingsModel.IsPreset = isPreset;

			return settingsModel;
		}
	}

	public sealed class SoundManager : MonoSingleton<SoundManager>, IStateMachineContainer
	{
		public Action<string> SoundPlayed;
		public Action AllSoundsStopped;

		/// <summary>
		/// Created with this manager as its container. Next does nothing, so finished commands do
		/// not chain into another state.
		/// </summary>
		private readonly StateMachine StateMachine;

		private readonly System.Collections.Generic.Dictionary<string, float> _playedSounds;

		public SoundManager()
		{
			_playedSounds = new System.Collections.Generic.Dictionary<string, float>();
			this.StateMachine = new StateMachine(this);
		}

		protected override void OnStart()
		{
			base.OnStart();
			StateMachine.Execute<Actor.Commands.SimulateGunSoundsCommand>();
		}

		/// <summary>
		/// For example, with a configured length of 1.5 and a play at time 10, a request at 11 is
		/// ignored, while one at 11.6 plays and records 11.6 as the new time.
		/// </summary>
		public void PlaySound(string soundName)
		{
			// Если такой звук недавно уже играли ничего не делаем
			if (_playedSounds.ContainsKey(soundName) && (Time.time - _playedSounds[soundName]) < AppConfig.Sound.SoundsLengthMap[soundName])
				return;

			// The old entry is removed before Add, because Add would throw on a duplicate key.
			if (_playedSounds.ContainsKey(soundName)) _playedSounds.Remove(soundName);

			// Only sounds with a configured length are tracked. Others are never throttled, and
			// the length lookup above never sees an untracked key.
			if (AppConfig.Sound.SoundsLengthMap.ContainsKey(soundName)) _playedSounds.Add(soundName, Time.time);

			SoundPlayed.SafeInvoke(soundName);
		}

		public void StopAllSounds()
		{
			AllSoundsStopped.SafeInvoke();
		}

		public void Next(StateCommand previousState)
		{
			// do nothing
		}

		public GameObject GameObject
		{
			get { return gameObject; }
		}

		private void OnApplicationPause(bool isPause)
		{
			// Runs on both pause and resume, because isPause is not checked.
			StopAllSounds ();
		}
	}
}
