/*
 * Stores configs as .json files, passing text straight to and from JSonSerializer.
 */
namespace SyroLio.Data.Serialization
{
  public sealed class JSonSerializationPolicy : ISerializationPolicy
  {
    public string Extension
    {
      get { return ".json"; }
    }

    public string Serialize(object value)
    {
      return JSonSerializer.Serialize(value);
    }

    public void Populate(string text, object target)
    {
      JSonSerializer.Populate(text, target);
    }
  }
}
