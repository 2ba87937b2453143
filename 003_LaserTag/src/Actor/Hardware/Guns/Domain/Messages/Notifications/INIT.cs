/*
 * Parameterless gun notification, registered as NotificationType.INIT.
 */
namespace LaserTag.Actor.Hardware.Guns.Domain.Messages.Notifications
{
    public sealed class INIT : Notification
    {
        public INIT()
        {

        }
    }
}
