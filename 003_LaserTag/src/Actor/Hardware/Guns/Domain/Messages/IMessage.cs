/*
 * The headset messages' common type: requests sent to the headset and notifications read from it.
 */
namespace LaserTag.Actor.Hardware.Guns.Domain.Messages
{
	public interface IMessage
	{
	}
}
