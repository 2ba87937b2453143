using System.Collections.Generic;
using SyroLio.Core;
using UnityEngine;

namespace SyroLio.UI.Controls {
  // A scrolling list whose rows its ListController supplies, one page of the navigator a row; hidden rows are reused.
  [RequireComponent(typeof(DynamicScrollRectPageNavigator))]
  public sealed class MGDynamicList : MGComponent {
    private readonly List<MGMonoBehaviour> _rows = new List<MGMonoBehaviour>();
    private readonly Stack<MGMonoBehaviour> _freeRows = new Stack<MGMonoBehaviour>();

    public IMGDynamicListController ListController { get; set; }

    public List<MGMonoBehaviour> RowList {
      get { return _rows; }
    }

    private DynamicScrollRectPageNavigator Navigator {
      get { return GetComponent<DynamicScrollRectPageNavigator>(); }
    }

    // A row to reuse, or null when there is none.
    public MGMonoBehaviour DequeueRow() {
      return _freeRows.Count > 0 ? _freeRows.Pop() : null;
    }

    public void InvalidateData() {
      foreach (var row in _rows) {
        row.gameObject.SetActive(false);
        _freeRows.Push(row);
      }
      _rows.Clear();
      var count = null == ListController ? 0 : ListController.GetListRowCount();
      Navigator.TotalPages = count;
      for (int i = 0; i < count; i++) {
        var row = ListController.GetListRow(this, i);
        row.gameObject.SetActive(true);
        _rows.Add(row);
        Navigator.AddPageObjectToScoll(i, row);
      }
      Navigator.UpdateOffset();
    }
  }
}
