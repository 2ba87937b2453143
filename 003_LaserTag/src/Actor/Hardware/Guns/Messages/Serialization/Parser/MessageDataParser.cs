/*
 * Splits raw protocol text into MessageData records. Line endings are stripped and the text is cut
 * at each "$" header. Every chunk that ends in a "*" footer becomes a record. A final chunk
 * without a footer is returned as the tail so it can be completed by later data. For example,
 * "$PING,*\r\n$STA" yields one PING record and the tail "$STA".
 */
using System;
using System.Collections.Generic;

namespace LaserTag.Actor.Hardware.Guns.Messages.Serialization.Parser
{
	public sealed class MessageDataParser
	{
		public sealed class ParseResult
		{
			public readonly List<MessageData> Messages;
			public readonly string Tail;

			public ParseResult(List<MessageData> messages, string tail)
			{
				Messages = messages;
				Tail = tail;
			}
		}

		public MessageDataParser()
		{
		}

		public static ParseResult Parse(string data)
		{
			var messages = new List<MessageData>();
			string tail = null;
			// Line endings are removed anywhere in the data, not only between frames, so a frame
			// split across a line break is joined back together.
			var cleanData = data.Replace(ProtocolMessages.TAIL, string.Empty);
			var chunks = cleanData.Split(new string[] { ProtocolMessages.HEADER }, StringSplitOptions.RemoveEmptyEntries);
			for(int i = 0; i < chunks.Length; i++)
			{
				bool isSupported = true;
				var chunk = chunks[i];
				// Discards anything after the first footer. For example, "HIT,3,*junk" becomes
				// "HIT,3,*".
				if(!chunk.EndsWith(ProtocolMessages.FOOTER) && chunk.Contains(ProtocolMessages.FOOTER))
				{
					chunk = chunk.Split(new string[] { ProtocolMessages.FOOTER }, StringSplitOptions.None)[0];
					chunk += ProtocolMessages.FOOTER;
				}

				if(chunk.EndsWith(ProtocolMessages.FOOTER))
				{
					var bodies = chunk.Split(new string[] { ProtocolMessages.FOOTER }, StringSplitOptions.RemoveEmptyEntries);
					// A chunk with more than one footer, such as "A,*B,*", or with nothing before
					// it, such as "*", does not give exactly one body and is reported as
					// unsupported.
					if(bodies.Length == 1)
					{
						try
						{
							var parts = bodies[0].Split(new char[] { ProtocolMessages.DELIMETER }, StringSplitOptions.None);
							var messageData = ParseMessage(parts);
							if(messageData != null)
							{
								messages.Add(messageData);
							}
						}
						catch(Exception e)
						{
							// Includes failures from ParseMessage, such as a body with no
							// delimiter at all.
							MonoLog.LogException(MonoLogChannel.Messaging, e, "Unable to parse message: {0}", chunk);
						}
					}
					else
					{
						isSupported = false;
					}
				}
				else if(i == chunks.Length - 1)
				{
					tail = ProtocolMessages.HEADER + chunk;
				}
				else
				{
					isSupported = false;
				}

				if(!isSupported)
				{
					MonoLog.LogWarning(MonoLogChannel.Messaging, string.Format("Unsupported format of message: {0}\t in: {1}", chunk, data));
				}
			}
			return new ParseResult(messages, tail);
		}

		/// <summary>
		/// The body is expected to end with a delimiter, so the last split piece is empty and is
		/// dropped along with the type. For example, "HIT,3,1," gives type HIT with parameters
		/// ["3","1"], and "PING," gives PING with none. A body such as "PING" with no delimiter
		/// leaves nothing to remove, and RemoveAt throws.
		/// </summary>
		private static MessageData ParseMessage(string[] parts)
		{
			var type = parts[0];
			var parameters = new List<string>(parts);
			parameters.RemoveAt(0);
			parameters.RemoveAt(parameters.Count - 1);
			return new MessageData(type, parameters);
		}
	}
}
