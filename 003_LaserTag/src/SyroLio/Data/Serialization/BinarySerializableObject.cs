/*
 * Lets BinaryFormatter store an object by writing each serializable field under its own key and
 * reading each one back in the deserialization constructor. The static helpers are internal so
 * classes with another base, such as DomainObject, can use the same layout.
 */
using System;
using System.Reflection;
using System.Runtime.Serialization;

namespace SyroLio.Data.Serialization
{
  /// <summary>
  ///   An object that BinaryFormatter writes and reads field by field.
  /// </summary>
  [Serializable]
  public abstract class BinarySerializableObject : ISerializable
  {
    protected BinarySerializableObject()
    {
    }

    protected BinarySerializableObject(SerializationInfo info, StreamingContext context)
    {
      ReadFields(this, info);
    }

    public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      WriteFields(this, info);
    }

    internal static void WriteFields(object target, SerializationInfo info)
    {
      foreach (FieldInfo field in FormatterServices.GetSerializableMembers(target.GetType())) {
        // Keys join the declaring type's name and the field name. For example, a field hp declared
        // in Unit is stored as Unit.hp, so same-named fields of a base and a derived class stay
        // apart.
        info.AddValue(field.DeclaringType.Name + "." + field.Name, field.GetValue(target), field.FieldType);
      }
    }

    internal static void ReadFields(object target, SerializationInfo info)
    {
      foreach (FieldInfo field in FormatterServices.GetSerializableMembers(target.GetType())) {
        // Every key must be present, because SerializationInfo.GetValue throws when a name is
        // missing; data lacking any field's key fails to read.
        field.SetValue(target, info.GetValue(field.DeclaringType.Name + "." + field.Name, field.FieldType));
      }
    }
  }
}
