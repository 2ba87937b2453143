/*
 * Connects a new IPv4 TCP socket to the client's server end point and retries until it succeeds.
 * TryToConnect starts BeginConnect; the callback either stores the connected socket and asks for a
 * quick update, or closes the socket and schedules a retry. OnScheduledUpdate then hands the
 * socket to the ConnectingListener from args[1], or tries again.
 */
using System;
using System.Net.Sockets;
using SyroLio.Core;
using LaserTag.Edge.Client.Core.Extentions;

namespace LaserTag.Edge.Client.States
{
    [ReleaseOnApplicationQuitTrigger]
    internal sealed class ConnectingState : AEdgeClientState
    {
        private ConnectingListener _listener;

        private Socket _socket = null;
        /// <summary>
        /// Set while a connect is in flight; the callback clears it, except when the callback runs
        /// before BeginConnect returns and the assignment overwrites it.
        /// </summary>
        private IAsyncResult _connectionResult = null;


        public ConnectingState()
            : base()
        {
        }


        protected override void OnStart(object[] args)
        {
            base.OnStart(args);

            _listener = (ConnectingListener)args[1];

            MonoLog.Log(
                EdgeClientLogChannel.EdgeClient, 
                string.Format("Try to establish connection to Edge: [{0}:{1}]", Client.ServerEndPoint.Address, Client.ServerEndPoint.Port));
            TryToConnect();
        }


        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();

            if (null != _connectionResult)
            {
                var socket = (Socket)_connectionResult.AsyncState;
                // A connect that completes before BeginConnect returns leaves _connectionResult set;
                // the socket it established is handed on, not closed. A pending one is closed too; one
                // closed after a failed attempt is no longer Connected, and is not polled.
                if (socket != _socket)
                {
                    if (socket.Connected && socket.IsAvailableAndConnected())
                        socket.Shutdown(SocketShutdown.Both);
                    socket.Close();
                }
            }
        }


        private void TryToConnect()
        {
            _connectionResult = null;

            try
            {
                // InterNetwork limits this to IPv4 end points; each attempt uses a fresh socket,
                // as a failed one is closed.
                var socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                _connectionResult = socket.BeginConnect(Client.ServerEndPoint, OnConnectCallback, socket);
            }
            catch (Exception exception)
            {
                MonoLog.LogException(
                    EdgeClientLogChannel.EdgeClient,
                    exception,
                    "Unable to establish connection.");

                // A synchronous failure takes the same retry path as a failed callback.
                ScheduleConnect();
            }
        }


        private void OnConnectCallback(IAsyncResult ar)
        {
            // Ignore MonoCommands that are not running (callbacks should be disableb)
            if (!IsRunning) return;

            _connectionResult = null;

            try
            {
                // Complete the connection.
                var socket = (Socket)ar.AsyncState;
                socket.EndConnect(ar);

                MonoLog.Log(EdgeClientLogChannel.EdgeClient, string.Format("Socket connected to {0}", socket.RemoteEndPoint));

                _socket = socket;
                // The listener is called from OnScheduledUpdate, not from this socket callback.
                ScheduleUpdate(0.001F, false);
            }
            catch
            {
                ((Socket)ar.AsyncState).Close();
                // The failed socket is closed before the retry creates a new one.
                ScheduleConnect();
            }
        }


        private void ScheduleConnect()
        {
            ScheduleUpdate(1, false);
        }


        protected override void OnScheduledUpdate()
        {
            base.OnScheduledUpdate();

            if (null != _socket)
            {
                // Hands over the socket; this state makes no further use of it and does not close
                // it on release.
                _listener.ConnectionEstablished(_socket);
            }
            else
            {
                TryToConnect();
            }
        }
    }
}
