/*
 * Gives every behaviour a single release path: OnDestroy, and OnApplicationQuit for marked
 * classes, both go through Release, whose flag makes OnReleaseResources run at most once.
 */
using UnityEngine;

namespace SyroLio.Core
{
  /// <summary>
  ///   Base behaviour: releases its resources once, when destroyed (or on quit, if its class asks so).
  /// </summary>
  public abstract class MGMonoBehaviour : MonoBehaviour
  {
    private Transform _cachedTransform;
    private bool _isReleased;

    public Transform CachedTransform
    {
      get
      {
        if (null == _cachedTransform) {
          _cachedTransform = transform;
        }
        return _cachedTransform;
      }
    }

    protected virtual void Start()
    {
    }

    protected virtual void OnReleaseResources()
    {
    }

    internal virtual void Release()
    {
      if (_isReleased) {
        return;
      }
      _isReleased = true;
      OnReleaseResources();
    }

    private void OnDestroy()
    {
      Release();
    }

    private void OnApplicationQuit()
    {
      // IsDefined is called with inherit set to true, so the attribute also counts when it is on a
      // base class.
      if (GetType().IsDefined(typeof(ReleaseOnApplicationQuitTriggerAttribute), true)) {
        Release();
      }
    }
  }
}
