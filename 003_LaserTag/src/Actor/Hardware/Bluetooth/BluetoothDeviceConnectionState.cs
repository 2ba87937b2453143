/*
 * Bluetooth connection states; Disconnected is 0, so it is the default for an unset field.
 */
namespace LaserTag.Actor.Hardware.Bluetooth
{
	public enum BluetoothDeviceConnectionState
	{
		Disconnected 					= 0,
		UnableToConnect 				= 1,
		Connecting 						= 2,
		Connected 						= 3,
	}
}
