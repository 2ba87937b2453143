/*
 * Serializes notifications, naming the frame with the notification's Type enum name.
 */
using LaserTag.Actor.Hardware.Guns.Domain.Messages.Notifications;

namespace LaserTag.Actor.Hardware.Guns.Messages.Serialization.Serializer
{
	public sealed class NotificationSerializer : MessageSerializer<INotification>
	{
		public NotificationSerializer()
		{
		}
		/// <summary>
		/// The enum name, not its number, becomes the frame type, matching how the parser reads
		/// type names back.
		/// </summary>
		protected override string SerializeMessageType(INotification notification)
		{
			return notification.Type.ToString();
		}
	}
}
