/*
 * A state command that discovers a server by listening for UDP multicast announcements on the
 * shared broadcast port and group. Starting the command opens the socket and begins a single
 * asynchronous receive. The callback parses an IP string from the packet, records it in ServerIps
 * and finishes the command after a short scheduled delay. Releasing the command leaves the group
 * and closes the socket.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;

using SyroLio.Core;

namespace LaserTag.Actor.UI.Debugs.Networking
{
    public sealed class DebugUnityLobbyCommand : StateCommand
    {
        private const int kSerializationHeaderLength = 17;
        /// <summary>
        /// Only a packet whose byte after the header equals this value yields an IP; with any other
        /// value ip stays empty.
        /// </summary>
        private const byte kStringRecordType = 6;

        private UdpClient _updClient;
        private IPEndPoint _endPoint;

        public DebugUnityLobbyCommand()
        {
            ServerIps = new List<string>();
        }

        public List<string> ServerIps { get; private set; }

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);
            LookUpForServer();
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
            CleanUp();
        }

        private void CleanUp()
        {
            if (null != _endPoint)
            {
                _endPoint = null;
            }

            if (null != _updClient)
            {
                // Leaves the multicast group before closing, because the socket is bound to the
                // group joined in LookUpForServer.
                _updClient.DropMulticastGroup(IPAddress.Parse(EditorToAndroidTransfer.SERVER_BROADCAST_GROUP));
                _updClient.Close();
                _updClient = null;
            }
        }

        private void LookUpForServer()
        {
            // Drops any earlier socket first, so a repeated lookup does not keep a second client
            // bound to the same port.
            CleanUp();

            MonoLog.Log(MonoLogChannel.MultiPlayer, "Looking for server");
            _endPoint = new IPEndPoint(IPAddress.Any, EditorToAndroidTransfer.SERVER_BROADCAST_PORT);
            _updClient = new UdpClient(_endPoint);
            _updClient.JoinMulticastGroup(IPAddress.Parse(EditorToAndroidTransfer.SERVER_BROADCAST_GROUP));
            // Only one receive is started and the callback does not start another, so only the
            // first packet that arrives is read.
            _updClient.BeginReceive(OnServerLookup, null);
        }

        private void OnServerLookup(IAsyncResult asyncResult)
        {
            // Ignores a receive that completes after the command has stopped running.
            if (IsRunning)
            {
                var buffer = _updClient.EndReceive(asyncResult, ref _endPoint);
                var ip = string.Empty;
                using (var recvStream = new MemoryStream(buffer))
                using (var reader = new BinaryReader(recvStream))
                {
                    // The packet holds a single serialized string record after the stream header.
                    reader.ReadBytes(kSerializationHeaderLength);
                    if (reader.ReadByte() == kStringRecordType)
                    {
                        // An Int32 field is skipped; ReadString then reads a 7-bit-encoded length
                        // prefix followed by the UTF-8 text.
                        reader.ReadInt32();
                        ip = reader.ReadString();
                    }
                }

                MonoLog.Log(MonoLogChannel.MultiPlayer, "Received server info " + ip);
                // Duplicates are ignored, but an empty ip from an unrecognised packet is still
                // added once.
                if (!ServerIps.Contains(ip))
                {
                    ServerIps.Add(ip);
                    // Finishing is deferred through the scheduled update rather than done here.
                    ScheduleUpdate(0.1f);
                }
            }
        }

        protected override void OnScheduledUpdate()
        {
            base.OnScheduledUpdate();
            // Reports success; callers read the result from ServerIps.
            FinishCommand(true);
        }
    }
}
