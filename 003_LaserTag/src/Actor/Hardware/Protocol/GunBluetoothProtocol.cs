/*
 * Batches outgoing gun messages. Write appends each message to a buffer and adds the protocol tail
 * if it is missing. A scheduled update started with a zero interval sends the whole buffer to the
 * Bluetooth manager as one logged string. Incoming text is passed straight to the manager.
 */
#region Usings

using System.Text;
using LaserTag.Actor.Hardware.Bluetooth;
using LaserTag.Actor.Hardware.Guns.Messages.Serialization;

#endregion

namespace LaserTag.Actor.Hardware.Protocol
{
	public sealed class GunBluetoothProtocol : GunProtocol
	{
		public BluetoothManager Manager { private get; set; }

		private StringBuilder _messages;

		public GunBluetoothProtocol()
		{
			_messages = new StringBuilder();
		}

		protected override void Start()
		{
			base.Start();
			ScheduleUpdate(0f, true);
		}

		protected override void OnScheduledUpdate()
		{
			base.OnScheduledUpdate();
			if (_messages.Length > 0)
			{
				string msgs = _messages.ToString();
				// A new builder is created before sending, so writes made during processing go
				// into the next batch.
				_messages = new StringBuilder();
				ProcessMessages(msgs);
			}
		}

		public void Write(string message)
		{
			// The tail is appended only when absent, so a pre-terminated message does not get a
			// second terminator.
			if (!message.EndsWith(ProtocolMessages.TAIL))
			{
				message += ProtocolMessages.TAIL;
			}

			_messages.Append(message);
		}

		public void ReceiveMessage(string message)
		{
			Manager.OnMessageReceived(message);
		}

		private void ProcessMessages(string messages)
		{
			MonoLog.Log(MonoLogChannel.Out, messages);
			Manager.Write(messages);
		}
	}
}
