using System;

namespace SyroLio.UI {
  // A pop-up over the scene: Close raises Closed, where Result tells how it was closed, and removes it.
  public abstract class UIPopUpController : UIController {
    public event Action<UIPopUpController> Closed;

    internal bool IsClosed { get; private set; }

    public virtual object Result {
      get { return null; }
    }

    public void Close() {
      if (IsClosed) {
        return;
      }
      IsClosed = true;
      Destroy(gameObject);
      if (null != Closed) {
        Closed(this);
      }
    }
  }
}
