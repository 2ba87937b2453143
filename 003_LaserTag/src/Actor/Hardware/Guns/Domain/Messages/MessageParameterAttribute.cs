/*
 * Tags a message field with its index, which is passed to SerializableField.
 */
using SyroLio.Data.Serialization;

namespace LaserTag.Actor.Hardware.Guns.Domain.Messages
{
	public class MessageParameterAttribute : SerializableField
	{
		public MessageParameterAttribute(int index)
			: base (index)
		{

		}
	}
}
