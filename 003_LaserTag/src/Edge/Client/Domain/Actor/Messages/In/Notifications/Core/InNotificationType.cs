/*
 * Incoming notification kinds of ActorInNotification; the code names none yet.
 */
namespace LaserTag.Edge.Client.Domain.Actor.Messages.In.Notifications.Core
{
    public enum InNotificationType
    {
    }
}
