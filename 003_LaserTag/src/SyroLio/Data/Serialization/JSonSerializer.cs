/*
 * Reads and writes JSON with one shared settings object. Its contract resolver renames members
 * that carry the SyroLio name attribute, drops [XmlIgnore] members and lets readonly fields be
 * filled. Populate fills an existing object, and the config policies use it for that.
 */
using System.Reflection;
using System.Xml.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace SyroLio.Data.Serialization
{
  /// <summary>
  ///   JSON over Newtonsoft.Json: public members by their SyroLio [JsonProperty] names, without
  ///   [XmlIgnore] members; read-only fields are read too.
  /// </summary>
  public static class JSonSerializer
  {
    /// <summary>
    /// Replace makes loaded collections and objects replace the existing ones instead of merging: a
    /// list holding [1, 2] that is loaded from [3] ends as [3].
    /// </summary>
    internal static readonly JsonSerializerSettings Settings = new JsonSerializerSettings {
      ContractResolver = new ContractResolver(),
      ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
      ObjectCreationHandling = ObjectCreationHandling.Replace,
      Formatting = Formatting.Indented
    };

    public static string Serialize(object value)
    {
      return JsonConvert.SerializeObject(value, Settings);
    }

    public static T Deserialize<T>(string json)
    {
      // Null or empty text gives default(T) without calling the parser.
      return string.IsNullOrEmpty(json) ? default(T) : JsonConvert.DeserializeObject<T>(json, Settings);
    }

    internal static void Populate(string json, object target)
    {
      JsonConvert.PopulateObject(json, target, Settings);
    }

    private sealed class ContractResolver : DefaultContractResolver
    {
      public ContractResolver()
      {
        // ISerializable types such as DomainObject are then written by their members instead of
        // through GetObjectData.
        IgnoreSerializableInterface = true;
      }

      protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
      {
        var property = base.CreateProperty(member, memberSerialization);
        // This is the SyroLio attribute, which is declared in this namespace and so wins over
        // Newtonsoft's attribute of the same name.
        var name = member.GetCustomAttribute<JsonPropertyAttribute>(true);
        if (null != name) {
          property.PropertyName = name.Name;
        }
        if (member.IsDefined(typeof(XmlIgnoreAttribute), true)) {
          property.Ignored = true;
        }
        var field = member as FieldInfo;
        if (null != field && field.IsInitOnly) {
          // Readonly fields are set by reflection, so Populate fills them too.
          property.Writable = true;
        }
        return property;
      }
    }
  }
}
