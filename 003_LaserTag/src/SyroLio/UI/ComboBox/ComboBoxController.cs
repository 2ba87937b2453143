/*
 * Builds one button item per name under itself, tracks the chosen index and shows the chosen
 * item's name. Clicks come back through OnItemClick: ItemSelected fires on every click, and
 * ChangedItem fires only when the index changes. Interactable applies to current items and to
 * items created later.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SyroLio.UI.ComboBox {
  // A choice among named items, each a button: a click raises ItemSelected, then ChangedItem when the choice changed.
  public class ComboBoxController : MGComponent {
    [SerializeField]
    private Text _txtSelected;
    private readonly List<ComboBoxItem> _items = new List<ComboBoxItem>();
    private bool _interactable = true;

    public event Action<int> ChangedItem;
    public event Action ItemSelected;

    public int SelectedIndex { get; private set; }

    public bool Interactable {
      get { return _interactable; }
      set {
        _interactable = value;
        foreach (var item in _items) {
          item.Button.interactable = value;
        }
      }
    }

    public void CreateList<TItem>(string[] names, int selected) where TItem : ComboBoxItem {
      foreach (var item in _items) {
        // Destroy takes effect at the end of the frame, but the old items leave the list at once.
        Destroy(item.gameObject);
      }
      _items.Clear();
      for (int i = 0; i < names.Length; i++) {
        var item = PrefabFactory.CreateInstance<TItem>();
        item.CachedTransform.SetParent(CachedTransform, false);
        item.Init(this, names[i]);
        item.Button.interactable = _interactable;
        _items.Add(item);
      }
      // An index outside the list is kept as SelectedIndex but shows empty text, for example -1
      // for no choice.
      Select(selected);
    }

    internal void OnItemClick(ComboBoxItem item) {
      if (null != ItemSelected) {
        ItemSelected();
      }
      var index = _items.IndexOf(item);
      // The index is -1 for an item not in the list. Clicking the chosen item again, say 2 when
      // SelectedIndex is 2, raises only ItemSelected.
      if (index < 0 || index == SelectedIndex) {
        return;
      }
      Select(index);
      if (null != ChangedItem) {
        ChangedItem(index);
      }
    }

    private void Select(int index) {
      SelectedIndex = index;
      if (null != _txtSelected) {
        // Uses the item's object name, which ComboBoxItem.Init sets to the item's name.
        _txtSelected.text = index >= 0 && index < _items.Count ? _items[index].name : string.Empty;
      }
    }
  }
}
