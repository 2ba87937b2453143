/*
 * A dictionary type marked serializable, with no members of its own.
 */
using System;
using System.Collections.Generic;

namespace SyroLio.Data
{
  [Serializable]
  public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>
  {
  }
}
