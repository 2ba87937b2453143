/*
 * Constants for the text wire format. A frame starts with "$", ends with "*" plus CRLF, and
 * separates fields with ",". Booleans are written as "1" and "0".
 */
using System;

namespace LaserTag.Actor.Hardware.Guns.Messages.Serialization
{	
	internal sealed class ProtocolMessages
	{
		internal static readonly string HEADER = "$";
		internal static readonly string FOOTER = "*";
		internal static readonly string TAIL = "\r\n";
		internal static readonly char DELIMETER = ',';

		private static readonly string BOOLEAN_TRUE = "1";
		private static readonly string BOOLEAN_FALSE = "0";

		public ProtocolMessages()
		{
		}

		internal static string BoolToString(bool boolValue)
		{
			return boolValue ? BOOLEAN_TRUE : BOOLEAN_FALSE;
		}

		/// <summary>
		/// Only the exact strings "1" and "0" are accepted. Anything else, such as "true", throws.
		/// </summary>
		internal static bool ParseBool(string boolString)
		{
			if (boolString.Equals(BOOLEAN_TRUE))
			{
				return true;
			}
			else if (boolString.Equals(BOOLEAN_FALSE))
			{
				return false;
			}
			throw new ArgumentException(string.Format("Unable to parse boolean from '{0}'", boolString));
		}
	}
}
