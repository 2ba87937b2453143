/*
 * Parameterless gun notification, registered as NotificationType.RADSK.
 */
namespace LaserTag.Actor.Hardware.Guns.Domain.Messages.Notifications
{
    public sealed class RADSK : Notification
    {
        public RADSK()
        {

        }
    }
}
