using UnityEngine;
using UnityEngine.UI;

namespace SyroLio.UI {
  // A button with its label.
  public class ExtendedButton : Button {
    [SerializeField]
    private Text _label;

    public Text Label {
      get { return _label; }
    }
  }
}
