/*
 * Holds sound identifiers that are passed as names to the sound player. Played through
 * SimulateGunSoundsCommand, kQRCodeDetected resolves to Sounds/U24.wav.
 */
namespace LaserTag.Actor.Domain
{
    public static class SoundName
    {
        public const string kQRCodeDetected = "U24";
        public static readonly string[] kPlayerStandardHits = new string[] { "H55", "H56" };
        public static readonly string[] kPlayerGrenadeHits = new string[] { "X10", "X11", "X12", "X13", "X14", "X15" };
        public static readonly string[] kPlayerDeads = new string[] { "V27", "V28", "V29" };
    }
}
