/*
 * Contract for turning an IMessage into a string through a single Serialize method.
 */
using LaserTag.Actor.Hardware.Guns.Domain.Messages;

namespace LaserTag.Actor.Hardware.Guns.Messages.Serialization.Serializer
{
	public interface IMessageSerializer
	{
		string 				Serialize(IMessage message);
	}
}
