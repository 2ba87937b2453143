/*
 * Holds process-wide settings that a static constructor fills once. Field initializers run first,
 * then the body loads the headset, edge and game-settings configs, sets the data folder under
 * Application.dataPath and reads the client version text. Other code reads these fields directly.
 * AppController.OnGUI draws ClienVersion, and SimulateGunSoundsCommand sizes its audio channels
 * from Sound.
 */
using System;
using System.IO;
using LaserTag.Actor.Configs;
using LaserTag.Actor.Domain;
using SyroLio.Data;
using UnityEngine;

namespace LaserTag.Actor
{
    public static class AppConfig
    {
        public const int EdgeProtocolVersion = 4;
        public static readonly string ProjectName;
        public static readonly GameSettingsConfig GameSettigsConfig;
        public static readonly string DataSourceFolderPath;

        /// <summary>
        /// Starts empty and is replaced in the static constructor only when a "Version" text asset
        /// exists under Resources.
        /// </summary>
        public static readonly
        string ClienVersion = "";

        public static readonly
        int ClienDataVersion = 10;

        public static readonly
        string EdgeIp = "192.168.2.253";

        public static readonly
        int EdgePort = 27015;

        public static readonly HeadsetConfig Headset;
        public static SoundConfig Sound;
        public static readonly EdgeConfig Edge;

        static AppConfig()
        {
            ProjectName = "EnemyApp";

            string dataPath = Application.dataPath;
            Headset = new HeadsetConfig();
            // Loads the edge config from the assets folder when its file exists there; otherwise
            // the constructor's built-in defaults are used.
            Edge = EdgeConfig.IsExists(StorageType.AssetsFolder, EdgeConfig.FILE_NAME) ? EdgeConfig.Load(StorageType.AssetsFolder, EdgeConfig.FILE_NAME) : new EdgeConfig();
            DataSourceFolderPath = Path.Combine(dataPath, "GameData");
            GameSettigsConfig = new GameSettingsConfig();

            TextAsset textAsset = Resources.Load<TextAsset>("Version");

            if (null != textAsset)
                ClienVersion = textAsset.text;
        }

        /// <summary>
        /// Reads the version number and build date through AppVersion and logs them. Any exception
        /// is logged together with the version file path, and an empty string is returned instead.
        /// </summary>
        private static string ReadVersionForUnityEditor()
        {
            try
            {
                var version = new SyroLio.Core.AppVersion();
                MonoLog.LogFormat(MonoLogChannel.All, "Version '{0}' build at {1}",
                    version.VersionNumber, version.BuildDate);
                return version.VersionNumber;
            }
            catch (Exception exception)
            {
                MonoLog.LogException(MonoLogChannel.All, exception, "Unable to read application version from file: {0}",
                    SyroLio.Core.AppVersion.FilePath);
            }
            return string.Empty;
        }
    }
}
