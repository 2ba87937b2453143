/*
 * Pairs a discovered Bluetooth device with the domain object the gun code passes around for
 * connecting.
 */
using LaserTag.Actor.Hardware.Bluetooth;

using SyroLio.Domain;

namespace LaserTag.Actor.Hardware.Guns
{
	public sealed class GunInfo : DomainObject
	{
		public readonly BluetoothDeviceInfo Device;

		public GunInfo(BluetoothDeviceInfo device)
		{
			Device = device;
		}
	}
}
