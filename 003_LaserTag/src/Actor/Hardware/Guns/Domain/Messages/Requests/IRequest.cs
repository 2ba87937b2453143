/*
 * Marks a message as a request and adds its RequestType on top of IMessage.
 */
namespace LaserTag.Actor.Hardware.Guns.Domain.Messages.Requests
{
	public interface IRequest : IMessage
	{
		RequestType 				Type { get; }
	}
}
