/*
 * Contract for turning a MessageData into an IMessage through a single Parse method.
 */
using LaserTag.Actor.Hardware.Guns.Domain.Messages;

namespace LaserTag.Actor.Hardware.Guns.Messages.Serialization.Parser
{
	public interface IMessageParser
	{
		IMessage 				Parse(MessageData messageData);
	}
}
