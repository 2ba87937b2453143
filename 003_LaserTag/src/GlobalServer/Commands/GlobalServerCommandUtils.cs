/*
 * Helpers that add the shared request parameters: the module and operation taken from the
 * command's attribute, and the current session key.
 */
using System;
using System.Collections.Specialized;
using SyroLio.Core;

namespace LaserTag.GlobalServer.Commands
{
    public sealed class GlobalServerCommandUtils
    {
        public static void AddOperationParameters(Type type, NameValueCollection request)
        {
            // With inherit set to false, only an attribute placed directly on the concrete command
            // class counts.
            var attributes = type.GetCustomAttributes(typeof (GlobalServerCommandAttribute), false);
            // Exactly one attribute is required; a class without one falls through to the
            // NotSupportedException below.
            if (attributes.Length == 1)
            {
                var attribute = (GlobalServerCommandAttribute) attributes[0];
                request.Add("module", attribute.ModuleName);
                request.Add("operation", attribute.OperationName);
                return;
            }
            throw new NotSupportedException(string.Format("Service command '{0}' not configured properly.", type.FullName));
        }

        public static void AddSessionParameter(NameValueCollection request)
        {
            // The session key must already be set on GlobalServerSecurityController; if it is null
            // or empty, the request is never built.
            if (string.IsNullOrEmpty(MonoSingleton<GlobalServerSecurityController>.Instance.SessionKey))
            {
                throw new NotSupportedException("Session key is empty.");
            }
            request.Add("sessionKey", MonoSingleton<GlobalServerSecurityController>.Instance.SessionKey);
        }
    }
}
