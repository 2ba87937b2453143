/*
 * Hit notification from the gun. Its six values carry MessageParameter indexes 0 to 5: bullet
 * type, value, team, damage, field id and IR direction.
 */
using LaserTag.Actor.Domain;


namespace LaserTag.Actor.Hardware.Guns.Domain.Messages.Notifications
{
    public sealed class HIT : Notification
    {
        [MessageParameter(0)]
        public readonly BulletType BulletType;
        [MessageParameter(1)]
        public readonly int Value;
        [MessageParameter(2)]
        public readonly TeamType Team;
        [MessageParameter(3)]
        public readonly int Damage;
        [MessageParameter(4)]
        public readonly int FieldId;
        [MessageParameter(5)]
        public readonly IRDirection Direction;

        public HIT()
        {

        }
    }
}
