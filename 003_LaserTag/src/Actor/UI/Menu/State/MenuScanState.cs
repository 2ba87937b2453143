/*
 * Scans for headsets for up to 10 seconds while a progress ring runs. It remembers each discovered
 * gun's PIN and MAC. A gun whose PIN matches the typed PIN, ignoring case, starts
 * MenuConnectToDeviceState. If discovery ends or the timeout fires first, the state shows 'Headset
 * not found' and returns to MenuPrepareState, which leaves that text in place.
 */
using System;
using LaserTag.Actor.Hardware.Guns;
using SyroLio.Core;

namespace LaserTag.Actor.UI.Menu.State
{
	internal sealed class MenuScanState : MenuState
	{
		private const string TEXT_NOT_CONNECTED = "Headset not found";
		public const float MAX_SCANNING_TIME = 10f;

		protected override void OnStart( params object[] args)
		{
			base.OnStart(args);
			View.TabNavigator.SelecedIndex = (int)MenuTabType.FindingDevice;
			MonoSingleton<GunManager>.Instance.Discover().AddResponder(new Responder<StateCommand>(OnDiscoverFinished));
			View.TxtHeadsetPinConnectionState.text = string.Empty;
			MonoSingleton<GunManager>.Instance.GunAdded += OnGunAdded;
			View.BarAbility.Respawn(MAX_SCANNING_TIME);
			// A one-shot timeout that ends the scan even if Discover never reports back.
			ScheduleUpdate(MAX_SCANNING_TIME, false);
		}

		protected override void OnReleaseResources()
		{
			base.OnReleaseResources();
			MonoSingleton<GunManager>.Instance.GunAdded -= OnGunAdded;
		}

		private void OnGunAdded(GunInfo gun)
		{
			MonoLog.Log(MonoLogChannel.Bluetooth, "Gun Added " + gun.Device.Name + " " + gun.Device.Pin);
			// The first MAC seen for a PIN is kept; later sightings do not replace it.
			if (!AppModel.Instance.HeadsetPinToMacMap.ContainsKey(gun.Device.Pin))
			{
				AppModel.Instance.HeadsetPinToMacMap.Add(gun.Device.Pin, gun.Device.MacAddress);
			}
			if (String.Equals(gun.Device.Pin, Controller.View.InptHeadsetPin.text, StringComparison.CurrentCultureIgnoreCase))
			{
				Controller.StateMachine.ApplyState<MenuConnectToDeviceState>(gun);
			}
		}
		protected override void OnScheduledUpdate()
		{
			base.OnScheduledUpdate();
			OnDiscoverFinished(null);
		}
		private void OnDiscoverFinished(StateCommand command)
		{
			// IsRunning turns this into a no-op when both the timeout and the end of discovery
			// fire, or when a match has already moved to another state.
			if (IsRunning)
			{
				View.TxtHeadsetPinConnectionState.text = TEXT_NOT_CONNECTED;
				Controller.StateMachine.ApplyState<MenuPrepareState>();
			}
		}
	}
}
