/*
 * Marks a class, but not its subclasses, with a scene name kept in Name.
 */
using System;

namespace SyroLio.UI {
  [AttributeUsage(AttributeTargets.Class, Inherited = false)]
  public sealed class UISceneNameAttribute : Attribute {
    public readonly string Name;

    public UISceneNameAttribute(string name) {
      Name = name;
    }
  }
}
