/*
 * Finds the class of an incoming message by the client's type and the message's Type. A client
 * type's enums are those registered for it plus those its EdgeClientType member's
 * [ClientDescriptor] names; the class is the concrete InMessage whose [ClientType] lists the client
 * type and whose [InMessageTypes] holds the value of that name in one of these enums.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using LaserTag.Edge.Client.Attributes;
using LaserTag.Edge.Client.Domain;
using LaserTag.Edge.Client.Domain.Messages;

namespace LaserTag.Edge.Client.Messages.Layers.Presentation.Serialization
{
    internal static class InMessageTypeRegistry
    {
        /// <summary>
        /// Guards both dictionaries; LogRegisteredTypes holds it while GetClasses takes it again,
        /// which works because C# locks are re-entrant.
        /// </summary>
        private static readonly object Lock = new object();
        /// <summary>
        /// Enum types added per client type through Register, kept without duplicates.
        /// </summary>
        private static readonly Dictionary<EdgeClientType, List<Type>> EnumTypes = new Dictionary<EdgeClientType, List<Type>>();
        /// <summary>
        /// A cache of Type name to class per client type, built lazily by GetClasses and dropped by
        /// Register so that the next lookup rebuilds it.
        /// </summary>
        private static readonly Dictionary<EdgeClientType, Dictionary<string, Type>> Classes = new Dictionary<EdgeClientType, Dictionary<string, Type>>();

        public static void Register(EdgeClientType clientType, params Type[] inMessageEnumTypes)
        {
            lock (Lock)
            {
                List<Type> enumTypes;
                if (!EnumTypes.TryGetValue(clientType, out enumTypes))
                    EnumTypes[clientType] = enumTypes = new List<Type>();

                // Except skips enums that are already listed as well as duplicates within the
                // call; ToArray finishes the comparison before the list grows.
                enumTypes.AddRange(inMessageEnumTypes.Except(enumTypes).ToArray());
                // Drops the cached table, so the enums just added take effect on the next lookup
                // for this client type.
                Classes.Remove(clientType);
            }
        }

        public static Type GetMessageClass(EdgeClientType clientType, string type)
        {
            Type result;
            // A null or unlisted Type yields null; the first lookup for a client type builds its
            // table by reflection.
            return null != type && GetClasses(clientType).TryGetValue(type, out result) ? result : null;
        }

        public static void LogRegisteredTypes()
        {
            lock (Lock)
                foreach (var clientType in EnumTypes.Keys.ToArray())
                {
                    // Lists only client types passed to Register; GetClasses builds any table not
                    // yet cached, so logging also fills the cache.
                    var classes = GetClasses(clientType).Select(pair => pair.Key + " -> " + pair.Value.Name).ToArray();
                    MonoLog.Log(EdgeClientLogChannel.EdgeClient_Registry, string.Format("{0}: {1}", clientType, string.Join(", ", classes)));
                }
        }

        private static Dictionary<string, Type> GetClasses(EdgeClientType clientType)
        {
            lock (Lock)
            {
                Dictionary<string, Type> classes;
                // The table is built while the lock is held, so concurrent first lookups build it
                // only once.
                if (!Classes.TryGetValue(clientType, out classes))
                    Classes[clientType] = classes = FindClasses(clientType);
                return classes;
            }
        }

        private static Dictionary<string, Type> FindClasses(EdgeClientType clientType)
        {
            var enumTypes = new List<Type>();
            List<Type> registered;
            if (EnumTypes.TryGetValue(clientType, out registered))
                enumTypes.AddRange(registered);

            // The descriptor sits on the enum member's field; GetField returns null for a value
            // with no named member, and then only registered enums count.
            var member = typeof(EdgeClientType).GetField(clientType.ToString());
            var descriptor = null == member ? null : (ClientDescriptorAttribute)Attribute.GetCustomAttribute(member, typeof(ClientDescriptorAttribute));
            if (null != descriptor && null != descriptor.InMessageEnumTypes)
                enumTypes.AddRange(descriptor.InMessageEnumTypes);

            var classes = new Dictionary<string, Type>();
            foreach (var type in MessageClasses())
            {
                var clientTypes = (ClientTypeAttribute)Attribute.GetCustomAttribute(type, typeof(ClientTypeAttribute));
                var messageTypes = (InMessageTypesAttribute)Attribute.GetCustomAttribute(type, typeof(InMessageTypesAttribute));
                // A class counts only if it has both attributes and its ClientTypes include this
                // client type.
                if (null == clientTypes || null == messageTypes || !clientTypes.ClientTypes.Contains(clientType)) continue;

                // A message type counts only if its enum type is among this client type's enums;
                // values of other enums on the same class are ignored.
                foreach (var messageType in messageTypes.MessageTypes.Where(each => enumTypes.Contains(each.GetType())))
                    classes[messageType.ToString()] = type;
            }
            return classes;
        }

        /// <summary>
        /// The concrete InMessage classes of this assembly and of the assemblies that use it.
        /// </summary>
        private static IEnumerable<Type> MessageClasses()
        {
            // Only this assembly and those referencing it by simple name are searched, since other
            // assemblies cannot derive from InMessage.
            var own = typeof(InMessage).Assembly;
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                // Dynamic assemblies are skipped; the reference check compares simple names only,
                // not versions.
                if (assembly.IsDynamic || assembly != own && !assembly.GetReferencedAssemblies().Any(name => name.Name == own.GetName().Name)) continue;

                Type[] types;
                try { types = assembly.GetTypes(); }
                catch (ReflectionTypeLoadException exception) { types = exception.Types.Where(type => null != type).ToArray(); }

                foreach (var type in types)
                    if (!type.IsAbstract && typeof(InMessage).IsAssignableFrom(type))
                        yield return type;
            }
        }
    }
}
