using UnityEngine;
using UnityEngine.UI;

namespace SyroLio.UI.ComboBox {
  // An item of a combo box: a button named and labelled after the item.
  [RequireComponent(typeof(Button))]
  public class ComboBoxItem : MGComponent {
    [SerializeField]
    private Text _txtName;

    public Button Button {
      get { return GetComponent<Button>(); }
    }

    internal void Init(ComboBoxController owner, string itemName) {
      name = itemName;
      _txtName.text = itemName;
      Button.onClick.AddListener(() => owner.OnItemClick(this));
    }
  }
}
