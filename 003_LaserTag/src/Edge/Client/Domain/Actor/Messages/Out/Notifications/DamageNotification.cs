/*
 * Outgoing notification that reports a hit: the damager's team color and device, the amount of
 * damage, and whether the hit was fatal. Every field is readonly once the object is built.
 */
using LaserTag.Edge.Client.Domain.Actor.Data;
using LaserTag.Edge.Client.Domain.Actor.Messages.Out.Notifications.Core;

namespace LaserTag.Edge.Client.Domain.Actor.Messages.Out.Notifications
{
    public sealed class DamageNotification : ActorOutNotification
    {
        public readonly ColorTypeTO DamagerTeamColor;
        public readonly int         DamagerDeviceId;
        public readonly int         Damage;
        public readonly bool        IsFatalDamage;
        
        /// <summary>
        /// The color comes first here but is stored as DamagerTeamColor, so the argument order
        /// differs from the field order.
        /// </summary>
        public DamageNotification(ColorTypeTO color, int damagerDeviceId, int damage, bool isFatalDamage)
            : base(OutNotificationType.DAMAGE)
        {
            DamagerDeviceId        = damagerDeviceId;
            DamagerTeamColor       = color;
            Damage                 = damage;
            IsFatalDamage          = isFatalDamage;
        }
    }
}
