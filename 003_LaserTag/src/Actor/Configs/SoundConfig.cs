/*
 * Holds sound settings as a JSON config named "Sounds". It has a per-sound length map, which is
 * empty until filled, and the channel count that SimulateGunSoundsCommand uses to size its
 * AudioSource array.
 */
using SyroLio.Data;
using SyroLio.Data.Serialization;
using System.Xml.Serialization;

namespace LaserTag.Actor.Configs
{
    public class SoundConfig : Config<SoundConfig, JSonSerializationPolicy>
    {
        public const string FILE_NAME = "Sounds";

        public readonly SerializableDictionary<string, float> SoundsLengthMap;

        [XmlIgnore]
        public readonly int MaxSoundChannels = 1;

        public SoundConfig () : base(FILE_NAME)
        {
            SoundsLengthMap = new SerializableDictionary<string, float>();
        }
    }
}
