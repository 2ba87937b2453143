/*
 * Wraps one connected socket for the transport layer. Init stores the socket, then starts
 * ReadyState with a TransportMessageListener whose callbacks are the private OnMessageReceived and
 * OnConnectionLost, which forward to the public events. SendoutMessage runs a send command on the
 * current socket and returns its token; releasing resources shuts down and closes the socket.
 */
using System.Net;
using System.Net.Sockets;
using SyroLio.Core;
using LaserTag.Edge.Client.Core.Extentions;
using LaserTag.Edge.Client.Domain.Messages.Layers.Transport;
using LaserTag.Edge.Client.Messages.Layers.Transport.Commands;
using LaserTag.Edge.Client.Messages.Layers.Transport.States;

namespace LaserTag.Edge.Client.Messages.Layers.Transport
{
    [ReleaseOnApplicationQuitTrigger]
    internal sealed class TransportMessageClient : AMessageClient
    {
        public delegate void MessageReceivedEventDelegate(ReceivedTransportMessageInfo messageInfo);

        public delegate void ConnectionLostEventDelegate();

        private MessageReceivedEventDelegate _messageReceived = null;
        private ConnectionLostEventDelegate _connectionLost = null;
        /// <summary>
        /// Cached in Init so the close log can still name the remote end.
        /// </summary>
        private EndPoint _socketEndPoint = null;


        public event MessageReceivedEventDelegate MessageReceived
        {
            add { _messageReceived += value; }
            remove { _messageReceived -= value; }
        }

        public event ConnectionLostEventDelegate ConnectionLost
        {
            add { _connectionLost += value; }
            remove { _connectionLost -= value; }
        }


        public TransportMessageClient()
        {
        }


        public Socket Socket { get; private set; }


        /// <summary>
        /// Listening and reachability checks start immediately; SendoutMessage called before Init
        /// passes a null Socket to the send command.
        /// </summary>
        public void Init(Socket socket)
        {
            Socket = socket;
            _socketEndPoint = socket.RemoteEndPoint;

            StateMachine.Execute<ReadyState>(
                this,
                new TransportMessageListener(OnMessageReceived, OnConnectionLost));
        }


        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();

            CloseSocket();
        }


        private void CloseSocket()
        {
            // Closing twice does nothing more: the second call finds Socket null and returns.
            if (null == Socket) return;

            MonoLog.Log(EdgeClientLogChannel.EdgeClient, string.Format("Closing socket {0}", _socketEndPoint));

            try
            {
                try
                {
                    // Close the socket carefully
                    if (Socket.IsAvailableAndConnected())
                    {
                        // This closes the socket right away. With this there is no need
                        // to wait for confirmation of closing the socket.
                        Socket.Shutdown(SocketShutdown.Both);
                    }
                }
                finally
                {
                    // Close runs even if Shutdown throws; any exception from either is swallowed,
                    // and the finally below clears both fields regardless.
                    Socket.Close();
                }
            }
            catch
            {
                // ignored
            }
            finally
            {
                Socket = null;
                _socketEndPoint = null;
            }
        }


        private void OnMessageReceived(ReceivedTransportMessageInfo messageInfo)
        {
            // With no subscribers, received messages and losses are dropped without notice.
            if (_messageReceived != null)
                _messageReceived(messageInfo);
        }

        private void OnConnectionLost()
        {
            if (_connectionLost != null)
                _connectionLost();
        }


        /// <summary>
        /// Each call starts its own send command; the token reports that command's completion.
        /// </summary>
        public AsyncToken<StateCommand> SendoutMessage(string message) 
        { 
            return StateMachine
                .Execute<SendTransportMessageCommand>(Socket, message)
                .AsyncToken;
        }
    }
}
