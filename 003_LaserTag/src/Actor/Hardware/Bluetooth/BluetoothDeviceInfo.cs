/*
 * Holds one discovered sensor's name and MAC address, and derives its pin from the name.
 */
namespace LaserTag.Actor.Hardware.Bluetooth
{
    public sealed class BluetoothDeviceInfo
    {
        public const string kDeviceNamePrefix = "LTPsensor-";

        public string Name; // example: LTPsensor-9VYSH-DevB
        public string Pin;
        public string MacAddress;

        public BluetoothDeviceInfo(string name, string macAddress)
        {
            Name = name;
            // Strips the prefix and the "-DevB" suffix, so "LTPsensor-9VYSH-DevB" gives the pin
            // "9VYSH".
            Pin = name.Replace(kDeviceNamePrefix, string.Empty).Replace("-DevB", string.Empty);
            MacAddress = macAddress;
        }
    }
}
