/*
 * Pages a ScrollRect whose pages can differ in size. Each page row reports its LayoutElement size
 * into _pageSizes. CalculateDimensions then sizes the content along the scroll axis, and the
 * layout group's spacing is used as the gap between pages. Every scroll change recomputes
 * PageNumber from the scroll position. After a drag ends, a slow scroll is held at a minimum speed
 * until the page changes, and then it is stopped. MoveToPage places the content at the start of a
 * page. TotalPages must be set before rows are added, because it sizes _pageSizes.
 */
using SyroLio.Core;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;
using Math = System.Math;

namespace SyroLio.UI.Controls {
  [RequireComponent(typeof(ScrollRect))]
  public sealed class DynamicScrollRectPageNavigator : MGComponent, IBeginDragHandler, IEndDragHandler {
    #region Static Members
    /// <summary>
    /// Minimum scroll speed enforced after a drag until the page number changes.
    /// </summary>
    private const float kMinVelocity = 500;
    #endregion
    #region Serialized Members
    /// <summary>
    /// Space before the first page. In OnStart its y is synced with the layout group's top padding.
    /// </summary>
    [SerializeField]
    private Vector2 _contentOffset;
    [SerializeField]
    private bool _isUsePagePositioning = true;
    #endregion
    #region Private Members
    private ScrollRect _area;
    private VerticalLayoutGroup _verticalLayoutGroup;
    private int _totalPages;
    /// <summary>
    /// Measured size of each page along the scroll axis. A value of 0 means the page has not been
    /// measured. The list only ever grows.
    /// </summary>
    private List<int> _pageSizes;
    /// <summary>
    /// The page number at the previous scroll callback, used to detect a page change while the
    /// content coasts.
    /// </summary>
    private int _previousScrollPageNumber;
    /// <summary>
    /// Set when a drag ends and cleared once coasting has reached another page.
    /// </summary>
    private bool _isNeedToStop;
    #endregion
    public event Action<DynamicScrollRectPageNavigator> Changed;
    public event Action<DynamicScrollRectPageNavigator> NavigateFinish;
    public event Action<DynamicScrollRectPageNavigator> NavigateStart;
    public event Action DimensionsCalculated;

    public DynamicScrollRectPageNavigator() {
      _pageSizes = new List<int>();
    }

    #region Accessors
    private ScrollRect Area {
      get {
        if (null == _area) {
          _area = GetComponent<ScrollRect>();
        }
        return _area;
      }
    }

    private VerticalLayoutGroup VerticalLayoutGroup {
      get {
        if (null == _verticalLayoutGroup) {
          // Reused from the content object when one exists. Otherwise it is added with top-left
          // alignment and full-width children.
          _verticalLayoutGroup = Area.content.GetComponent<VerticalLayoutGroup>();
        }
        if (null == _verticalLayoutGroup) {
          _verticalLayoutGroup = Area.content.gameObject.AddComponent<VerticalLayoutGroup>();
          _verticalLayoutGroup.childAlignment = TextAnchor.UpperLeft;
          _verticalLayoutGroup.childForceExpandWidth = true;
          _verticalLayoutGroup.childForceExpandHeight = false;
        }
        return _verticalLayoutGroup;
      }
    }

    public int PageNumber { get; private set; }

    public int TotalPages {
      get { return _totalPages; }
      set {
        // Missing entries are filled with 0, and the list is never shrunk. Dimensions are
        // recalculated only when the count actually changes.
        while (_pageSizes.Count < value) {
          _pageSizes.Add(0);
        }
        if (_totalPages != value) {
          _totalPages = value;
          CalculateDimensions();
        }
      }
    }

    public Vector2 ContentOffset {
      get { return _contentOffset; }
      set {
        _contentOffset = value;
        CalculateDimensions();
      }
    }
    #endregion

