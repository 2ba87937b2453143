/*
 * Holds a success callback and an optional fault callback, each given the token's target;
 * AsyncToken skips a null one.
 */
using System;

namespace SyroLio.Core
{
  public sealed class Responder<T>
  {
    public readonly Action<T> success;
    public readonly Action<T> fault;

    public Responder(Action<T> success, Action<T> fault)
    {
      this.success = success;
      this.fault = fault;
    }

    public Responder(Action<T> success) : this(success, null)
    {
    }
  }
}
