/*
 * Gives a file's last write time as local time.
 */
using System;
using System.IO;

namespace SyroLio.Utils
{
  public static class FileUtils
  {
    public static DateTime GetLastWriteTime(string path)
    {
      return File.GetLastWriteTime(path);
    }
  }
}
