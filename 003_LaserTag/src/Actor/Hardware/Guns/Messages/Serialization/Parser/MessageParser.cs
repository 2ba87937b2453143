/*
 * Generic reflection-based parser that turns MessageData into a message object. The type string is
 * parsed as the TMessageType enum. The resulting enum value is mapped through TypeToClass to a
 * concrete class, which is created with its parameterless constructor. Its public fields marked
 * with MessageParameterAttribute are then ordered by attribute index and filled from the string
 * parameters by position. Subclasses fill TypeToClass from their static constructors.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using LaserTag.Actor.Hardware.Guns.Domain.Messages;

using SyroLio.Utils;

namespace LaserTag.Actor.Hardware.Guns.Messages.Serialization.Parser
{
	public abstract class MessageParser<TMessage, TMessageType> : IMessageParser
		 where TMessage : IMessage
		 where TMessageType : struct
	{
		/// <summary>
		/// Links a field to its wire position so parameters can be sorted and assigned by index.
		/// </summary>
		internal sealed class DeserializationParameterDescriptor
		{
			public readonly int Index;
			public readonly FieldInfo FieldInfo;

			public DeserializationParameterDescriptor(int index, FieldInfo fieldInfo)
			{
				Index = index;
				FieldInfo = fieldInfo;
			}
		}

		private const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance;

		protected MessageParser()
		{
		}

		/// <summary>
		/// Static fields of a generic class exist once per closed type, so notifications and
		/// requests each get their own map.
		/// </summary>
		protected static readonly Dictionary<TMessageType, Type> TypeToClass = new Dictionary<TMessageType, Type>();

		/// <summary>
		/// Returns null, the default for the interface TMessage, when the type name is not an enum
		/// value or has no registered class. In that case no fields are set.
		/// </summary>
		public IMessage Parse(MessageData messageData)
		{
			var messageObject = CreateByType(messageData.Type);
			if(messageObject != null)
			{
				ParseParameters(messageData.Parameters, messageObject);
			}
			return messageObject;
		}

		/// <summary>
		/// Checks only that the name is a TMessageType value. It does not check whether a class is
		/// registered for it.
		/// </summary>
		public static bool CanBeParsed(string messageType)
		{
			return ParseType(messageType).HasValue;
		}

		/// <summary>
		/// Any result that is not a TMessageType turns into null here, so callers see it as
		/// unparseable.
		/// </summary>
		private static TMessageType? ParseType(string messageType)
		{
			return EnumUtils.ParseSafe(typeof(TMessageType), messageType) as TMessageType?;
		}

		private TMessage CreateByType(string messageType)
		{
			var message = default(TMessage);
			var type = ParseType(messageType);
			if(type.HasValue)
			{
				message = CreateMessage(type.Value);
			}

			return message;
		}

		private TMessage CreateMessage(TMessageType type)
		{
			Type classForType;
			if(TypeToClass.TryGetValue(type, out classForType))
			{
				// The registered class needs a public parameterless constructor for
				// Activator.CreateInstance.
				return (TMessage)Activator.CreateInstance(classForType);
			}

			MonoLog.LogWarning(MonoLogChannel.Messaging, string.Format("Message type '{0}' has not been registered", type));
			return default(TMessage);
		}

		/// <summary>
		/// Values are matched to fields by position after sorting, not by the attribute's number.
		/// Extra values beyond the marked fields are ignored, and fields with no value left keep
		/// their defaults.
		/// </summary>
		private void ParseParameters(List<string> values, object message)
		{
			List<DeserializationParameterDescriptor> orderedParameters = GetOrderedParameters(message);

			for(int i = 0; i < values.Count; i++)
			{
				if(i >= orderedParameters.Count)
					break;

				var value = values[i];
				var parameterDescriptor = orderedParameters[i];
				var parsedValue = ParseParameterValue(value, parameterDescriptor);
				// Each value is assigned to its field through reflection by field name.
				message.GetType().InvokeMember(parameterDescriptor.FieldInfo.Name, BindingFlags.SetField, null, message, new object[] { parsedValue });
			}
		}

		private List<DeserializationParameterDescriptor> GetOrderedParameters(object message)
		{
			var parameters = new List<DeserializationParameterDescriptor>();

			var fields = message.GetType().GetFields(flags);
			foreach(var field in fields)
			{
				var attr = field.GetCustomAttributes(
					 typeof(MessageParameterAttribute), true);

				// Only fields with exactly one MessageParameterAttribute take part.
				if(attr.Length == 1)
				{
					var parameterAttribute = (MessageParameterAttribute)attr[0];
					parameters.Add(new DeserializationParameterDescriptor(parameterAttribute.Index, field));
				}
			}

			// Two different fields with the same index make the order ambiguous, so the sort
			// throws. The reference check lets the sort compare an item with itself without error.
			parameters.Sort((DeserializationParameterDescriptor item0, DeserializationParameterDescriptor item1) =>
			{
				var result = item0.Index.CompareTo(item1.Index);
				if(result == 0 && item0 != item1)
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
		/// An empty string gives null. Enums parse by name through EnumUtils, int-compatible fields
		/// by int.Parse, bool fields strictly from "1" or "0", and string fields take the text as
		/// is. Any other field type gives null.
		/// </summary>
		private object ParseParameterValue(string stringValue, DeserializationParameterDescriptor parameterDescriptor)
		{
			if(!string.IsNullOrEmpty(stringValue))
			{
				if(parameterDescriptor.FieldInfo.FieldType.IsEnum)
				{
					return EnumUtils.Parse(parameterDescriptor.FieldInfo.FieldType, stringValue);
				}
				else
				{
					if(parameterDescriptor.FieldInfo.FieldType.IsAssignableFrom(typeof(int)))
					{
						return int.Parse(stringValue);
					}
					else if(parameterDescriptor.FieldInfo.FieldType.IsAssignableFrom(typeof(bool)))
					{
						return ProtocolMessages.ParseBool(stringValue);
					}
					else if(parameterDescriptor.FieldInfo.FieldType.IsAssignableFrom(typeof(string)))
					{
						return stringValue;
					}
				}
			}
			return null;
		}
	}
}
