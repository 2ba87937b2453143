/*
 * Stores app state as a JSON config named "model": headset pins and MAC addresses, game presets,
 * edge connection state and license data. Save encrypts LicenseData into Data before writing to
 * local storage, so the stored Data field holds the encrypted license.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using LaserTag.Actor.Domain;
using LaserTag.Actor.Domain.Settings;
using SyroLio.Data;
using SyroLio.Data.Serialization;
using UnityEngine;
using LaserTag.Actor.Configs;
using LaserTag.Edge.Client.Domain;

namespace LaserTag.Actor
{
    sealed internal class AppModel : Config<AppModel, JSonSerializationPolicy>
    {
        public const string FILE_NAME = "model";

        public AppModel() : base(FILE_NAME)
        {

        }

        /// <summary>
        /// Reads through AppController's model, so this is null until ApplyModel has run.
        /// </summary>
        public static AppModel Instance { get { return AppController.Instance.Model; } }

        public SerializableDictionary<string, string> HeadsetPinToMacMap;

        public int ClienDataVersion { get; set; }

        public String HeadsetPin;

        public string Data;

        public SerializableList<GameSettingsModel> Presets;

        public EdgeConnectionModel EdgeConnection;

        [XmlIgnore]
        public GameSettingsModel DefaultPreset
        {
            // Returns the first entry whose IsPreset is false, or null when no entry matches.
            get { return Presets.FirstOrDefault(preset => !preset.IsPreset); }
        }

        [XmlIgnore]
        public AppLicenseData LicenseData { get; set; }

        public void Save()
        {
            this.Data = global::Edge.Services.LicenseService.EncryptLicenseData(LicenseData);
            base.Save (StorageType.Local);
        }

        public string ConfigPath
        {
            get { return Path.Combine (ConfigHelper.GetPath (StorageType.Local), "model.json"); }
        }

    }
}
