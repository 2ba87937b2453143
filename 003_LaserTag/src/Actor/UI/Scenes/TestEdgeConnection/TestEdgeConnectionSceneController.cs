/*
 * A test screen that connects the device to the local game hub over Wi-Fi and disconnects it
 * again. Two UI buttons drive the shared Wi-Fi client adapter. The static constructor turns on
 * logging first, and the start hook subscribes to the adapter's state changes. A connect click
 * builds an endpoint from the Edge config's address and the configured client port, and the adapter does the
 * rest.
 */
using System.Net;
using LaserTag.Actor.Domain;
using LaserTag.Actor.Edge.WiFi;
using LaserTag.Edge.Client;
using SyroLio.Core;
using SyroLio.UI;

namespace LaserTag.Actor.UI.Scenes.TestEdgeConnection
{
    public sealed class TestEdgeConnectionSceneController : UISceneController, IStateMachineContainer
    {
        /// <summary>
        /// Runs once, before the first use of the type, so every listed log channel is enabled
        /// before any connection traffic is logged, including the hub client's and the global
        /// server's channels.
        /// </summary>
        static TestEdgeConnectionSceneController()
        {
            MonoLog.Channels.Add(MonoLogChannel.Exceptions);
            MonoLog.Channels.Add(MonoLogChannel.Test);
            MonoLog.Channels.Add(MonoLogChannel.Leaks);
            MonoLog.Channels.Add(MonoLogChannel.LazerTag);
            MonoLog.Channels.Add(MonoLogChannel.Messaging);
            MonoLog.Channels.Add(MonoLogChannel.SettingsParser);
            MonoLog.Channels.Add(MonoLogChannel.Game);
            MonoLog.Channels.Add(MonoLogChannel.MultiPlayer);
            MonoLog.Channels.Add(MonoLogChannel.In);
            MonoLog.Channels.Add(MonoLogChannel.Out);
            MonoLog.Channels.Add(MonoLogChannel.UI);
            MonoLog.Channels.Add(MonoLogChannel.QRCode);
            MonoLog.Channels.Add(MonoLogChannel.Scene);
            MonoLog.Channels.Add(MonoLogChannel.License);
            MonoLog.Channels.Add(MonoLogChannel.Bluetooth);

            MonoLog.Channels.Add(EdgeClientLogChannel.EdgeClient);
            MonoLog.Channels.Add(EdgeClientLogChannel.EdgeClient_Registry);
            MonoLog.Channels.Add(EdgeClientLogChannel.EdgeClient_Serialization);
            MonoLog.Channels.Add(EdgeClientLogChannel.EdgeClient_OUT);
            MonoLog.Channels.Add(EdgeClientLogChannel.EdgeClient_IN);

            MonoLog.Channels.Add(MonoLogChannel.GlobalServer);
            MonoLog.Channels.Add(MonoLogChannel.GS_Out);
            MonoLog.Channels.Add(MonoLogChannel.GS_In);
        }

        public void Next(StateCommand previousState)
        {
        }

        public UnityEngine.GameObject GameObject
        {
            get { return gameObject; }
        }

        /// <summary>
        /// Resolved on each access through the MonoSingleton, so the scene, the event subscription
        /// and both buttons all act on one shared adapter instance.
        /// </summary>
        private WiFiClientAdapter ClientAdapter
        {
            get { return MonoSingleton<WiFiClientAdapter>.Instance; }
        }

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);
            // Subscribes after the base start logic has run, so state changes raised by any later
            // connect or disconnect reach this controller.
            ClientAdapter.StateChanged += OnEdgeClientStateChanged;
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
            ClientAdapter.StateChanged -= OnEdgeClientStateChanged;
        }

        private void OnEdgeClientStateChanged()
        {
        }

        public void OnConnectClick()
        {
            // Parses the Edge config's address on every click; the port is added in ConnectToEdge.
            ConnectToEdge(IPAddress.Parse(AppConfig.Edge.DefaultServerIpAddress));
        }

        private void ConnectToEdge(IPAddress address)
        {
            // The port always comes from AppConfig.Edge.ClientConnectionPort.
            ClientAdapter.Connect(new IPEndPoint(address, AppConfig.Edge.ClientConnectionPort));
        }

        public void OnDisconnectClick()
        {
            ClientAdapter.Disconnect();
        }

        public void OnSendDamageNotificationClick()
        {
            ClientAdapter.SendDamageNotification(TeamType.Red, 1, 10, false);
        }

        public void OnSendExterminatedByNotificationClick()
        {
            ClientAdapter.SendExterminatedByNotification(TeamType.Red, 1, 100, VipType.Off, TeamType.Blue, 10);
        }
    }
}
