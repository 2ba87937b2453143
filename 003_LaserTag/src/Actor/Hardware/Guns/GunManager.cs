/*
 * Unity singleton that is the main entry point for gun hardware. Callers ask it to search,
 * connect, reconnect or stop, and each request becomes a state applied to its StateMachine, which
 * returns an AsyncToken. Outgoing messages are sent as state machine commands or written straight
 * through Write. Write serializes each message with MessageService and hands the text to the
 * Bluetooth protocol component created in Init. Incoming parsed messages reach subscribers through
 * FireMessageReceived. The device from the last successful connect is kept so that a reconnect can
 * run without naming a gun.
 */
using System.Collections.Generic;

using LaserTag.Actor.Hardware.Bluetooth;
using LaserTag.Actor.Hardware.Guns.Commands;
using LaserTag.Actor.Hardware.Guns.Domain.Messages;
using LaserTag.Actor.Hardware.Guns.Messages.Serialization;
using LaserTag.Actor.Hardware.Guns.States;
using LaserTag.Actor.Hardware.Protocol;

using SyroLio.Core;

using UnityEngine;

namespace LaserTag.Actor.Hardware.Guns
{
	public sealed class GunManager : MonoSingleton<GunManager>, IStateMachineContainer
	{
		public event System.Action<IMessage> MessageReceived;
		public event System.Action<GunInfo> GunAdded;

		public readonly StateMachine StateMachine;

		/// <summary>
		/// Set only by OnGunConnected. ConnectInfinitely falls back to it when no gun is passed.
		/// </summary>
		private GunInfo _lastConnectedGunInfo;
		
		public GunBluetoothProtocol Protocol
		{
			get; set;
		}

		public GunManager()
		{
			// The machine is built in the constructor, so StateMachine can stay readonly and is
			// ready before Init runs.
			StateMachine = new StateMachine(this);
			StateMachine.Changed += OnStateChanged;
		}

		protected override void Init()
		{
			// Protocol must be set before Write is called; otherwise Write fails inside its try
			// and only logs the error.
			Protocol = gameObject.AddComponent<GunBluetoothProtocol>();
			Protocol.Manager = BluetoothManager.Instance;
		}

		public void AddDevice(GunInfo gun)
		{
			if (GunAdded != null)
				GunAdded(gun);
		}

		public void Next(StateCommand previousState)
		{

		}

		public GameObject GameObject 
		{ 
			get 
			{ 
				return gameObject; 
			} 
		}

		public bool IsOnline
		{
			get
			{
				// Online means the current state is GunOnlineState. Connecting, searching and idle
				// states all count as offline.
				return StateMachine.State is GunOnlineState;
			}
		}

		private void OnStateChanged(StateMachine stateMachine)
		{
			MonoLog.LogFormat(MonoLogChannel.GunManager, "Changed state to '{0}'", stateMachine.State.GetType().Name);
		}

		public AsyncToken<StateCommand> Connect(GunInfo gun)
		{
			var connectToken = StateMachine.ApplyState<GunConnectingState>(gun).AsyncToken;
			// The responder records the connected device, which later lets ConnectInfinitely be
			// called with no arguments.
			connectToken.AddResponder(new Responder<StateCommand>(OnGunConnected));
			return connectToken;
		}

		public AsyncToken<StateCommand> ConnectInfinitely(GunInfo gun = null)
		{
			// Falls back to the last connected gun. If neither exists, the method returns null
			// instead of a token, so callers must check for null.
			if (gun == null)
				gun = _lastConnectedGunInfo;
			if (gun == null)
				return null;
			return StateMachine.ApplyState<GunReconnectState>(gun).AsyncToken;
		}

		public AsyncToken<StateCommand> Discover()
		{
			return StateMachine.ApplyState<GunSearchState>().AsyncToken;
		}

		public void Stop()
		{
			StateMachine.ApplyState<GunIdleState>();
		}

		internal void FireMessageReceived(IMessage message)
		{
			MessageReceived.SafeInvoke(message);
		}

		public AsyncToken<StateCommand> SendMessageToGun(IMessage message)
		{
			return StateMachine.Execute<SendMessageToGunCommand>(message).AsyncToken;
		}

		public AsyncToken<StateCommand> SendMessagesToGun(IEnumerable<IMessage> messages)
		{
			return StateMachine.Execute<SendMessagesToGunCommand>(messages).AsyncToken;
		}

		/// <summary>
		/// Returns the serialized text, or null if serialization threw. If serialization succeeds
		/// but Protocol.Write throws, the text is still returned even though nothing was sent.
		/// </summary>
		internal string Write(IMessage message)
		{
			string serializedMessage = null;
			try
			{
				serializedMessage = MessageService.Serialize(message);
				Protocol.Write(serializedMessage);
			}
			catch(System.Exception e)
			{
				MonoLog.LogException(MonoLogChannel.Messaging, e, "Unable to serialize message: {0}", message);
			}
			return serializedMessage;
		}

		/// <summary>
		/// Writes the messages one at a time, in order. A failing message is logged and does not
		/// stop the rest.
		/// </summary>
		public void Write(params IMessage[] messages)
		{
			foreach (var item in messages)
				Write(item);
		}

		private void OnGunConnected(StateCommand cmd)
		{
			// The token's command is read back as the connecting state so that its CurrentDevice
			// can be remembered.
			_lastConnectedGunInfo = (cmd as GunConnectingState).CurrentDevice;
		}
	}
}
