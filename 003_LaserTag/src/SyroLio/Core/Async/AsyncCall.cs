/*
 * Call with a typed result that keeps a list of listeners and notifies each one in order when it
 * succeeds or fails. An exception thrown by a listener is logged and does not stop the remaining
 * listeners.
 */
using System;
using System.Collections.Generic;

namespace SyroLio.Core.Async
{
  public class AsyncCall<T> : AAsyncCall
  {
    #region Fields

    private readonly List<AsyncListener<T>> _listeners;

    #endregion
    /// <summary>
    /// Set while listeners are being notified. Changing the list during the foreach would make
    /// enumeration throw, so Add and Remove reject the change.
    /// </summary>
    private bool _lockListeners;

    public AsyncCall()
    {
      _listeners = new List<AsyncListener<T>>();
    }

    public void AddListener(AsyncListener<T> listener)
    {
      if (_lockListeners) {
        throw new InvalidOperationException("Add listener on fire response");
      }
      _listeners.Add(listener);
    }

    public void RemoveListener(AsyncListener<T> listener)
    {
      if (_lockListeners) {
        throw new InvalidOperationException("Remove responder on fire response");
      }
      _listeners.Remove(listener);
    }

    internal override void FireSuccess(object resultObj)
    {
      // The cast runs before any listener is called, so a result of the wrong type throws before
      // anyone is notified.
      T result = (T)resultObj;
      _lockListeners = true;
      foreach (var listener in _listeners) {
        try {
          listener.success(result);
        } catch (Exception e) {
          MonoLog.LogException(e);
        }
      }
      _lockListeners = false;
    }

    internal override void FireFault()
    {
      _lockListeners = true;
      foreach (var listener in _listeners) {
        // The fault callback is optional and is skipped when null. The success callback is always
        // invoked.
        if (listener.fault != null) {
          try {
            listener.fault();
          } catch (Exception e) {
            MonoLog.LogException(e);
          }
        }
      }
      _lockListeners = false;
    }
  }

  /// <summary>
  /// Pairs a required success callback with an optional fault callback. The one-argument
  /// constructor leaves fault null.
  /// </summary>
  public class AsyncListener<TResult>
  {
    #region Public Fields

    public readonly Action<TResult> success;
    public readonly Action fault;

    #endregion
    public AsyncListener(Action<TResult> success, Action fault)
    {
      this.success = success;
      this.fault = fault;
    }

    public AsyncListener(Action<TResult> success) : this(success, null)
    {
    }
  }
}
