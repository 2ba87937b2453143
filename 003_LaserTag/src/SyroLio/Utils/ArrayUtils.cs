/*
 * Picks a uniformly random element; an empty array throws IndexOutOfRangeException.
 */
using System;

namespace SyroLio.Utils
{
  public static class ArrayUtils
  {
    private static readonly Random Random = new Random();

    public static T GetRandom<T>(this T[] array)
    {
      return array[Random.Next(array.Length)];
    }
  }
}
