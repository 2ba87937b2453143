/*
 * Shortcuts on a game object: one adds a component on a new child, and others start iTween value
 * and shake-rotation tweens from plain arguments.
 */
using System;
using UnityEngine;

namespace SyroLio.Extentions
{
  public static class GameObjectExtentions
  {
    /// <summary>
    ///   Adds the component on a new child object named after its type.
    /// </summary>
    public static T AddChildComponent<T>(this GameObject gameObject) where T : Component
    {
      var child = new GameObject(typeof(T).Name);
      // false keeps the child's local position, rotation and scale, so the child sits at the
      // parent's origin.
      child.transform.SetParent(gameObject.transform, false);
      return child.AddComponent<T>();
    }

    public static void ValueTo(this GameObject gameObject, float from, float to, iTween.EaseType easeType, float time, float delay, Action<float> onUpdate)
    {
      // onupdate receives each tweened value between from and to.
      iTween.ValueTo(gameObject, iTween.Hash("from", from, "to", to, "easetype", easeType, "time", time, "delay", delay, "onupdate", onUpdate));
    }

    public static void ShakeRotation(this GameObject gameObject, Vector3 amount, float time, float delay)
    {
      iTween.ShakeRotation(gameObject, iTween.Hash("amount", amount, "time", time, "delay", delay));
    }
  }
}
