/*
 * One framed message split into its type name and its raw string parameters, in wire order.
 */
using System.Collections.Generic;

namespace LaserTag.Actor.Hardware.Guns.Messages.Serialization.Parser
{
	public sealed class MessageData
	{
		public string Type;
		public List<string> Parameters;

		public MessageData(string type, List<string> parameters)
		{
			Type = type;
			Parameters = parameters;
		}
	}
}
