/*
 * Call without a result that notifies listeners of success or failure. It follows the same rules
 * as AsyncCall: the listener list is locked while callbacks run, and each exception from a
 * listener is logged and then the loop moves on to the next listener.
 */
using System;
using System.Collections.Generic;

namespace SyroLio.Core.Async
{
  public sealed class EmptyAsyncCall : AEmptyAsyncCall
  {
    #region Fields

    private readonly List<EmptyAsyncListener> _listeners;

    /// <summary>
    /// True only while FireSuccess or FireFault is iterating. In that window AddListener and
    /// RemoveListener throw instead of changing the list during enumeration.
    /// </summary>
    private bool _lockListeners;

    public EmptyAsyncCall()
    {
      _listeners = new List<EmptyAsyncListener>();
    }

    #endregion

    #region Public Methods and Operators

    public void AddListener(EmptyAsyncListener listener)
    {
      if (_lockListeners) {
        throw new InvalidOperationException("Add listener on fire response");
      }
      _listeners.Add(listener);
    }

    public void RemoveListener(EmptyAsyncListener listener)
    {
      if (_lockListeners) {
        throw new InvalidOperationException("Remove responder on fire response");
      }
      _listeners.Remove(listener);
    }

    internal override void FireSuccess()
    {
      _lockListeners = true;
      foreach (var listener in _listeners) {
        try {
          listener.success();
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
        // Only listeners that supplied a fault callback take part in this loop.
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

    #endregion
  }

  /// <summary>
  /// Holds a success callback and an optional fault callback. The one-argument constructor leaves
  /// fault null.
  /// </summary>
  public sealed class EmptyAsyncListener
  {
    #region Public Fields

    public readonly Action success;
    public readonly Action fault;

    #endregion

    public EmptyAsyncListener(Action success, Action fault)
    {
      this.success = success;
      this.fault = fault;
    }

    public EmptyAsyncListener(Action success) : this(success, null)
    {
    }
  }
}