    protected override void OnStart() {
      base.OnStart();
      // A nonzero top padding already on the layout group takes precedence over the serialized
      // offset. Otherwise the offset is copied into the padding.
      if (VerticalLayoutGroup.padding.top != 0) {
        _contentOffset.y = VerticalLayoutGroup.padding.top;
      } else {
        VerticalLayoutGroup.padding.top = (int)_contentOffset.y;
      }
      Area.onValueChanged.AddListener(OnValueChanged);
      CalculateDimensions();
    }

    protected override void OnReleaseResources() {
      base.OnReleaseResources();
      Area.onValueChanged.RemoveAllListeners();
    }

    public void UpdateOffset() {
      int topPadding = 0;
      // The padding is the sum of size plus spacing for every page before PageNumber. For example,
      // with sizes 100 and 80, spacing 10, PageNumber 2 and an offset of 5, the top padding is 110
      // + 90 + 5 = 205.
      for (int i = 1; i <= PageNumber; i++) {
        topPadding += _pageSizes[i - 1] + (int)VerticalLayoutGroup.spacing;
      }
      VerticalLayoutGroup.padding.top = topPadding + (int)ContentOffset.y;
      VerticalLayoutGroup.SetLayoutVertical();
    }

    public Vector2 Size {
      get {
        return Area.content.sizeDelta;
      }
      set { Area.content.sizeDelta = value; }
    }

    private void OnValueChanged(Vector2 position) {
      UpdatePageNumber();
      if (_isUsePagePositioning) {
        // The speed is taken as |velocity.x + velocity.y|. For example, (0, -200) gives 200, which
        // is below 500, so the velocity becomes (0, -500). Math.Sign keeps the idle axis at 0.
        if (_isNeedToStop && _isNeedToStop) {
          if (Mathf.Abs(Area.velocity.x + Area.velocity.y) < kMinVelocity) {
            var velocity = Mathf.Abs(Area.velocity.x + Area.velocity.y);
            Area.velocity = new Vector2(Math.Max(kMinVelocity, velocity) * Math.Sign(Area.velocity.x), Math.Max(kMinVelocity, velocity) * Math.Sign(Area.velocity.y));
            // Movement stops only once this callback reports a page different from the previous
            // callback.
            if (_previousScrollPageNumber != PageNumber) {
              Area.StopMovement();
              _isNeedToStop = false;
            }
          }
        }
      }
      _previousScrollPageNumber = PageNumber;
    }

    public void OnBeginDrag(PointerEventData eventData) {
      NavigateStart.SafeInvoke(this);
    }

    public void OnEndDrag(PointerEventData eventData) {
      _isNeedToStop = true;
      NavigateFinish.SafeInvoke(this);
    }

    public void CalculateDimensions() {
      if (Area.vertical) {
        // The content length along the scroll axis is the total page size plus the offset plus one
        // extra spacing.
        Area.content.sizeDelta = new Vector2(Area.content.sizeDelta.x, TotalPageSize + ContentOffset.y + VerticalLayoutGroup.spacing);
      } else {
        Area.content.sizeDelta = new Vector2(TotalPageSize + ContentOffset.x + VerticalLayoutGroup.spacing, Area.content.sizeDelta.y);
      }
      DimensionsCalculated.SafeInvoke();
    }

    /// <summary>
    /// An unmeasured page is estimated as the smallest measured size seen among the pages up to it,
    /// and pages before the first measured one count as 0. For example, sizes [0,100,0,80] with
    /// spacing 10 give 0+10+100+10+100+10+80 = 310.
    /// </summary>
    private int TotalPageSize {
      get {
        var result = 0;
        int minSize = int.MaxValue;
        for (int i = 0; i < TotalPages; i++) {
          if (_pageSizes[i] != 0) {
            minSize = Math.Min(minSize, _pageSizes[i]);
          }
          if (_pageSizes[i] == 0 && minSize != int.MaxValue) {
            result += minSize;
          } else {
            result += _pageSizes[i];
          }
          if (i != TotalPages - 1) {
            result += (int)VerticalLayoutGroup.spacing;
          }
        }
        return result;
      }
    }

