/*
 * A completion signal for a job's target: responders queue until Fire, and each then receives the
 * target cast to its own type through success or fault. Fire acts only once, and responders added
 * after that are called at once with the stored result.
 */
using System;
using System.Collections.Generic;

namespace SyroLio.Core
{
  /// <summary>
  ///   The result of an asynchronous job: responders added before or after it ends get the result.
  /// </summary>
  public sealed class AsyncToken<T>
  {
    private readonly T _target;
    private readonly List<Action<bool>> _responders = new List<Action<bool>>();

    internal AsyncToken(T target)
    {
      _target = target;
    }

    internal bool IsFinished { get; private set; }

    internal bool IsSuccess { get; private set; }

    public void AddResponder<TResult>(Responder<TResult> responder) where TResult : T
    {
      Action<bool> call = success => {
        var handler = success ? responder.success : responder.fault;
        if (handler != null) {
          // The cast throws if the target is not a TResult; Call catches the exception and logs
          // it.
          handler((TResult)_target);
        }
      };
      if (IsFinished) {
        Call(call);
      } else {
        _responders.Add(call);
      }
    }

    internal void Fire(bool success)
    {
      if (IsFinished) {
        return;
      }
      IsFinished = true;
      IsSuccess = success;
      var responders = _responders.ToArray();
      _responders.Clear();
      foreach (var responder in responders) {
        Call(responder);
      }
    }

    private void Call(Action<bool> responder)
    {
      try {
        responder(IsSuccess);
      } catch (Exception e) {
        MonoLog.LogException(e);
      }
    }
  }
}
