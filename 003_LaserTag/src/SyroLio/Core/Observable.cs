/*
 * Observers are held in a lazily made list, each added at most once, and SetChanged calls them
 * from a copy, so an observer may remove itself during the call.
 */
using System;
using System.Collections.Generic;

namespace SyroLio.Core
{
  public interface IObserver
  {
    void OnObjectChanged(Observable observable);
  }

  /// <summary>
  ///   Tells its observers when SetChanged is called.
  /// </summary>
  [Serializable]
  public class Observable
  {
    /// <summary>
    /// The list is not serialized; after deserialization it is recreated empty on first use.
    /// </summary>
    [NonSerialized]
    private List<IObserver> _observers;

    private List<IObserver> Observers
    {
      get { return _observers ?? (_observers = new List<IObserver>()); }
    }

    public void AddObserver(IObserver observer)
    {
      if (!Observers.Contains(observer)) {
        Observers.Add(observer);
      }
    }

    public void RemoveObserver(IObserver observer)
    {
      Observers.Remove(observer);
    }

    public void SetChanged()
    {
      foreach (var observer in Observers.ToArray()) {
        observer.OnObjectChanged(this);
      }
    }
  }
}
