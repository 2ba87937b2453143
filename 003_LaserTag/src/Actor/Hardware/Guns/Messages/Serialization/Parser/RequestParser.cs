/*
 * Request parser, whose static constructor copies the request type-to-class map into the base map
 * once.
 */
using LaserTag.Actor.Hardware.Guns.Domain.Messages.Requests;

namespace LaserTag.Actor.Hardware.Guns.Messages.Serialization.Parser
{
	public sealed class RequestParser : MessageParser<IRequest, RequestType>
	{
		public RequestParser()
		{
		}

		static RequestParser()
		{
			foreach(var item in RequestTypes.TypeToClass)
			{
				MessageParser<IRequest, RequestType>.TypeToClass.Add(item.Key, item.Value);
			}
		}
	}
}
