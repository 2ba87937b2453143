/*
 * The exception type used for errors reported by the global server, such as a FAIL message.
 */
using System;

namespace LaserTag.GlobalServer.Core
{
    public sealed class CommandException : Exception
    {
        public CommandException(string message, Exception inner) : base(message, inner)
        {
        }

        public CommandException(string message) : base(message)
        {
        }
    }
}
