/*
 * Platform Bluetooth operations that BluetoothManager delegates to; its constructor picks the
 * editor or the Android implementation.
 */
namespace LaserTag.Actor.Hardware.Bluetooth
{
    internal abstract class BluetoothStrategy
    {
        protected BluetoothStrategy()
        {
            
        }

        public abstract void Start();

        public abstract void Connect(BluetoothDeviceInfo device);

        public abstract void Write(string message);

        public abstract bool Discover();

        public abstract void Disconnect();
    }
}
