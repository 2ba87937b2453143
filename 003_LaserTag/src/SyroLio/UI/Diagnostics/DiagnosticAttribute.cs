using System;

namespace SyroLio.UI.Diagnostics {
  // A diagnostic tool that a scene controller of its class runs: OnStart at its start, OnUpdate each frame, OnRelease at its end.
  [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
  public abstract class DiagnosticAttribute : Attribute {
    public virtual void OnStart() {
    }

    public virtual void OnUpdate() {
    }

    public virtual void OnRelease() {
    }
  }
}
