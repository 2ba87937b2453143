/*
 * Holds back a controller's OnStart(args) until every trigger attribute on its class has finished,
 * counting them down. OnInitialize runs first. Each trigger gets the shared finish callback, and
 * when the count reaches zero the controller starts with its Args.
 */
namespace SyroLio.UI {
  // A screen or pop-up started with arguments: its class's trigger attributes all finish before OnStart(args) runs.
  public abstract class UIController : MGComponent {
    private int _pendingTriggers;

    public object[] Args { get; internal set; }

    protected virtual void OnInitialize() {
    }

    protected override void OnStart() {
      base.OnStart();
      OnInitialize();
      var triggers = (UIControllerTriggerAttribute[])GetType().GetCustomAttributes(typeof(UIControllerTriggerAttribute), true);
      // One extra count is added for the call below, so OnStart(args) cannot run before every
      // trigger has begun, even if one finishes at once. With two triggers the count starts at 3,
      // and the third decrement runs OnStart(args).
      _pendingTriggers = triggers.Length + 1;
      foreach (var trigger in triggers) {
        trigger.Finished = OnTriggerFinished;
        trigger.OnControllerStart(this);
      }
      OnTriggerFinished();
    }

    private void OnTriggerFinished() {
      // null == this is true for a destroyed Unity object, so a controller removed while waiting
      // does not start.
      if (--_pendingTriggers != 0 || null == this) {
        return;
      }
      OnStart(Args ?? new object[0]);
    }

    protected virtual void OnStart(params object[] args) {
    }
  }
}
