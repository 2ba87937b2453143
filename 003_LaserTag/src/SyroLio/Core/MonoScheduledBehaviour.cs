/*
 * Each behaviour has at most one schedule, and ScheduleUpdate replaces any earlier one. Every
 * frame, Update checks the schedule under the lock, then calls OnScheduledUpdate outside the lock,
 * and calls OnUpdate after it.
 */
using UnityEngine;

namespace SyroLio.Core
{
  /// <summary>
  ///   Calls OnScheduledUpdate after a delay, once or repeatedly. Scheduling is safe from other threads.
  /// </summary>
  public abstract class MonoScheduledBehaviour : MGMonoBehaviour
  {
    private readonly object _scheduleLock = new object();
    private bool _isScheduled;
    private bool _isRepeat;
    private float _delay;
    private float _nextTime;

    protected void ScheduleUpdate(float delay, bool repeat = false)
    {
      lock (_scheduleLock) {
        _delay = delay;
        _isRepeat = repeat;
        _nextTime = Time.time + delay;
        _isScheduled = true;
      }
    }

    protected void UnscheduleUpdate()
    {
      lock (_scheduleLock) {
        _isScheduled = false;
      }
    }

    protected virtual void OnScheduledUpdate()
    {
    }

    protected virtual void OnUpdate()
    {
    }

    internal virtual bool IsUpdating
    {
      get { return true; }
    }

    private void Update()
    {
      if (!IsUpdating) {
        return;
      }
      var isTime = false;
      lock (_scheduleLock) {
        if (_isScheduled && Time.time >= _nextTime) {
          isTime = true;
          _isScheduled = _isRepeat;
          // The next run is timed from when the update fired, not from when it was due, so late
          // frames push later runs back; e.g. with delay 1, a run fired at 1.2 is next due at 2.2.
          _nextTime = Time.time + _delay;
        }
      }
      if (isTime) {
        OnScheduledUpdate();
      }
      OnUpdate();
    }
  }
}
