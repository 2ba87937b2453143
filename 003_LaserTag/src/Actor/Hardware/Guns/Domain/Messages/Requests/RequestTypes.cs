/*
 * Two-way map between request classes and RequestType values. TypeToClass lists eight pairs, and
 * the static constructor fills ClassToType from it once the field initializer has run.
 */
using System;
using System.Collections.Generic;


namespace LaserTag.Actor.Hardware.Guns.Domain.Messages.Requests
{
    public sealed class RequestTypes
    {
        public static readonly Dictionary<Type, RequestType> ClassToType;
        /// <summary>
        /// The HADSK entry is the request class of this namespace, not the notification class with
        /// the same name.
        /// </summary>
        public static readonly Dictionary<RequestType, Type> TypeToClass =
            new Dictionary<RequestType, Type>
            {
                { RequestType.LED, typeof(LED) },
                { RequestType.HLOOP, typeof(HLOOP) },
                { RequestType.IRTX, typeof(IRTX) },
                { RequestType.HADSK, typeof(HADSK) },
                { RequestType.INDOOR, typeof(INDOOR) },
                { RequestType.BLINK, typeof(BLINK) },
                { RequestType.CHASE, typeof(CHASE) },
                { RequestType.GLOW, typeof(GLOW) }
            };

        static RequestTypes()
        {
            ClassToType = new Dictionary<Type, RequestType>();

            foreach (var classToTypePair in TypeToClass)
            {
                ClassToType.Add(classToTypePair.Value, classToTypePair.Key);
            }
        }

        public static RequestType GetRequestType(IRequest request)
        {
            var type = RequestType.LED;
            // Uses the exact runtime class, so an unregistered class, including a subclass of a
            // registered one, throws ArgumentException.
            if (!ClassToType.TryGetValue(request.GetType(), out type))
            {
                throw new ArgumentException("Unsupported request type '" + type + "'");
            }

            return type;
        }
    }
}
