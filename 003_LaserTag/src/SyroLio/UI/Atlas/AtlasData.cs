using System;
using System.Reflection;
using UnityEngine;

namespace SyroLio.UI.Atlas {
  // The sprite names of the atlas assemblies: each has an AtlasAssemblyData whose Data reads "sheet;image;image...".
  // Found by reflection among the loaded assemblies. The sprites themselves are missing art, so blank.
  public static class AtlasData {
    private const string kDataTypeName = "AtlasAssemblyData";
    private const string kDataPropertyName = "Data";

    // The sheet holding the sprite, or null.
    public static string FindSheet(string spriteName) {
      foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies()) {
        var type = assembly.GetType(kDataTypeName, false);
        var property = null == type ? null : type.GetProperty(kDataPropertyName, BindingFlags.Public | BindingFlags.Static);
        if (null == property) {
          continue;
        }
        var entries = ((string)property.GetValue(null, null)).Split(';');
        if (Array.IndexOf(entries, spriteName, 1) > 0) {
          return entries[0];
        }
      }
      return null;
    }

    public static Sprite GetSprite(string spriteName) {
      if (null == FindSheet(spriteName)) {
        return null;
      }
      var sprite = Sprite.Create(null, new Rect(), Vector2.zero);
      sprite.name = spriteName;
      return sprite;
    }
  }
}
