/*
 * A component that wraps Unity's legacy Network API: it hosts a server or connects to one, keeps a
 * list of connected players, and turns Unity's network messages into C# events. Unity invokes the
 * private On... methods by name on this component, which needs a NetworkView beside it. Destroying
 * the component disconnects.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace LaserTag.Actor.UI.Debugs.Networking
{
    [RequireComponent(typeof(NetworkView))]
    public sealed class DebugUnityNetworkingBehaviour : MonoBehaviour
    {
        /// <summary>
        /// Filled on player connection and emptied on disconnection; readonly guards only the
        /// reference, not the contents.
        /// </summary>
        public readonly List<NetworkPlayer> Players;

        public DebugUnityNetworkingBehaviour()
        {
            Players = new List<NetworkPlayer>();
        }

        /// <summary>
        /// Set once the server reports it is initialized, and never reset here.
        /// </summary>
        public bool IsServerInitialized { get; private set; }

        private void OnDestroy()
        {
            // Destroying the component ends any connection, so a failed component can simply be
            // destroyed and replaced.
            Network.Disconnect();
        }

        public string IpAddress
        {
            get
            {
                // The address of the local network player, not of a remote peer.
                return Network.player.ipAddress;
            }
        }

        private void OnServerInitialized()
        {
            IsServerInitialized = true;
        }

        private void OnPlayerConnected(NetworkPlayer player)
        {
            Players.Add(player);
            MonoLog.LogFormat(MonoLogChannel.MultiPlayer, "Player {0}:{1} joined to room", player.ipAddress, player.port);
        }

        public event Action ConnectionError;

        /// <summary>
        /// Logs the failure and notifies subscribers through ConnectionError.
        /// </summary>
        private void OnFailedToConnect(NetworkConnectionError error)
        {
            MonoLog.LogFormat(MonoLogChannel.MultiPlayer, "Can`t connect to server {0}", error);

            if (null != ConnectionError)
            {
                ConnectionError();
            }
        }

        public event Action PlayerDisconnected;

        private void OnPlayerDisconnected(NetworkPlayer player)
        {
            Players.Remove(player);
            MonoLog.LogFormat(MonoLogChannel.MultiPlayer, "Player {0} {1}:{2} left room", player.guid, player.ipAddress, player.port);

            if(null != PlayerDisconnected)
            {
                PlayerDisconnected();
            }
        }

        /// <summary>
        /// Only logged; no event is raised for this case.
        /// </summary>
        private void OnDisconnectedFromServer(NetworkDisconnection info)
        {
            MonoLog.LogFormat(MonoLogChannel.MultiPlayer, "Can`t connect to server {0}", info);
        }

        public event Action<string> MessageReceived;

        public void SendRemoteMessage(string message)
        {
        }

        public NetworkConnectionError TryToConnect(string ipAddress, int port)
        {
            // TestConnection runs only when the connect call itself reported no error.
            var error = Network.Connect(ipAddress, port);
            if (error == NetworkConnectionError.NoError)
            {
                Network.TestConnection ();
            }

            return error;
        }

        public NetworkConnectionError CreateServer(int port)
        {
            // Allows at most two connections on the given port, with NAT punchthrough turned off.
            return Network.InitializeServer(2, port, false);
        }
    }
}