    private float ScrollPosition {
      get {
        if (Area.vertical) {
          // The getter subtracts the offset and the setter adds it back, so the two are inverses.
          return Area.content.anchoredPosition.y - ContentOffset.y;
        } else {
          return Area.content.anchoredPosition.x - ContentOffset.x;
        }
      }
      set {
        if (Area.vertical) {
          Area.content.anchoredPosition = new Vector2(Area.content.anchoredPosition.x, value + ContentOffset.y);
        } else {
          Area.content.anchoredPosition = new Vector2(value + ContentOffset.x, Area.content.anchoredPosition.y);
        }
      }
    }

    private void UpdatePageNumber() {
      int previousPageNumber = PageNumber;
      // Horizontal content moves in the negative direction, so the position is negated to count
      // forward.
      var position = Area.vertical ? ScrollPosition : -ScrollPosition;
      PageNumber = 0;
      while (position >= 0 && PageNumber < _pageSizes.Count) {
        // Page sizes are subtracted until the position goes negative, and the last page subtracted
        // is the current one. For example, sizes of 100 with spacing 10 and position 150 give 150,
        // then 40, then -70, so PageNumber ends at 2 and is decremented to 1.
        position -= _pageSizes[PageNumber++] + VerticalLayoutGroup.spacing;
      }
      PageNumber--;
      PageNumber = Mathf.Clamp(PageNumber, 0, TotalPages - 1);

      if (previousPageNumber != PageNumber) {
        // Changed is raised only when the page index actually differs.
        Changed.SafeInvoke(this);
      }
    }

    internal void AddPageObjectToScoll(int pageNumber, MGMonoBehaviour row) {
      // worldPositionStays is false, so the row keeps its local layout under the content.
      row.CachedTransform.SetParent(Area.content, false);

      int pageSize = ProcessLayoutElement(row);
      // pageNumber must be below the TotalPages that was set. Dimensions are recalculated only
      // when the measured size changes.
      if (_pageSizes[pageNumber] != pageSize) {
        _pageSizes[pageNumber] = pageSize;
        CalculateDimensions();
      }
    }

    private int ProcessLayoutElement(MGMonoBehaviour row) {
      var element = row.GetComponent<LayoutElement>();
      if (null == element) {
        // Each row must carry a LayoutElement, and its preferred height or width gives the page
        // size.
        throw new NotImplementedException("Add LayoutElement with size to component " + row.GetType());
      }
      int result = 0;
      if (Area.vertical) {
        result = Mathf.RoundToInt(element.preferredHeight);
      } else {
        result = Mathf.RoundToInt(element.preferredWidth);
      }
      return result;
    }

    internal void MoveToPage(int pageNumber) {
      // pageNumber here is 1-based and is turned into a clamped 0-based index.
      PageNumber = Mathf.Clamp(pageNumber - 1, 0, TotalPages - 1);
      int moveSign = Area.vertical ? 1 : -1;
      int newPosition = 0;
      for (int i = 0; i < PageNumber; i++) {
        newPosition += _pageSizes[i] * moveSign;
        newPosition += (int)VerticalLayoutGroup.spacing * moveSign;
      }
      var size = GetComponent<RectTransform>().sizeDelta;
      // The position is capped so the viewport does not scroll past the last page. For example,
      // take vertical mode, five pages of 100, spacing 10 and a viewport of 200. Then the total is
      // 540 and the cap is 340, so MoveToPage(5) gives 440, which is capped to 340.
      int maxPosition = Mathf.RoundToInt(TotalPageSize - (Area.vertical ? size.y : size.x));
      ScrollPosition = Math.Min(newPosition * moveSign, maxPosition) * moveSign;

      // PageNumber is recomputed from the position that was actually set. In the capped example it
      // becomes 3, which raises Changed.
      UpdatePageNumber();
    }
  }
}
