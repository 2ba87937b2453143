/*
 * Watches device reachability while the transport is ready and reports loss through the shared
 * TransportMessageListener. OnStart checks once right away and schedules further checks, and
 * resuming from a pause triggers one more; nothing is reported when the network comes back.
 */
using UnityEngine;
using SyroLio.Core;

namespace LaserTag.Edge.Client.Messages.Layers.Transport.Commands
{
    internal sealed class DetectNetworkConnectionCommand : StateCommand
    {
        private TransportMessageListener _messageListener;


        public DetectNetworkConnectionCommand()
            : base()
        {
        }


        protected override void OnStart(object[] args)
        {
            base.OnStart(args);

            _messageListener = (TransportMessageListener)args[0];

            CheckOnInternetReachability();
            ScheduleUpdate(1, true);
        }


        protected override void OnScheduledUpdate()
        {
            base.OnScheduledUpdate();

            CheckOnInternetReachability();
        }


        private void CheckOnInternetReachability()
        {
            // Only NotReachable counts; every check that finds it calls ConnectionLost again, so
            // the listener may be told more than once.
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                MonoLog.LogWarning(EdgeClientLogChannel.EdgeClient, "Network is unreachable.");
                _messageListener.ConnectionLost();
            }
        }

        private void OnApplicationPause(bool isPaused)
        {
            // Ignore MonoCommands that are not running (callbacks should be disableb)
            if (!IsRunning) return;

            if (!isPaused)
                CheckOnInternetReachability();
        }
    }
}
