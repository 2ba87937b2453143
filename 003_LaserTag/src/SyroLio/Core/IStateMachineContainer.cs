using UnityEngine;

namespace SyroLio.Core
{
  public interface IStateMachineContainer
  {
    /// <summary>
    ///   Called when the running state of the container's machine has finished.
    /// </summary>
    void Next(StateCommand previousState);

    GameObject GameObject { get; }
  }
}
