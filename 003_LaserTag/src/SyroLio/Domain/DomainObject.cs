using System;
using System.Runtime.Serialization;
using SyroLio.Core;
using SyroLio.Data.Serialization;

namespace SyroLio.Domain
{
  /// <summary>
  ///   An observable model that BinaryFormatter writes and reads field by field.
  /// </summary>
  [Serializable]
  public abstract class DomainObject : Observable, ISerializable
  {
    protected DomainObject()
    {
    }

    protected DomainObject(SerializationInfo info, StreamingContext context)
    {
      BinarySerializableObject.ReadFields(this, info);
    }

    public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      BinarySerializableObject.WriteFields(this, info);
    }
  }
}
