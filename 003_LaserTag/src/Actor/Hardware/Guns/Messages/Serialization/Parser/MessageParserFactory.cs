/*
 * Chooses the parser for a type name by asking each parser whether the name is in its enum.
 * Notifications are checked first, so a name in both enums is parsed as a notification. Unknown
 * names are logged and give null.
 */
namespace LaserTag.Actor.Hardware.Guns.Messages.Serialization.Parser
{
	public sealed class MessageParserFactory
	{
		public MessageParserFactory()
		{
		}

		public static IMessageParser Create(string messageType)
		{
			if(NotificationParser.CanBeParsed(messageType))
			{
				return new NotificationParser();
			}
			else if(RequestParser.CanBeParsed(messageType))
			{
				return new RequestParser();
			}

			MonoLog.Log(MonoLogChannel.SettingsParser, "Can`t parse " + messageType);
			return null;
		}
	}
}
