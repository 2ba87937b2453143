using System;
using System.Collections.Generic;
using SyroLio.Core;

namespace LaserTag.Actor.Hardware.Bluetooth
{
    public sealed class BluetoothManager : MonoSingleton<BluetoothManager>
    {
        public BluetoothManager()
        {
#if UNITY_EDITOR
            _strategy = new UnityEditorBluetoothStrategy();
#else
            _strategy = new AndroidBluetoothStrategy();
#endif
            _devices = new List<BluetoothDeviceInfo>();
        }

        public event Action<BluetoothDeviceInfo> DeviceReceived;
        public event Action<BluetoothDeviceConnectionState> ConnectionChanged;

        public event Action<string> MessageReceived;
        public event Action<string> MessageSent;
        public event Action DiscoverComplete;

        public BluetoothDeviceConnectionState State { get; private set; }

        public bool Connected
        {
            get { return State == BluetoothDeviceConnectionState.Connected; }
        }

        private readonly BluetoothStrategy _strategy;
        private readonly List<BluetoothDeviceInfo> _devices;
        private BluetoothDeviceInfo _device;

        internal T GetStrategy<T>() where T : BluetoothStrategy
        {
            return (T)(object)_strategy;
        }

        protected override void OnStart()
        {
            base.OnStart();

            transform.parent = null;
            transform.name = "BluetoothManager";

            _strategy.Start();
        }

        private void OnDiscoverDeviceFound(string message)
        {
            var device = new BluetoothDeviceInfo(message.Split(';')[0],
                message.Split(';')[1]);

            if (_devices.Find((knownDevice) => { return knownDevice.MacAddress.Equals(device.MacAddress);}) == null)
            {
                _devices.Add(device);
            }

            FireDeviceReceived(device);
        }

        private void OnConnectionChanged(string state)
        {
            var connectionState = (BluetoothDeviceConnectionState)int.Parse(state);
            FireConnectionChanged(connectionState);
        }

        public void OnMessageReceived(string message)
        {
            FireMessageReceived(message);
        }

        private void OnMessageSent(string message)
        {
            FireMessageSent(message);
        }

        private void OnDiscoverFinished(string message)
        {
            OnScheduledUpdate();
            FireDiscoverComplete();
        }

        public void Connect(BluetoothDeviceInfo device)
        {
            _device = device;
            Connect();
        }

        public void Connect()
        {
            _strategy.Connect(_device);
        }

        public void Write(string message)
        {
            _strategy.Write(message);
        }

        public bool Discover()
        {
            ScheduleUpdate(1);
            return _strategy.Discover();
        }

        public void Disconnect()
        {
            _strategy.Disconnect();
        }

        protected override void OnScheduledUpdate()
        {
            base.OnScheduledUpdate();
            foreach (var device in _devices)
            {
                FireDeviceReceived(device);
            }
        }

        internal void FireDiscoverComplete()
        {
            MonoLog.Log(MonoLogChannel.Bluetooth, "Finished");
            DiscoverComplete.SafeInvoke();
        }

        internal void FireMessageSent(string message)
        {
            MonoLog.Log(MonoLogChannel.Bluetooth, "Sent message:" + message);
            MessageSent.SafeInvoke(message);
        }

        internal void FireMessageReceived(string message)
        {
            MonoLog.Log(MonoLogChannel.Bluetooth, "Message received:" + message);
            MessageReceived.SafeInvoke(message);
        }

        internal void FireDeviceReceived(BluetoothDeviceInfo device)
        {
            DeviceReceived.SafeInvoke(device);
        }

        internal void FireConnectionChanged(BluetoothDeviceConnectionState state)
        {
            MonoLog.Log(MonoLogChannel.Bluetooth, "Connection is:" + state);
            State = state;
            ConnectionChanged.SafeInvoke(state);
        }
    }
}
