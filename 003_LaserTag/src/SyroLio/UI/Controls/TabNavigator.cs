using System.Collections.Generic;
using UnityEngine;

namespace SyroLio.UI.Controls {
  // The tabs of a screen in order; SelecedIndex shows one of them and hides the others.
  public sealed class TabNavigator : MGComponent {
    public GameObject[] Views = new GameObject[0];
    private int _selectedIndex = -1;

    public int SelecedIndex {
      get { return _selectedIndex; }
      set {
        _selectedIndex = value;
        for (int i = 0; i < Views.Length; i++) {
          if (null != Views[i]) {
            Views[i].SetActive(i == value);
          }
        }
      }
    }

    // The first tab's T, hidden tabs too.
    public T GetView<T>() where T : Component {
      var views = GetViews<T>();
      return views.Length > 0 ? views[0] : null;
    }

    public T[] GetViews<T>() where T : Component {
      var result = new List<T>();
      foreach (var view in Views) {
        if (null != view) {
          result.AddRange(view.GetComponentsInChildren<T>(true));
        }
      }
      return result.ToArray();
    }
  }
}
