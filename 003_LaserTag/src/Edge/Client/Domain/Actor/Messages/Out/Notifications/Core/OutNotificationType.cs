/*
 * Outgoing notification kinds numbered 0 to 2, with DAMAGE at 0 as the default.
 */
namespace LaserTag.Edge.Client.Domain.Actor.Messages.Out.Notifications.Core
{
    public enum OutNotificationType
    {
        DAMAGE 						= 0,
        EXTERMINATED_BY 			= 1,
        HOSTAGE_RESCUE 				= 2,
    }
}
