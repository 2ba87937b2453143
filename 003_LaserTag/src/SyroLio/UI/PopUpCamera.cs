using UnityEngine;

namespace SyroLio.UI {
  // The camera that pop-ups and overlays are drawn with.
  [RequireComponent(typeof(Camera))]
  public sealed class PopUpCamera : MGComponent {
  }
}
