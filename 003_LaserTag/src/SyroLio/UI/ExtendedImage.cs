/*
 * Sets the image's sprite from an atlas by name. When no atlas lists the name, it logs a UI
 * warning and keeps the current sprite.
 */
using SyroLio.UI.Atlas;
using UnityEngine;
using UnityEngine.UI;

namespace SyroLio.UI {
  // An image that shows atlas sprites by name.
  [RequireComponent(typeof(Image))]
  public class ExtendedImage : MGComponent {
    public Image Image {
      get { return GetComponent<Image>(); }
    }

    public void SetSprite(string spriteName) {
      var sprite = AtlasData.GetSprite(spriteName);
      if (null == sprite) {
        MonoLog.LogWarning(MonoLogChannel.UI, "No atlas holds the sprite " + spriteName);
        return;
      }
      Image.sprite = sprite;
    }
  }
}
