/*
 * Editor implementation that reaches no hardware: each call only invokes a public delegate that
 * editor code can hook.
 */
using System;

namespace LaserTag.Actor.Hardware.Bluetooth
{
    internal class UnityEditorBluetoothStrategy : BluetoothStrategy
    {
        public UnityEditorBluetoothStrategy()
        {
            
        }

        public Action Started;
        public Action<BluetoothDeviceInfo> Connected;
        public Action Discovered;
        public Action<string> Writed;

        public override void Start()
        {
            Started.SafeInvoke();
        }

        public override void Connect(BluetoothDeviceInfo device)
        {
            Connected.SafeInvoke(device);   
        }

        /// <summary>
        /// Always reports that discovery started.
        /// </summary>
        public override bool Discover()
        {
            Discovered.SafeInvoke();
            return true;
        }

        public override void Write(string message)
        {
            Writed.SafeInvoke(message);
            // Reports the write straight back as sent, so MessageSent listeners see every written
            // message at once.
            BluetoothManager.Instance.FireMessageSent(message);
        }

        public override void Disconnect()
        {
        }
    }
}
