using System;

namespace SyroLio.UI {
  // A condition that a controller waits for before it starts: OnControllerStart begins it, FinishTrigger ends it.
  [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
  public abstract class UIControllerTriggerAttribute : Attribute {
    internal Action Finished;

    public abstract void OnControllerStart(UIController controller);

    protected void FinishTrigger() {
      var finished = Finished;
      Finished = null;
      if (null != finished) {
        finished();
      }
    }
  }
}
