/*
 * Channel-filtered logging to the engine console: each method first checks its channel against the
 * shared Channels set, then writes 'prefix [channel]: message'. An exception is written if either
 * its own channel or MonoLogChannel.Exceptions is listed.
 */
using System;
using System.Collections.Generic;
using SyroLio.Utils;
using UnityEngine;

/// <summary>
/// Writes through the engine's Debug only the messages of the listed channels (any enum's values);
/// exceptions also when MonoLogChannel.Exceptions is listed.
/// </summary>
public static class MonoLog
{
  /// <summary>
  /// Enum values compare by both type and value, so equal values of different enums are separate
  /// channels; IsWritten reads the set under a lock on the set itself.
  /// </summary>
  public static readonly HashSet<Enum> Channels = new HashSet<Enum>();

  public static bool IsUseTimeFormat { get; set; }

  public static void Log(Enum channel, object message)
  {
    if (IsWritten(channel))
      Debug.Log(Format(channel, message));
  }

  public static void Log(Enum channel, object message, Exception exception)
  {
    if (IsWritten(channel))
      Debug.Log(Format(channel, message + " " + exception));
  }

  public static void LogFormat(Enum channel, string format, params object[] args)
  {
    if (IsWritten(channel))
      Debug.Log(Format(channel, string.Format(format, args)));
  }

  public static void LogWarning(Enum channel, string message)
  {
    if (IsWritten(channel))
      Debug.LogWarning(Format(channel, message));
  }

  public static void LogException(Exception exception)
  {
    LogException(MonoLogChannel.Exceptions, exception, string.Empty);
  }

  public static void LogException(Enum channel, Exception exception, string format, params object[] args)
  {
    if (!IsWritten(channel) && !IsWritten(MonoLogChannel.Exceptions))
      return;
    // With an empty format, only the exception is written, which is what the channel-less overload
    // does.
    if (!string.IsNullOrEmpty(format))
      Debug.LogError(Format(channel, string.Format(format, args)));
    Debug.LogException(exception);
  }

  private static bool IsWritten(Enum channel)
  {
    lock (Channels)
      return Channels.Contains(channel);
  }

  private static string Format(Enum channel, object message)
  {
    var prefix = IsUseTimeFormat ? DateUtils.ToHHmmssFFF(DateTime.Now) : "Log";
    return string.Format("{0} [{1}]: {2}", prefix, channel, message);
  }
}
