/*
 * Connects to the headset passed as args[0] while a 10-second progress ring runs. On success it
 * stores the device PIN and moves to MenuReadyState. A failure is retried after a 3-second wait,
 * and when the retries run out the PIN-to-MAC map is cleared and the menu returns to
 * MenuPrepareState.
 */
using LaserTag.Actor.Hardware.Guns;
using SyroLio.Core;
using SyroLio.UI.Commands;

namespace LaserTag.Actor.UI.Menu.State
{
	internal sealed class MenuConnectToDeviceState : MenuState
	{
		#region Fields
		private GunInfo _gun;
		/// <summary>
		/// The postfix decrement compared with &gt;= 0 allows two retries: failures see 1, then 0,
		/// then -1, so the third failed attempt gives up.
		/// </summary>
		private int _countTries = 1;
		#endregion

		protected override void OnStart( params object[] args)
		{
			base.OnStart(args);
			View.BarAbility.gameObject.SetActive(true);
			View.BarAbility.Respawn(10);
			_gun = (GunInfo)args[0];
			MonoSingleton<GunManager>.Instance.Connect(_gun).AddResponder(new Responder<StateCommand>(OnConnected, OnConnectFailed));
		}

		private void OnConnected(StateCommand command)
		{
			// The move to MenuReadyState happens in OnScheduledUpdate a moment later, not inside
			// the connect callback.
			ScheduleUpdate(0.1f, false);
		}

		private void OnConnectFailed(StateCommand command)
		{
			MonoLog.LogWarning(MonoLogChannel.Bluetooth, "Connection Failed");
			if (_countTries-- >= 0 && IsRunning)
			{
				Controller.StateMachine.Execute<TimeCommand>(3).AsyncToken.AddResponder(new Responder<StateCommand>(OnWaitTimeFinish));
			}
			else
			{
				// With the map cleared, the next Pair click in MenuPrepareState starts a fresh
				// scan instead of reusing a MAC that failed to connect.
				AppModel.Instance.HeadsetPinToMacMap.Clear();
				AppModel.Instance.SetChanged();
				Controller.StateMachine.ApplyState<MenuPrepareState>();
			}
		}

		private void OnWaitTimeFinish(StateCommand command)
		{
			// Skips the reconnect if the state was left during the wait.
			if (IsRunning)
			MonoSingleton<GunManager>.Instance.Connect(_gun).AddResponder(new Responder<StateCommand>(OnConnected, OnConnectFailed));
		}
		protected override void OnScheduledUpdate()
		{
			base.OnScheduledUpdate();
			// Storing the PIN lets MenuPrepareState prefill the input next time.
			AppModel.Instance.HeadsetPin = _gun.Device.Pin;
			AppModel.Instance.SetChanged();
			Controller.StateMachine.ApplyState<MenuReadyState>();
		}
	}
}
