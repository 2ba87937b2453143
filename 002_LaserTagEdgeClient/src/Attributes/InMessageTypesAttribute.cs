/*
 * Lists the enum values that name the incoming message kinds a class represents. Values arrive as
 * object so enums of different types can be mixed, then they are checked and stored as Enum.
 */
using System;
using System.Linq;

namespace LaserTag.Edge.Client.Attributes
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class InMessageTypesAttribute : Attribute
    {
        public readonly Enum[] MessageTypes;

        public InMessageTypesAttribute(params Object[] messageTypes)
        {
            // An enum value's runtime type has System.Enum as its base, so InRequestType.PING
            // passes while an int 1 throws ArgumentException.
            if (messageTypes.Any(eachItem => eachItem.GetType().BaseType != typeof (Enum)))
            {
                throw new ArgumentException("MessageTypes should only be of type Enum");
            }

            MessageTypes = Array.ConvertAll(messageTypes, item => (Enum) item);
        }
    }
}
