/*
 * Outgoing notification sent when the actor is taken out. It names the exterminator by team color,
 * device and score, and adds the VIP mode, the VIP team color and an experience value.
 */
using LaserTag.Edge.Client.Domain.Actor.Data;
using LaserTag.Edge.Client.Domain.Actor.Messages.Out.Notifications.Core;

namespace LaserTag.Edge.Client.Domain.Actor.Messages.Out.Notifications
{
    public sealed class ExterminatedByNotification : ActorOutNotification
    {
        public readonly ColorTypeTO ExterminatorTeamColor;
        public readonly int         ExterminatorDeviceId;
        public readonly int         ExterminatorScore;
        public readonly VipTypeTO   TypeOfVip;
        public readonly ColorTypeTO VipTeamColor;
        public readonly int         Experience;

        /// <summary>
        /// There are six positional arguments, two of type ColorTypeTO and three int, so swapping
        /// two of the same type still compiles; keep call sites in this order.
        /// </summary>
        public ExterminatedByNotification(ColorTypeTO exterminatorTeamColor, int exterminatorDeviceId, int exterminatorScore, VipTypeTO typeOfVip, ColorTypeTO vipTeamColor, int experience) 
            : base(OutNotificationType.EXTERMINATED_BY)
        {
            ExterminatorTeamColor   = exterminatorTeamColor;
            ExterminatorDeviceId    = exterminatorDeviceId;
            ExterminatorScore       = exterminatorScore;
            TypeOfVip               = typeOfVip;
            VipTeamColor            = vipTeamColor;
            Experience              = experience;
        }
    }
}
