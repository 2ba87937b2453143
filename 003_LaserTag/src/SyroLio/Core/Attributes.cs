using System;

namespace SyroLio.Core
{
  /// <summary>
  ///   A MonoSingleton so marked is made only by Initialize, not on first use of Instance.
  /// </summary>
  [AttributeUsage(AttributeTargets.Class)]
  public sealed class CustomInitializedMonoAttribute : Attribute
  {
  }

  /// <summary>
  ///   An MGMonoBehaviour so marked releases its resources when the application quits.
  /// </summary>
  [AttributeUsage(AttributeTargets.Class)]
  public sealed class ReleaseOnApplicationQuitTriggerAttribute : Attribute
  {
  }
}
