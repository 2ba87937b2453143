/*
 * Base for gun states that gives them the GunManager on the same GameObject and the Bluetooth
 * manager singleton. It also drops the Bluetooth connection when the app is paused.
 */
#region Usings

using LaserTag.Actor.Hardware.Bluetooth;
using SyroLio.Core;
using UnityEngine;

#endregion

namespace LaserTag.Actor.Hardware.Guns.States
{
	[RequireComponent(typeof(GunManager))]
	public abstract class GunState : StateCommand
	{
		protected GunManager Gun
		{
			get { return GetComponent<GunManager>(); }
		}

		protected BluetoothManager Manager
		{
			get { return MonoSingleton<BluetoothManager>.Instance; }
		}

		private void OnApplicationPause(bool pause)
		{
			// Only a pause disconnects, and nothing here reconnects on resume.
			if (pause) Manager.Disconnect();
		}
	}
}
