using SyroLio.Core;

namespace SyroLio.UI {
  // A behaviour of the UI: OnStart at its start, OnUpdate and scheduled updates, OnReleaseResources when destroyed.
  public class MGComponent : MonoScheduledBehaviour {
    protected override void Start() {
      base.Start();
      OnStart();
    }

    protected virtual void OnStart() {
    }

    protected virtual void OnEnable() {
    }
  }
}
