using UnityEngine;

namespace SyroLio.Core
{
  /// <summary>
  ///   Runs a command without a state machine: on a shared host object, or on a given game object.
  /// </summary>
  public static class MonoCommand
  {
    private static GameObject _host;

    public static T Execute<T>(params object[] args) where T : StateCommand
    {
      if (null == _host) {
        _host = new GameObject(typeof(MonoCommand).Name);
        Object.DontDestroyOnLoad(_host);
      }
      return ExecuteOn<T>(_host, args);
    }

    public static T ExecuteOn<T>(GameObject gameObject, params object[] args) where T : StateCommand
    {
      var command = gameObject.AddComponent<T>();
      command.Run(null, args);
      return command;
    }
  }
}
