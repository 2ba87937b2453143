/*
 * Drives Bluetooth on Android by calling Java methods by name on the current Unity activity. Start
 * fetches that activity and calls its Initialize method. Every other operation forwards to the
 * same object, so Start must run before any of them.
 */
using UnityEngine;

namespace LaserTag.Actor.Hardware.Bluetooth
{
    internal sealed class AndroidBluetoothStrategy : BluetoothStrategy
    {
        public AndroidBluetoothStrategy()
        {
            
        }

        private AndroidJavaObject _activityObject;

        public override void Start()
        {
            using (var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                if (unityPlayer != null)
                {
                    MonoLog.Log(MonoLogChannel.Bluetooth, "BluetoothManager plugin found");
                }
                // Every later call goes to this activity object, which must provide Initialize,
                // Connect, Write, Discover and Disconnect.
                _activityObject = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                if (_activityObject != null)
                {
                    MonoLog.Log(MonoLogChannel.Bluetooth, "BluetoothManager class instance obtained");
                }
                _activityObject.Call("Initialize");
            }
        }

        public override void Connect(BluetoothDeviceInfo device)
        {
            // The MAC address and the pin derived from the device name go as two string arguments.
            _activityObject.Call("Connect", device.MacAddress, device.Pin);
        }

        public override void Write(string message)
        {
            _activityObject.Call("Write", message);
        }

        public override bool Discover()
        {
            return _activityObject.Call<bool>("Discover");
        }

        public override void Disconnect()
        {
            _activityObject.Call("Disconnect");
        }
    }
}
