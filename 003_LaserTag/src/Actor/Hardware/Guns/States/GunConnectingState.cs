/*
 * Connection state that takes a GunInfo as its first argument and asks the Bluetooth manager to
 * connect to its device. It then waits for connection events. A successful connection finishes the
 * command and moves the gun's state machine to the online state. Failure or a missing device
 * finishes it unsuccessfully.
 */
using LaserTag.Actor.Hardware.Bluetooth;

namespace LaserTag.Actor.Hardware.Guns.States
{
	public class GunConnectingState : GunState
	{
		public GunInfo CurrentDevice;

		protected override void OnStart(params object[] args)
		{
			base.OnStart(args);
			CurrentDevice = (GunInfo)args[0];
			if (CurrentDevice == null)
			{
				// A null gun fails the command at once, before any event subscription is made.
				FinishCommand(false);
				return;
			}

			// Subscribing before Connect means an event raised while Connect is still running is
			// not missed.
			Manager.ConnectionChanged += OnConnectionChanged;
			Manager.Connect(CurrentDevice.Device);
		}

		private void OnConnectionChanged(BluetoothDeviceConnectionState state)
		{
			if (state == BluetoothDeviceConnectionState.Connected)
			{
				Finish();
				// Finishing first completes the connect token, and its responders run before the
				// machine switches to the online state.
				Gun.StateMachine.ApplyState<GunOnlineState>();
			}
			else if (state == BluetoothDeviceConnectionState.UnableToConnect)
			{
				Finish(false);
			}
		}

		protected virtual void Finish(bool success = true)
		{
			FinishCommand(success);
		}

		protected override void OnReleaseResources()
		{
			base.OnReleaseResources();
			// Unsubscribing here stops a finished state from reacting to later connection events.
			Manager.ConnectionChanged -= OnConnectionChanged;
		}
	}
}
