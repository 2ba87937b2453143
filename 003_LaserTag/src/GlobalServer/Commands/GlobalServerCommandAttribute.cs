/*
 * Marks a command class with the module and operation names that GlobalServerCommandUtils sends
 * with each request.
 */
using System;

namespace LaserTag.GlobalServer.Commands
{
    public sealed class GlobalServerCommandAttribute : Attribute
    {
        public GlobalServerCommandAttribute(string moduleName, string operationName)
        {
            ModuleName = moduleName;
            OperationName = operationName;
        }

        public string ModuleName { get; set; }

        public string OperationName { get; set; }
    }
}
