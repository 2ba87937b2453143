/*
 * Outgoing notification for a hostage rescue, naming the player by id, the team color, and a
 * device identifier given as a string.
 */
using LaserTag.Edge.Client.Domain.Actor.Data;
using LaserTag.Edge.Client.Domain.Actor.Messages.Out.Notifications.Core;

namespace LaserTag.Edge.Client.Domain.Actor.Messages.Out.Notifications
{
    public sealed class HostageRescueNotification : ActorOutNotification
    {
        public readonly int         PlayerId;
        public readonly ColorTypeTO TeamColor;
        /// <summary>
        /// The damage and extermination messages carry the device as an int id, but this one takes
        /// it as a string.
        /// </summary>
        public readonly string      DeviceIdentifier;

        public HostageRescueNotification(int playerId, ColorTypeTO teamColor, string deviceIdentifier)
            : base(OutNotificationType.HOSTAGE_RESCUE)
        {
            PlayerId            = playerId;
            TeamColor           = teamColor;
            DeviceIdentifier    = deviceIdentifier;
        }
    }
}
