using System;

namespace SyroLio.Data.Serialization
{
  /// <summary>
  ///   Marks a field that is written at the given position.
  /// </summary>
  [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
  public class SerializableField : Attribute
  {
    public readonly int Index;

    public SerializableField(int index)
    {
      Index = index;
    }
  }
}
