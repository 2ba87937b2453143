/*
 * Keeps one current state command plus commands run beside it, each a component added to the
 * container's game object. ApplyState terminates all of them and runs a new state. Execute adds a
 * command without replacing the state. When the current state reports its end, control passes to
 * the container's Next.
 */
using System;
using System.Collections.Generic;

namespace SyroLio.Core
{
  /// <summary>
  ///   Runs one state at a time on its container's game object; commands may run beside it and end with it.
  /// </summary>
  public sealed class StateMachine
  {
    private readonly IStateMachineContainer _container;
    private readonly List<StateCommand> _besideState = new List<StateCommand>();

    public StateMachine(IStateMachineContainer container)
    {
      _container = container;
    }

    public event Action<StateMachine> Changed;

    public StateCommand State { get; private set; }

    public T ApplyState<T>(params object[] args) where T : StateCommand
    {
      return (T)ApplyState(typeof(T), args);
    }

    internal StateCommand ApplyState(Type type, params object[] args)
    {
      // Copied and cleared first, so the loop is not disturbed and commands started while others
      // terminate are not terminated here.
      var beside = _besideState.ToArray();
      _besideState.Clear();
      if (null != State) {
        State.Terminate(false);
      }
      foreach (var each in beside) {
        each.Terminate(false);
      }
      var command = Create(type);
      // Set before Run so that a command finishing inside Run is still seen as the state by
      // OnFinished.
      State = command;
      command.Run(this, args);
      // A nested ApplyState during Run replaces the state and raises Changed itself, so this raise
      // is skipped.
      if (State == command) {
        Changed.SafeInvoke(this);
      }
      return command;
    }

    public T Execute<T>(params object[] args) where T : StateCommand
    {
      return (T)Execute(typeof(T), args);
    }

    public StateCommand Execute(Type type, params object[] args)
    {
      var command = Create(type);
      if (null != State) {
        // Tracked only while a state exists; without one, no later ApplyState terminates this
        // command.
        _besideState.Add(command);
      }
      command.Run(this, args);
      return command;
    }

    internal void OnFinished(StateCommand command)
    {
      if (State == command) {
        _container.Next(command);
      }
    }

    private StateCommand Create(Type type)
    {
      return (StateCommand)_container.GameObject.AddComponent(type);
    }
  }
}
