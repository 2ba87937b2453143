/*
 * Formats 24-hour time of day; FFF drops trailing zeros, so 500 ms gives .5
 */
using System;
using System.Globalization;

namespace SyroLio.Utils
{
  public static class DateUtils
  {
    public static string ToHHmmssFFF(DateTime date)
    {
      return date.ToString("HH:mm:ss.FFF", CultureInfo.InvariantCulture);
    }
  }
}
