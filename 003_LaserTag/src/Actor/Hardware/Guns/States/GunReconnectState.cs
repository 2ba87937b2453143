/*
 * Retries a failed Bluetooth connection. It keeps the connecting behaviour it inherits, but a
 * failed attempt schedules a single retry after 2 seconds instead of finishing, and each retry
 * logs a counter and reconnects to the current device.
 */
#region Usings


#endregion

namespace LaserTag.Actor.Hardware.Guns.States
{
	public class GunReconnectState : GunConnectingState
	{
		private const float kCooldown = 2f;
		private int _reconnectAttempt;

		protected override void OnStart(params object[] args)
		{
			base.OnStart(args);
			_reconnectAttempt = 0;
		}

		protected override void Finish(bool success = true)
		{
			if (success)
			{
				base.Finish(success);
			}
			else
			{
				ScheduleUpdate(kCooldown, false);
			}
		}

		protected override void OnScheduledUpdate()
		{
			base.OnScheduledUpdate();
			// The scheduled retry can fire after the state has stopped, so it does nothing then.
			if (!IsRunning) return;
			MonoLog.Log(MonoLogChannel.Bluetooth, "Try reconnect #" + ++_reconnectAttempt);
			Manager.Connect(CurrentDevice.Device);
		}
	}
}
