/*
 * Tags a class with the client types it applies to, as the request classes do for their three
 * clients. Subclasses inherit the tag.
 */
using System;
using LaserTag.Edge.Client.Domain;

namespace LaserTag.Edge.Client.Attributes
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public sealed class ClientTypeAttribute : Attribute
    {
        public readonly EdgeClientType[] ClientTypes;

        public ClientTypeAttribute(params EdgeClientType[] clientTypes)
        {
            ClientTypes = clientTypes;
        }
    }
}
