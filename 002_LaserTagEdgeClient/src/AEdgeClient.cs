/*
 * Shared base for the real and stub clients. It owns the StateMachine that runs the current state
 * and exposes the connection State, raising StateChanged only on real changes. Received messages
 * are routed by kind: notifications and requests go to public events, and responses go to the
 * internal ResponseReceived that request commands listen on. Subclasses implement sending, while
 * OnInitialized and OnIncompatibleVersion move the client into the final handshake states.
 */
using System.Net;
using LaserTag.Edge.Client.Domain;
using LaserTag.Edge.Client.Domain.Messages;
using LaserTag.Edge.Client.States;
using SyroLio.Core;
using UnityEngine;

namespace LaserTag.Edge.Client
{
    public abstract class AEdgeClient : MGMonoBehaviour, IStateMachineContainer
	{
		#region Delegates
		public delegate void StateChangedEventDelegate();
		internal delegate void ResponseReceivedEventDelegate(ResponseReport report);
		public delegate void NotificationReceivedEventDelegate(NotificationReport report);
		public delegate void RequestReceivedEventDelegate(RequestReport report);
		#endregion

		#region Fields
		/// <summary>
		/// Built in the constructor with this client as its container; every state and command
		/// change goes through it.
		/// </summary>
		public readonly StateMachine StateMachine;

		EdgeClientState _state = EdgeClientState.Disconnected;

		ResponseReceivedEventDelegate _responseReceived = null;
		StateChangedEventDelegate _stateChanged = null;
		NotificationReceivedEventDelegate _notificationReceived = null;
		RequestReceivedEventDelegate _requestReceived = null;
		#endregion

		#region Constructor
		protected AEdgeClient()
		{
			StateMachine = new StateMachine(this);
		}
		#endregion

		#region Properties
		public IPEndPoint ServerEndPoint { get; private set; }
		public EdgeClientConfiguration Configuration { get; private set; }
		public IncompatibleVersionInformation IncompatibleVersionInfo { get; private set; }

		public EdgeClientState State
		{
			get { return _state; }
			protected set
			{
				// Assigning the current state again raises no StateChanged.
				if (_state != value)
				{
					_state = value;

					if (_stateChanged != null)
					{
						_stateChanged();
					}
				}

			}
		}

		/// <summary>
		/// This event is internal so only this assembly's request commands see responses, and each
		/// one filters them by Id.
		/// </summary>
		internal event ResponseReceivedEventDelegate ResponseReceived
		{
			add { _responseReceived += value; }
			remove { _responseReceived -= value; }
		}

		public event StateChangedEventDelegate StateChanged
		{
			add { _stateChanged += value; }
			remove { _stateChanged -= value; }
		}

		public event NotificationReceivedEventDelegate NotificationReceived
		{
			add { _notificationReceived += value; }
			remove { _notificationReceived -= value; }
		}

		public event RequestReceivedEventDelegate RequestReceived
		{
			add { _requestReceived += value; }
			remove { _requestReceived -= value; }
		}
		#endregion

		#region Interaction
		/// <summary>
		/// Does nothing when the state machine reports that a state has finished.
		/// </summary>
		public void Next(StateCommand previousState)
		{
		}
		#endregion

		#region MonoBehaviour
		public GameObject GameObject
		{
			get { return gameObject; }
		}

		protected override void Start()
		{
			base.Start();     

			// Names the GameObject after the concrete class, for example EdgeClient or
			// StubEdgeClient.
			name = GetType().Name;
		}
        #endregion

		#region Connection handling
		public virtual void Connect(IPEndPoint serverEndPoint, EdgeClientConfiguration configuration)
        {
			// Cleared so a new connection does not report a mismatch left from an earlier attempt.
			IncompatibleVersionInfo = null;

			ServerEndPoint = serverEndPoint;
            Configuration = configuration;
		}

		public virtual void Disconnect()
		{
			IncompatibleVersionInfo = null;

			// As in every transition here, the state is applied before State changes, so
			// StateChanged handlers see it already running.
			StateMachine.ApplyState<DisconnectedState>();
			State = EdgeClientState.Disconnected;
		}

		protected void OnInitialized()
		{
            StateMachine.ApplyState<ConnectedState>(this);
			State = EdgeClientState.Connected;
		}

		internal void OnIncompatibleVersion(IncompatibleVersionInformation info)
		{
			// Stored before the state changes, so StateChanged handlers can already read the
			// supported versions.
			IncompatibleVersionInfo = info;

			StateMachine.ApplyState<IncompatibleVersionState>(this);
			State = EdgeClientState.Incompatible;
		}
        #endregion

		#region Messages handling
		internal void OnMessageReceived(InMessageReport report)
		{
			// Each message is wrapped with its receive time, and it is dropped silently when
			// nobody subscribes.
			if (report.Message is InNotification) {
				if (_notificationReceived != null) {
					_notificationReceived(new NotificationReport((InNotification)report.Message, report.ReceivedAt));
				}
                
            } else if (report.Message is InRequest) {
				if (_requestReceived != null) {
					_requestReceived(new RequestReport((InRequest)report.Message, report.ReceivedAt));
				}

            } else if (report.Message is InResponse) {
				if (_responseReceived != null) {
					_responseReceived(new ResponseReport((InResponse)report.Message, report.ReceivedAt));
				}

            } else {
				// A message of any other kind is logged and then dropped.
				MonoLog.LogWarning(EdgeClientLogChannel.EdgeClient_IN, "Unknown kind of message received: " + report.Message);
			}
		}

		/// <summary>
		/// Responses and notifications need no reply tracking, so they go straight to
		/// SendoutMessage; only requests use SendRequest.
		/// </summary>
		public void SendResponse(OutResponse response, MessageListener listener = null)
        {
			SendoutMessage(response, listener);
		}

		public void SendNotification(OutNotification notification, MessageListener listener = null)
        {
			SendoutMessage(notification, listener);
		}

		/// <summary>
		/// EdgeClient implements this through its socket commands, and StubEdgeClient reports an
		/// immediate success.
		/// </summary>
		internal abstract void SendoutMessage(OutMessage message, MessageListener listener = null);
		public abstract void SendRequest(OutRequest request, RequestResponder responder = null);
		#endregion
	}
}
