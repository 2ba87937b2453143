using System;

namespace SyroLio.Data.Serialization
{
  /// <summary>
  ///   Gives a member its name in JSON.
  /// </summary>
  [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
  public sealed class JsonPropertyAttribute : Attribute
  {
    public readonly string Name;

    public JsonPropertyAttribute(string name)
    {
      Name = name;
    }
  }
}
