namespace SyroLio.Data.Serialization
{
  /// <summary>
  ///   The file format of a Config.
  /// </summary>
  public interface ISerializationPolicy
  {
    string Extension { get; }

    string Serialize(object value);

    void Populate(string text, object target);
  }
}
