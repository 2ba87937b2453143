/*
 * Picks a serializer by message interface. Requests are checked before notifications, so a message
 * that is both is serialized as a request.
 */
using LaserTag.Actor.Hardware.Guns.Domain.Messages;
using LaserTag.Actor.Hardware.Guns.Domain.Messages.Notifications;
using LaserTag.Actor.Hardware.Guns.Domain.Messages.Requests;

namespace LaserTag.Actor.Hardware.Guns.Messages.Serialization.Serializer
{
	public static class MessageSerializerFactory
	{
		public static IMessageSerializer Create(IMessage message)
		{
			if (typeof(IRequest).IsAssignableFrom(message.GetType()))
			{
				return new RequestSerializer();
			}
			else if (typeof(INotification).IsAssignableFrom(message.GetType()))
			{
				return new NotificationSerializer();
			}
			// A message that is neither gets null. The Serialize call on null then throws, and
			// GunManager.Write catches and logs it.
			return null;
		}
	}
}
