/*
 * Drives the live socket link to the server. Connect stores the endpoint and configuration, then
 * enters a connecting state. When a socket arrives, it wraps the socket in a child
 * PresentationMessageClient and runs the initializing handshake. Whenever that message client
 * reports a lost connection, it starts connecting again, so the client keeps retrying until
 * Disconnect. Outgoing messages and requests are handed to state machine commands.
 */
using System.Net;
using System.Net.Sockets;
using LaserTag.Edge.Client.Commands;
using LaserTag.Edge.Client.Domain;
using LaserTag.Edge.Client.Domain.Messages;
using LaserTag.Edge.Client.Messages.Layers.Presentation;
using LaserTag.Edge.Client.States;
using SyroLio.Extentions;

namespace LaserTag.Edge.Client
{
	public sealed class EdgeClient : AEdgeClient
	{
		#region Fields
		private PresentationMessageClient _messageClient = null;
		#endregion

		#region Constructor
		/// <summary>
		/// The private constructor blocks use of new, so the client only exists as a component
		/// added to a GameObject.
		/// </summary>
		private EdgeClient()
		{
		}
		#endregion

		#region Connection handling
		public override void Disconnect()
		{
			// The message client goes first, so its ConnectionLost cannot start a reconnect after
			// the base has moved to Disconnected.
			RemoveMessageClient();
			
			base.Disconnect();
		}

		private void RemoveMessageClient()
		{
            // Events are unhooked before Destroy so that a stale message client can no longer
            // reach this client.
            if (_messageClient != null)
			{
				_messageClient.ConnectionLost -= OnConnectionLost;
				_messageClient.MessageReceived -= OnMessageReceived;

				Destroy(_messageClient.gameObject);
				_messageClient = null;
			}
		}

		public override void Connect(IPEndPoint serverEndPoint, EdgeClientConfiguration configuration)
		{
			base.Connect(serverEndPoint, configuration);

			TryToConnect();
		}

		private void TryToConnect()
		{
			// This is the single reconnect path, used by Connect and OnConnectionLost, and it
			// always drops the previous message client first.
			RemoveMessageClient();

			// The state machine switches before State is set, so StateChanged handlers see the new
			// state already running.
			StateMachine.ApplyState<ConnectingState>(this, new ConnectingListener(OnConnectionEstablished));
			State = EdgeClientState.Connecting;
		}

		private void OnConnectionEstablished(Socket socket)
        {
			// This guards against a second socket arriving while an earlier message client still
			// exists.
			RemoveMessageClient();

            _messageClient = gameObject.AddChildComponent<PresentationMessageClient>();

			_messageClient.ConnectionLost += OnConnectionLost;
			_messageClient.MessageReceived += OnMessageReceived;

			// Init runs after the handlers are attached, so losses or messages raised during
			// startup are not missed.
			_messageClient.Init(socket, Configuration);

			// The handshake listener leads to the base OnInitialized on success or
			// OnIncompatibleVersion on a version mismatch.
			StateMachine.ApplyState<InitializingState>(this, new InitializingListener(OnInitialized, OnIncompatibleVersion));
			State = EdgeClientState.Initializing;
		}

		private void OnConnectionLost()
		{
			TryToConnect();
		}
		#endregion

		#region Messages handling
		internal override void SendoutMessage(OutMessage message, MessageListener listener = null)
		{
			// _messageClient is null while connecting, and SendMessageCommand treats that as an
			// immediate fault.
			StateMachine.Execute<SendMessageCommand>(_messageClient, message, listener);
		}

		public override void SendRequest(OutRequest request, RequestResponder responder = null)
		{
			// The client itself is passed because SendRequestCommand needs both SendoutMessage and
			// ResponseReceived.
			StateMachine.Execute<SendRequestCommand>(this, request, responder);
		}
		#endregion
	}
}
