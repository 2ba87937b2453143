using System;
using System.Linq;

namespace SyroLio.Utils
{
  public static class EnumUtils
  {
    public static T[] GetValues<T>()
    {
      return Enum.GetValues(typeof(T)).Cast<T>().ToArray();
    }

    /// <summary>
    ///   "text".Parse&lt;TEnum&gt;(): the member of that name.
    /// </summary>
    public static T Parse<T>(this string value)
    {
      return (T)Parse(typeof(T), value);
    }

    public static object Parse(Type type, string value)
    {
      return Enum.Parse(type, value);
    }

    /// <summary>
    ///   The member of that name or value, or null when the enum has none.
    /// </summary>
    public static T? ParseSafe<T>(object value) where T : struct
    {
      var text = value as string;
      return (T?)(null != text ? ParseSafe(typeof(T), text) : Enum.IsDefined(typeof(T), value) ? Enum.ToObject(typeof(T), value) : null);
    }

    public static object ParseSafe(Type type, string value)
    {
      try {
        var result = Enum.Parse(type, value);
        return Enum.IsDefined(type, result) ? result : null;
      } catch (ArgumentException) {
        return null;
      }
    }
  }
}
