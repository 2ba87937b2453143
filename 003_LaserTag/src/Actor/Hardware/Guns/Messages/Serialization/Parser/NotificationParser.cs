/*
 * Notification parser, whose static constructor copies the notification type-to-class map into the
 * shared generic base's map.
 */
using LaserTag.Actor.Hardware.Guns.Domain.Messages.Notifications;

namespace LaserTag.Actor.Hardware.Guns.Messages.Serialization.Parser
{
	public sealed class NotificationParser : MessageParser<INotification, NotificationType>
	{
		public NotificationParser()
		{
		}

		/// <summary>
		/// Runs once before the first NotificationParser is created, so the map is filled before
		/// Parse looks a type up.
		/// </summary>
		static NotificationParser()
		{
			foreach(var item in NotificationTypes.TypeToClass)
			{
				MessageParser<INotification, NotificationType>.TypeToClass.Add(item.Key, item.Value);
			}
		}
	}
}
