/*
 * Keeps its first start argument as a typed Controller, null when absent or of another type, and
 * clears it after subclasses release their resources.
 */
namespace SyroLio.Core
{
  /// <summary>
  ///   A command whose first argument is its typed Controller.
  /// </summary>
  public abstract class StateWithTypeCommand<T> : StateCommand where T : class
  {
    protected T Controller { get; private set; }

    protected override void OnStart(params object[] args)
    {
      base.OnStart(args);
      Controller = args.Length > 0 ? args[0] as T : null;
    }

    protected override void OnReleaseResources()
    {
      base.OnReleaseResources();
      OnReleaseResourcesWithModel();
      Controller = null;
    }

    protected virtual void OnReleaseResourcesWithModel()
    {
    }
  }
}
