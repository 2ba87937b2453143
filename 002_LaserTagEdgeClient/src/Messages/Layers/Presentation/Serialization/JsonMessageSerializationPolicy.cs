/*
 * One JSON object a message: Type first, then Id, then the other public fields by name, enums by
 * name, e.g. {"Type":"PING","Id":"7"}. An incoming Type is looked up for the client's type in
 * InMessageTypeRegistry; a Type it does not know is dropped with a warning.
 */
using System.Linq;
using System.Reflection;
using LaserTag.Edge.Client.Domain;
using LaserTag.Edge.Client.Domain.Messages;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;

namespace LaserTag.Edge.Client.Messages.Layers.Presentation.Serialization
{
    internal sealed class JsonMessageSerializationPolicy : IMessageSerializationPolicy
    {
        private static readonly JsonSerializer Serializer = JsonSerializer.Create(
            new JsonSerializerSettings { Converters = { new StringEnumConverter() } });

        private readonly EdgeClientType _clientType;

        public JsonMessageSerializationPolicy(EdgeClientType clientType)
        {
            _clientType = clientType;
        }

        public string Serialize(IMessage message)
        {
            var json = new JObject();
            var fields = message.GetType()
                .GetFields(BindingFlags.Public | BindingFlags.Instance)
                .OrderBy(field => field.Name == "Type" ? 0 : field.Name == "Id" ? 1 : 2);

            foreach (var field in fields)
            {
                var value = field.GetValue(message);
                json[field.Name] = null == value ? JValue.CreateNull() : JToken.FromObject(value, Serializer);
            }

            return json.ToString(Formatting.None);
        }

        public InMessage Deserialize(string data)
        {
            var json = JObject.Parse(data);
            var type = (string)json["Type"];
            var messageClass = InMessageTypeRegistry.GetMessageClass(_clientType, type);

            if (null == messageClass)
            {
                MonoLog.LogWarning(
                    EdgeClientLogChannel.EdgeClient_Serialization,
                    string.Format("Unknown message type '{0}' for {1} dropped: {2}", type, _clientType, data));
                return null;
            }

            return (InMessage)json.ToObject(messageClass, Serializer);
        }
    }
}
