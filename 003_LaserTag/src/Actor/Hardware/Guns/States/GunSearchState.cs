/*
 * Runs Bluetooth discovery and reports each found device to the gun manager as a GunInfo. The
 * command finishes successfully when the manager reports discovery complete. It fails at once if
 * discovery cannot start.
 */
#region Usings

using System.Collections.Generic;
using LaserTag.Actor.Hardware.Bluetooth;

#endregion

namespace LaserTag.Actor.Hardware.Guns.States
{
	public sealed class GunSearchState : GunState
	{
		public readonly List<GunInfo> Guns = new List<GunInfo>();

		protected override void OnStart(params object[] args)
		{
			base.OnStart(args);
			Manager.DeviceReceived += OnDeviceReceived;
			Manager.DiscoverComplete += OnDiscoverComplete;

			if (!Manager.Discover())
			{
				// The handlers are removed before failing, so a late event cannot reach a finished
				// command.
				Manager.DeviceReceived -= OnDeviceReceived;
				Manager.DiscoverComplete -= OnDiscoverComplete;
				FinishCommand(false);
			}
		}

		protected override void OnReleaseResources()
		{
			base.OnReleaseResources();
			Manager.DeviceReceived -= OnDeviceReceived;
			Manager.DiscoverComplete -= OnDiscoverComplete;
		}

		private void OnDiscoverComplete()
		{
			FinishCommand(true);
		}

		private void OnDeviceReceived(BluetoothDeviceInfo device)
		{
			Gun.AddDevice(new GunInfo(device));
		}
	}
}
