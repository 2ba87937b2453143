/*
 * Forwards calls made on the UnityEditorBluetoothStrategy (connect, discover, write) as text
 * commands through the EditorToAndroidTransfer taken from args[1]. Event messages that come back
 * are parsed and replayed by firing the matching BluetoothManager events locally. Listeners of
 * BluetoothManager therefore see these events as if they had been raised locally. Every
 * subscription made in OnStart is removed in OnReleaseResources.
 */
using Core = SyroLio.Core;
using System;
using LaserTag.Actor.Hardware.Bluetooth;
using LaserTag.Actor.States;

namespace LaserTag.Actor.UI.Debugs.Networking
{
    public sealed class ListenEditorTransfersState : AppState
    {
        private EditorToAndroidTransfer _transfer;

        public ListenEditorTransfersState()
        {

        }


        protected override void OnStart(object[] args)
        {
            base.OnStart(args);

            _transfer = (EditorToAndroidTransfer)args[1];
            _transfer.MessageReceived += OnMessageReceived;

            // The strategy is looked up by type both here and on release, so the unsubscribes only
            // work if GetStrategy returns the same instance both times.
            var bt = Core.MonoSingleton<BluetoothManager>.Instance.GetStrategy<UnityEditorBluetoothStrategy>();
            bt.Started += OnStarted;
            bt.Connected += OnConnected;
            bt.Discovered += OnDiscovered;
            bt.Writed += OnWrited;
        }


        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();

            _transfer.MessageReceived -= OnMessageReceived;
            _transfer = null;

            var bt = Core.MonoSingleton<BluetoothManager>.Instance.GetStrategy<UnityEditorBluetoothStrategy>();
            bt.Started -= OnStarted;
            bt.Connected -= OnConnected;
            bt.Discovered -= OnDiscovered;
            bt.Writed -= OnWrited;
        }


        private void OnMessageReceived(string message)
        {
            // Fields after the prefix are positional. For example, "OnDeviceReceived;Gun;AA:BB"
            // gives name "Gun" and MAC "AA:BB".
            var parts = message.Split(';');

            if (message.StartsWith("OnDiscoverComplete;"))
            {
                Core.MonoSingleton<BluetoothManager>.Instance.FireDiscoverComplete();
            }
            else if (message.StartsWith("OnMessageSent;"))
            {
                // Only parts[1] is forwarded, so a payload that contains ';' arrives cut off at
                // its first separator.
                Core.MonoSingleton<BluetoothManager>.Instance.FireMessageSent(parts[1]);
            }
            else if (message.StartsWith("OnMessageReceived;"))
            {
                Core.MonoSingleton<BluetoothManager>.Instance.FireMessageReceived(parts[1]);
            }
            else if (message.StartsWith("OnDeviceReceived;"))
            {
                Core.MonoSingleton<BluetoothManager>.Instance.FireDeviceReceived(new BluetoothDeviceInfo(parts[1], parts[2]));
            }
            else if (message.StartsWith("OnConnectionChanged;"))
            {
                // Turns the enum name sent by ListenAndroidTransfersState back into a value; a
                // name the enum does not define throws ArgumentException.
                var state = (BluetoothDeviceConnectionState)Enum.Parse(typeof(BluetoothDeviceConnectionState), parts[1]);

                Core.MonoSingleton<BluetoothManager>.Instance.FireConnectionChanged(state);
            }
            else
            {
                // An unknown command is only logged and otherwise ignored.
                MonoLog.LogWarning(MonoLogChannel.MultiPlayer, "Unrecognized remote message command " + message);
            }
        }


        /// <summary>
        /// Started has no remote command, so this handler does nothing.
        /// </summary>
        private void OnStarted()
        {
        }


        private void OnConnected(BluetoothDeviceInfo info)
        {
            // Builds the "Connect;name;mac" form that ListenAndroidTransfersState splits into
            // parts[1] and parts[2].
            SendRemoteMethod("Connect;" + info.Name + ";" + info.MacAddress);
        }


        private void OnDiscovered()
        {
            SendRemoteMethod("Discover;");
        }


        private void OnWrited(string message)
        {
            // The text is appended as it is; the receiver writes only the part up to the next ';'.
            SendRemoteMethod("Write;" + message);
        }


        private void SendRemoteMethod(string message)
        {
            _transfer.SendRemoteMessage(message);
        }
    }
}
