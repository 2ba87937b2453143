/*
 * Runs the diagnostic attributes on the scene controller's class alongside it: their OnStart
 * before the controller starts, OnUpdate on each update and OnRelease when it releases resources.
 * It also passes scene loads and pop-up opens on to UIManager.
 */
using SyroLio.UI.Diagnostics;

namespace SyroLio.UI {
  // The controller of the loaded scene; runs its class's diagnostic attributes while it lives.
  public abstract class UISceneController : UIController {
    /// <summary>
    /// Empty until Start, so an update or release before then calls no diagnostic.
    /// </summary>
    private DiagnosticAttribute[] _diagnostics = new DiagnosticAttribute[0];

    protected override void Start() {
      _diagnostics = (DiagnosticAttribute[])GetType().GetCustomAttributes(typeof(DiagnosticAttribute), true);
      foreach (var diagnostic in _diagnostics) {
        diagnostic.OnStart();
      }
      // Called after the diagnostics start, so they are already running before OnInitialize and
      // the triggers.
      base.Start();
    }

    protected override void OnUpdate() {
      base.OnUpdate();
      foreach (var diagnostic in _diagnostics) {
        diagnostic.OnUpdate();
      }
    }

    protected override void OnReleaseResources() {
      base.OnReleaseResources();
      foreach (var diagnostic in _diagnostics) {
        diagnostic.OnRelease();
      }
    }

    public void LoadScene<T>(params object[] args) where T : UISceneController {
      UIManager.LoadScene<T>(args);
    }

    public T OpenPopUp<T>(params object[] args) where T : UIPopUpController {
      return UIManager.OpenPopUp<T>(args);
    }
  }
}
