/*
 * Static front for InMessageTypeRegistry. Register links a client type to the enum types of
 * incoming messages it can receive, and WriteRegisteredTypesToLog prints what has been registered.
 */
using System;
using LaserTag.Edge.Client.Domain;
using LaserTag.Edge.Client.Messages.Layers.Presentation.Serialization;

namespace LaserTag.Edge.Client
{
	public sealed class EdgeClientTypeRegistry
	{
        public static void Register(EdgeClientType clientType, params Type[] inMessageEnumTypes)
        {
			InMessageTypeRegistry.Register(clientType, inMessageEnumTypes);
        }

		public static void WriteRegisteredTypesToLog()
        {
			InMessageTypeRegistry.LogRegisteredTypes();
        }
	}
}
