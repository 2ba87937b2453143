/*
 * Marks a field with the enum types of its incoming messages. The parameterless form leaves
 * InMessageEnumTypes null, so readers must allow for a missing list.
 */
using System;

namespace LaserTag.Edge.Client.Attributes
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    sealed class ClientDescriptorAttribute : Attribute
    {
        public readonly Type[] InMessageEnumTypes;

        public ClientDescriptorAttribute()
        {
        }

        public ClientDescriptorAttribute(params Type[] inMessageEnumTypes)
        {
            InMessageEnumTypes = inMessageEnumTypes;
        }
    }
}
