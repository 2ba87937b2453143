/*
 * Turns gun messages into protocol text and back. Serialize picks a serializer by message kind.
 * Parse first splits the raw text into framed MessageData records, then turns each one into a
 * message object through a parser chosen by its type name. Records that cannot be parsed are
 * logged and dropped. Any incomplete trailing frame is returned as Tail alongside the messages.
 */
using System;
using System.Collections.Generic;

using LaserTag.Actor.Hardware.Guns.Domain.Messages;
using LaserTag.Actor.Hardware.Guns.Messages.Serialization.Parser;
using LaserTag.Actor.Hardware.Guns.Messages.Serialization.Serializer;

namespace LaserTag.Actor.Hardware.Guns.Messages.Serialization
{	
	public sealed class MessageService 
	{
		/// <summary>
		/// Messages parsed from one call, plus any unfinished frame text (null when the data ended
		/// on a complete frame).
		/// </summary>
		public sealed class ParseResult
		{
			public readonly List<IMessage> Messages;
			public readonly string Tail;

			public ParseResult(List<IMessage> messages, string tail)
			{
				Messages = messages;
				Tail = tail;
			}
		}

		public MessageService()
		{
		}

		public static string Serialize(IMessage message)
		{
			var serializer = MessageSerializerFactory.Create(message);
			return serializer.Serialize(message);
		}

		/// <summary>
		/// Parsing happens per record, with exceptions caught, so one bad record is logged and
		/// skipped while the rest of the batch still arrives.
		/// </summary>
		public static ParseResult Parse(string data)
		{
			var messages = new List<IMessage>();
			var messageDataParseResult = MessageDataParser.Parse(data);
			foreach(var messageData in messageDataParseResult.Messages)
			{
				IMessage parsedMessage = null;
				try
				{
					parsedMessage = Parse(messageData);
				}
				catch(Exception e)
				{
					MonoLog.LogException(MonoLogChannel.Messaging, e, "Unable to parse data for message '{0}'", messageData.Type);
				}
				// A null result covers both a type no parser recognizes and a parse that threw.
				// Either way the record is logged with its parameters and left out.
				if(parsedMessage != null)
				{
					messages.Add(parsedMessage);
				}
				else
				{
					MonoLog.LogWarning(MonoLogChannel.SettingsParser, "Can`t parse " + messageData.Type + " " +
						string.Join(",", messageData.Parameters.ToArray()));
				}
			}
			return new ParseResult(messages, messageDataParseResult.Tail);
		}

		private static IMessage Parse(MessageData messageData)
		{
			// The factory returns null for an unknown type name, and that null is passed back
			// instead of throwing.
			var parser = MessageParserFactory.Create(messageData.Type);
			if(parser == null)
				return null;
			return parser.Parse(messageData);
		}
	}
}
