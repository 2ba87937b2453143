// Stand-in for the SimpleJson library (the rest of it beside 003's IJsonSerializerStrategy), over Newtonsoft.Json.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SimpleJson
{
    public class JsonObject : Dictionary<string, object>
    {
        public override string ToString()
        {
            return SimpleJson.SerializeObject(this);
        }
    }

    public static class SimpleJson
    {
        public static string SerializeObject(object json)
        {
            return JsonConvert.SerializeObject(json);
        }

        // Objects become JsonObject, arrays lists, integers long and other numbers double, as SimpleJson gives them.
        public static object DeserializeObject(string json)
        {
            return FromToken(JToken.Parse(json));
        }

        private static object FromToken(JToken token)
        {
            var obj = token as JObject;
            if (obj != null)
            {
                var result = new JsonObject();
                foreach (var property in obj.Properties())
                {
                    result[property.Name] = FromToken(property.Value);
                }
                return result;
            }
            var array = token as JArray;
            if (array != null)
            {
                return array.Select(FromToken).ToList();
            }
            return ((JValue) token).Value;
        }
    }
}
