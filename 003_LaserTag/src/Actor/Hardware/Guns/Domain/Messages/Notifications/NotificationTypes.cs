/*
 * Two-way map between notification classes and NotificationType values. TypeToClass lists the four
 * pairs. The static constructor builds ClassToType from it, which works because field initializers
 * run before the constructor body.
 */
using System;
using System.Collections.Generic;


namespace LaserTag.Actor.Hardware.Guns.Domain.Messages.Notifications
{
    public sealed class NotificationTypes
    {
        public static readonly Dictionary<Type, NotificationType> ClassToType;
        public static readonly Dictionary<NotificationType, Type> TypeToClass =
            new Dictionary<NotificationType, Type>
            {
                { NotificationType.HIT, typeof(HIT) },
                { NotificationType.RADSK, typeof(RADSK) },
                { NotificationType.HADSK, typeof(HADSK) },
                { NotificationType.INIT, typeof(INIT) }
            };

        static NotificationTypes()
        {
            ClassToType = new Dictionary<Type, NotificationType>();

            foreach (var classToTypePair in TypeToClass)
            {
                // A class listed under two types would make Add throw during type initialization.
                ClassToType.Add(classToTypePair.Value, classToTypePair.Key);
            }
        }

        public static NotificationType GetNotificationType(INotification notification)
        {
            var type = NotificationType.HIT;
            // Matches the exact runtime class, so even a subclass of a registered type is not
            // found and throws ArgumentException.
            if (!ClassToType.TryGetValue(notification.GetType(), out type))
            {
                throw new ArgumentException("Unsupported notification type '" + type + "'");
            }

            return type;
        }
    }
}
