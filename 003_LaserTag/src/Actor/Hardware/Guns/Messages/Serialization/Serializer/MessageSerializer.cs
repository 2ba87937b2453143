/*
 * Reflection-based serializer that writes a message as one protocol frame. It collects the values
 * of public fields marked with MessageParameterAttribute and sorts them by attribute index. Each
 * value becomes a string followed by a delimiter, and the result is wrapped as header, type name,
 * comma, parameters, footer, CRLF. Subclasses provide only the type name.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using LaserTag.Actor.Hardware.Guns.Domain.Messages;

namespace LaserTag.Actor.Hardware.Guns.Messages.Serialization.Serializer
{
	public abstract class MessageSerializer<TMessage> : IMessageSerializer where TMessage : IMessage
	{
		internal sealed class SerializationParameterDescriptor
		{
			public readonly int Index;
			public readonly object Value;

			public SerializationParameterDescriptor(int index, object value)
			{
				Index = index;
				Value = value;
			}
		}

		private const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance;

		protected MessageSerializer()
		{
		}

		/// <summary>
		/// For example, type HIT with parameters 3 and true gives "$HIT,3,1,*\r\n", and a message
		/// with no parameters gives "$HIT,*\r\n".
		/// </summary>
		public string Serialize(IMessage message)
		{	
			var parameters = GetOrderedParameters(message);
			var serializedParameters = SerializeParameters(parameters);
			var serializedMessageType = SerializeMessageType((TMessage)message);
			return string.Format("{0}{1},{2}{3}{4}", ProtocolMessages.HEADER, serializedMessageType, serializedParameters, ProtocolMessages.FOOTER, ProtocolMessages.TAIL);
		}

		private List<SerializationParameterDescriptor> GetOrderedParameters(object message)
		{
			var parameters = new List<SerializationParameterDescriptor>();

			var fields = message.GetType().GetFields(flags);
			foreach(var field in fields)
			{
				var attr = field.GetCustomAttributes(
					 typeof(MessageParameterAttribute), true);

				// Fields without the attribute are not sent. With several attributes, only the
				// first is used.
				if (attr.Length >= 1)
				{
					var parameterAttribute = (MessageParameterAttribute)attr[0];
					var fieldValue = message.GetType().InvokeMember(field.Name, BindingFlags.GetField, null, message, new object[] { });
					parameters.Add(new SerializationParameterDescriptor(parameterAttribute.Index, fieldValue));
				}
			}

			// Duplicate indices make the wire order ambiguous, so the sort throws. The reference
			// check allows comparing an item with itself.
			parameters.Sort((SerializationParameterDescriptor item0, SerializationParameterDescriptor item1) =>
			{
				var result = item0.Index.CompareTo(item1.Index);
				if (result == 0 && item0 != item1)
				{
					throw new ArgumentException(
					 string.Format("Wrong configuration of parameters order (attribute '{0}') in message '{1}'",
					 typeof(MessageParameterAttribute).Name, message.GetType().Name));
				}
				return result;
			});

			return parameters;
		}

		/// <summary>
		/// Builds a format such as "{0},{1}," and fills it from values stored in sorted order. Each
		/// placeholder uses the parameter's own index, so indices should run 0, 1, 2 without gaps;
		/// otherwise string.Format throws for a placeholder past the array's end.
		/// </summary>
		private string SerializeParameters(List<SerializationParameterDescriptor> parameters)
		{
			var tempFormat = new System.Text.StringBuilder(string.Empty);
			var parameterValues = new List<string>();

			foreach(var item in parameters)
			{
				parameterValues.Add(SerializeParameterValue(item.Value));
				tempFormat.Append(string.Format("{{{0}}}{1}", item.Index, ProtocolMessages.DELIMETER));
			}
			var resultFormat = tempFormat.ToString();
			return string.Format(resultFormat, parameterValues.ToArray());
		}

		/// <summary>
		/// Enums are written as their integer value, and the unboxing cast needs the underlying
		/// type to be int. Bools become "1" or "0", and null becomes empty, giving adjacent
		/// delimiters such as "3,,1,".
		/// </summary>
		private string SerializeParameterValue(object parameter)
		{
			if (parameter != null)
			{
				var enumParameter = parameter as Enum;
				if (enumParameter != null)
				{
					return ((int)parameter).ToString();
				}
				var boolParameter = parameter as bool?;
				if (boolParameter != null)
				{
					return ProtocolMessages.BoolToString(boolParameter.Value);
				}
				return parameter.ToString();
			}
			return string.Empty;
		}

		protected abstract string SerializeMessageType(TMessage message);
	}
}
