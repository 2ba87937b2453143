/*
 * Keeps a connected gun talking and turns its Bluetooth text stream into gun messages. On start it
 * subscribes to the Bluetooth manager's connection and message events and sends a HADSK request at
 * once and then on a 5-second schedule. Incoming text is joined with any leftover partial text,
 * parsed, and each complete message goes to the gun manager. A disconnect or failed connection
 * moves the gun's state machine to the idle state, and releasing resources removes both handlers.
 */
#region Usings

using LaserTag.Actor.Hardware.Bluetooth;
using LaserTag.Actor.Hardware.Guns.Domain.Messages;
using LaserTag.Actor.Hardware.Guns.Domain.Messages.Requests;

#endregion

namespace LaserTag.Actor.Hardware.Guns.States
{
	public sealed class GunOnlineState : GunState
	{
		private string _buffer = string.Empty;

		protected override void OnStart(params object[] args)
		{
			base.OnStart(args);
			Manager.ConnectionChanged += OnConnectionChanged;
			Manager.MessageReceived += OnMessageReceived;

			ScheduleUpdate(5f, true);
			// Runs the first update now, so the first request is not held back by the 5-second
			// delay.
			OnScheduledUpdate();
		}

		protected override void OnReleaseResources()
		{
			base.OnReleaseResources();
			Manager.ConnectionChanged -= OnConnectionChanged;
			Manager.MessageReceived -= OnMessageReceived;
		}

		private void OnMessageReceived(string message)
		{
			// Bare line breaks and empty chunks are dropped before logging, so they never touch
			// the partial-message buffer.
			if (string.IsNullOrEmpty(message) || message.Equals("\r") || message.Equals("\n") || message.Equals("\r\n")) return;

			MonoLog.Log(MonoLogChannel.In, message);

			var buffer = _buffer + message;
			// The buffer is cleared before parsing, so if Parse throws, the combined text is
			// discarded rather than retried.
			_buffer = string.Empty;

			Messages.Serialization.MessageService.ParseResult result = null;
			try
			{
				result = Messages.Serialization.MessageService.Parse(buffer);
			}
			catch (System.Exception e)
			{
				MonoLog.LogException(MonoLogChannel.Messaging, e, "Unable to parse message: {0}", message);
				return;
			}

			// Tail is the unparsed remainder, such as the start of a message whose end has not
			// arrived yet, and it is prepended to the next chunk.
			_buffer += result.Tail;

			foreach (IMessage msg in result.Messages) Gun.FireMessageReceived(msg);
		}

		private void OnConnectionChanged(BluetoothDeviceConnectionState state)
		{
			if (state == BluetoothDeviceConnectionState.Disconnected || state == BluetoothDeviceConnectionState.UnableToConnect)
			{
				Gun.StateMachine.ApplyState<GunIdleState>();
			}
		}

		protected override void OnScheduledUpdate()
		{
			base.OnScheduledUpdate();
			Gun.Write(new HADSK());
		}
	}
}
