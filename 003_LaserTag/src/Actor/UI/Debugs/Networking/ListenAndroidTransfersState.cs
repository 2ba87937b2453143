/*
 * Bridges a remote peer to the local Bluetooth and gun hardware through the
 * EditorToAndroidTransfer passed in args[1]. Incoming text commands become BluetoothManager
 * connect or discover calls, or writes to the gun protocol. Each of the five subscribed
 * BluetoothManager events is sent back as a semicolon-separated text message. OnStart and
 * OnReleaseResources add and remove the same handlers, so the two lists must change together. The
 * formats match ListenEditorTransfersState, which sends these commands and parses these events.
 */
using UnityEngine;
using Core = SyroLio.Core;
using LaserTag.Actor.Hardware.Guns;
using LaserTag.Actor.Hardware.Bluetooth;

namespace LaserTag.Actor.UI.Debugs.Networking
{
    public sealed class ListenAndroidTransfersState : Core.StateCommand
    {
        private EditorToAndroidTransfer _transfer;

        public ListenAndroidTransfersState()
        {

        }


        protected override void OnStart(object[] args)
        {
            base.OnStart(args);

            // The transfer is taken from args[1]; args[0] is not read by this state.
            _transfer = (EditorToAndroidTransfer)args[1];
            _transfer.MessageReceived += OnRemoteMessageReceived;
            _transfer.PlayerDisconnected += OnPlayerDisconnected;

            Core.MonoSingleton<BluetoothManager>.Instance.DeviceReceived += OnDeviceReceived;
            Core.MonoSingleton<BluetoothManager>.Instance.ConnectionChanged += OnConnectionChanged;
            Core.MonoSingleton<BluetoothManager>.Instance.MessageReceived += OnMessageReceived;
            Core.MonoSingleton<BluetoothManager>.Instance.MessageSent += OnMessageSent;
            Core.MonoSingleton<BluetoothManager>.Instance.DiscoverComplete += OnDiscoverComplete;


            // Keeps the device from dimming or sleeping while this state runs.
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
        }


        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();

            _transfer.MessageReceived -= OnRemoteMessageReceived;
            _transfer.PlayerDisconnected -= OnPlayerDisconnected;
            _transfer = null;

            Core.MonoSingleton<BluetoothManager>.Instance.DeviceReceived -= OnDeviceReceived;
            Core.MonoSingleton<BluetoothManager>.Instance.ConnectionChanged -= OnConnectionChanged;
            Core.MonoSingleton<BluetoothManager>.Instance.MessageReceived -= OnMessageReceived;
            Core.MonoSingleton<BluetoothManager>.Instance.MessageSent -= OnMessageSent;
            Core.MonoSingleton<BluetoothManager>.Instance.DiscoverComplete -= OnDiscoverComplete;
        }


        private void OnPlayerDisconnected()
        {
        }


        private void OnRemoteMessageReceived(string message)
        {
            // Fields are positional after splitting on ';'. For example, "Connect;Gun;AA:BB" gives
            // parts[1]="Gun" and parts[2]="AA:BB". A Connect message with fewer than three fields
            // would throw IndexOutOfRangeException on parts[2].
            var parts = message.Split(';');

            if (message.StartsWith("Connect;"))
            {
                // The fields are passed in name-then-MAC order, the same order that
                // OnDeviceReceived and ListenEditorTransfersState.OnConnected write them.
                Core.MonoSingleton<BluetoothManager>.Instance.Connect(new BluetoothDeviceInfo(parts[1], parts[2]));
            }
            else if (message.StartsWith("Discover;"))
            {
                Core.MonoSingleton<BluetoothManager>.Instance.Discover();
            }
            else if (message.StartsWith("Write;"))
            {
                // Only the field after the first ';' is written, so "Write;A;B" writes just "A".
                Core.MonoSingleton<GunManager>.Instance.Protocol.Write(parts[1]);
            }
            else {
                // A message with no known prefix is passed to the gun protocol whole, unchanged.
                Core.MonoSingleton<GunManager>.Instance.Protocol.Write(message);
            }
        }

        private void SendRemoteEvent(string message)
        {
            _transfer.SendRemoteMessage(message);
        }


        private void OnDiscoverComplete()
        {
            SendRemoteEvent("OnDiscoverComplete;");
        }


        private void OnMessageSent(string message)
        {
            SendRemoteEvent("OnMessageSent;" + message);
        }


        private void OnMessageReceived(string message)
        {
            SendRemoteEvent("OnMessageReceived;" + message);
        }


        private void OnConnectionChanged(BluetoothDeviceConnectionState state)
        {
            // The enum is appended by its ToString name, which ListenEditorTransfersState turns
            // back into a value with Enum.Parse.
            SendRemoteEvent("OnConnectionChanged;" + state);
        }


        private void OnDeviceReceived(BluetoothDeviceInfo info)
        {
            // Name and MAC are joined with ';', so a device name containing ';' would shift the
            // receiver's fields.
            SendRemoteEvent("OnDeviceReceived;" + info.Name + ";" + info.MacAddress);
        }
    }
}
