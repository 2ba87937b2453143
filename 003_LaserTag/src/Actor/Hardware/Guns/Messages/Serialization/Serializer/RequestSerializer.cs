/*
 * Serializes requests, using the Type enum name as the frame type.
 */
using LaserTag.Actor.Hardware.Guns.Domain.Messages.Requests;

namespace LaserTag.Actor.Hardware.Guns.Messages.Serialization.Serializer
{
	public sealed class RequestSerializer : MessageSerializer<IRequest>
	{
		public RequestSerializer()
		{
		}

		protected override string SerializeMessageType(IRequest request)
		{
			return request.Type.ToString();
		}
	}
}
