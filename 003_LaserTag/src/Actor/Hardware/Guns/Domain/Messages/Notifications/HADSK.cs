/*
 * Parameterless gun notification, registered as NotificationType.HADSK.
 */
namespace LaserTag.Actor.Hardware.Guns.Domain.Messages.Notifications
{
    public sealed class HADSK : Notification
    {
        public HADSK()
        {

        }
    }
}
