using System;

/// <summary>
/// Invokes an action or event only when it has handlers.
/// </summary>
public static class SafeInvokeExtensions
{
  public static void SafeInvoke(this Action action)
  {
    if (null != action)
      action();
  }

  public static void SafeInvoke<T>(this Action<T> action, T value)
  {
    if (null != action)
      action(value);
  }
}
