/*
 * Marks a message as a notification and adds its NotificationType on top of IMessage.
 */
namespace LaserTag.Actor.Hardware.Guns.Domain.Messages.Notifications
{
	public interface INotification : IMessage
	{
		NotificationType 				Type { get; }
	}
}
