namespace SyroLio.Utils
{
  public static class StringUtil
  {
    /// <summary>
    ///   The text between the first start and the end after it, or empty when either is missing.
    /// </summary>
    public static string SplitStringByStartEnd(string text, string start, string end)
    {
      var from = text.IndexOf(start);
      if (from < 0) {
        return string.Empty;
      }
      from += start.Length;
      var to = text.IndexOf(end, from);
      return to < 0 ? string.Empty : text.Substring(from, to - from);
    }
  }
}
