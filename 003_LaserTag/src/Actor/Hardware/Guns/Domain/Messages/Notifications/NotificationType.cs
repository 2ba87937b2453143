/*
 * Notification kinds 0 to 3; HADSK is 2 here but 3 in RequestType.
 */
namespace LaserTag.Actor.Hardware.Guns.Domain.Messages.Notifications
{
	public enum NotificationType
    {
        HIT 	= 0,
        RADSK 	= 1,
        HADSK 	= 2,
        INIT 	= 3,
	}
}
