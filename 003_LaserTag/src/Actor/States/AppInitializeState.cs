/*
 * First application state. It configures touch input, frame rate, screen sleep and log channels.
 * It then loads the persisted app model, or builds and saves a fresh one when none exists or its
 * data version differs from the app's. It derives the license data from the model's Data, hands
 * the model to the controller, and loads the sound config from streaming assets in a coroutine.
 * The command finishes only after that load.
 */
#region Usings

using System.Collections;
using LaserTag.Actor.Configs;
using LaserTag.Actor.Domain;
using LaserTag.Actor.Domain.Settings;
using LaserTag.Actor.Services;
using LaserTag.GlobalServer;
using SyroLio.Core;
using SyroLio.Data;
using SyroLio.Data.Serialization;
using UnityEngine;

#endregion

namespace LaserTag.Actor.States
{
	public sealed class AppInitializeState : AppState
	{
		protected override void OnStart(params object[] args)
		{
			base.OnStart(args);

			Input.multiTouchEnabled = false;
			Application.targetFrameRate = 60;
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
			MonoLog.IsUseTimeFormat = true;
			MonoLog.Channels.Add(MonoLogChannel.Exceptions);
			MonoLog.Channels.Add(MonoLogChannel.LTPActor);
			MonoLog.LogFormat(MonoLogChannel.LTPActor, "LTP {0} version: '{1}'", AppConfig.ProjectName, AppConfig.ClienVersion);
			MonoLog.LogFormat(MonoLogChannel.LazerTag, "Global server: '{0}'", GlobalServerConfig.Instance.ServicesEndpoint);

			var appModel = null as AppModel;

			if (!Config<AppModel, JSonSerializationPolicy>.IsExists(StorageType.Persistent, "model"))
			{
				appModel = InitModel();
			}
			else
			{
				appModel = Config<AppModel, JSonSerializationPolicy>.Load(StorageType.Persistent, "model");

				// A data-version mismatch replaces the whole stored model, including its presets,
				// with a new default one.
				if (AppConfig.ClienDataVersion != appModel.ClienDataVersion)
				{
					appModel = InitModel();
				}
			}

			// Runs on both paths, so the license data is always re-derived from Data and any
			// stored value is replaced.
			appModel.LicenseData = global::Edge.Services.LicenseService.DecryptLicenseData(appModel.Data);

			this.Controller.ApplyModel(appModel);

			// FinishCommand is deferred to the coroutine, so the next state waits until
			// AppConfig.Sound is set.
			StartCoroutine(LoadStreamedConfig());
		}

		private AppModel InitModel()
		{
			var appModel = new AppModel();
			appModel.Presets = new SerializableList<GameSettingsModel>();
			appModel.Presets.Add(GameService.CreateDefaultSettings(isPreset: false));
			// The single default preset is created as a non-preset and marked saved.
			appModel.Presets[0].IsSaved = true;
			appModel.Data = string.Empty;
			appModel.LicenseData = new AppLicenseData();
			appModel.ClienDataVersion = AppConfig.ClienDataVersion;
			appModel.EdgeConnection = new EdgeConnectionModel(AppConfig.EdgeIp, AppConfig.EdgePort);
			appModel.HeadsetPinToMacMap = new SerializableDictionary<string, string>();
			appModel.HeadsetPin = string.Empty;
			// Saved at once so the next launch finds a model with the current data version.
			appModel.Save();
			return appModel;
		}

		private IEnumerator LoadStreamedConfig()
		{
			var path = Config<SoundConfig, JSonSerializationPolicy>.GetPath(StorageType.Streaming) + "/Sounds.json";

			// WWW needs a URL. The scheme is added only when the path lacks it, so it is never
			// doubled.
			if (!path.Contains("file://"))
				path = "file://" + path;

			var linkstream = new WWW(path);
			yield return linkstream;

			// The config is read from the downloaded bytes, not straight from the file path.
			AppConfig.Sound = Config<SoundConfig, JSonSerializationPolicy>.Load(StorageType.Streaming, SoundConfig.FILE_NAME, new System.IO.MemoryStream(linkstream.bytes));

			FinishCommand(true);
		}
	}
}
