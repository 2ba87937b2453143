using System.Xml.Linq;
using Newtonsoft.Json;

namespace SyroLio.Data.Serialization
{
  /// <summary>
  ///   XML with one element a member, read and written through the members that JSonSerializer sees.
  /// </summary>
  public sealed class XmlSerializationPolicy : ISerializationPolicy
  {
    public string Extension
    {
      get { return ".xml"; }
    }

    public string Serialize(object value)
    {
      return JsonConvert.DeserializeXNode(JSonSerializer.Serialize(value), value.GetType().Name, true).ToString();
    }

    public void Populate(string text, object target)
    {
      JSonSerializer.Populate(JsonConvert.SerializeXNode(XDocument.Parse(text), Formatting.None, true), target);
    }
  }
}
