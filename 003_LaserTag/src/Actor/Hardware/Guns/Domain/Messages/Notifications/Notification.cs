/*
 * Base for gun notifications; Type looks up the concrete class in NotificationTypes and throws
 * ArgumentException for an unregistered subclass.
 */
namespace LaserTag.Actor.Hardware.Guns.Domain.Messages.Notifications
{
    public abstract class Notification : IMessage, INotification
    {
        public Notification()
        {

        }

        public NotificationType Type
        {
            get
            {
                return NotificationTypes.GetNotificationType(this);
            }
        }
    }
}
