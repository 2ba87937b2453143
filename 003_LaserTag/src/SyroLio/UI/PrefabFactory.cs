using UnityEngine;

namespace SyroLio.UI {
  // Prefabs are blank placeholders: an instance is a new placeholder object holding the component.
  public static class PrefabFactory {
    public static T CreateInstance<T>() where T : Component {
      var gameObject = new GameObject(typeof(T).Name) { isPlaceholder = true };
      return gameObject.AddComponent<T>();
    }
  }
}
