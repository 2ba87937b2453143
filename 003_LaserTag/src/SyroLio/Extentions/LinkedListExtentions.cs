/*
 * Gives an enum value's position in the order returned by Enum.GetValues, or -1 if the value is
 * not defined.
 */
using System;

namespace SyroLio.Extentions
{
  public static class LinkedListExtentions
  {
    public static int GetValueIndex(this Enum value)
    {
      return Array.IndexOf(Enum.GetValues(value.GetType()), value);
    }
  }
}
