/*
 * Runs a batch of commands in parallel and finishes once every one has reported. Each description
 * names a state machine, a command type and arguments. OnStart launches them all and attaches
 * responders. As each result arrives it is moved from the executing list into the succeeded or
 * faulted list. When none are left, the batch finishes, and it succeeds only if no command
 * faulted.
 */
#region

using System;
using System.Collections.Generic;

#endregion

namespace SyroLio.Core
{
  public sealed class StateCommandExecutionDescription
  {
    public readonly StateMachine StateMachine;
    public readonly Type CommandType;
    public readonly object[] Arguments;

    public StateCommandExecutionDescription(StateMachine stateMachine, Type commandType, params object[] arguments)
    {
      StateMachine = stateMachine;
      CommandType = commandType;
      Arguments = arguments;
    }
  }

  public abstract class ExecuteCommandsSet : StateCommand
  {
    #region Overrides of StateCommand

    /// <summary>
    /// The result lists are created here, so FaultsCount and both lists are usable only after the
    /// command has started.
    /// </summary>
    protected override void OnStart(object[] args)
    {
      base.OnStart(args);
      FaultedCommands = new List<StateCommand>();
      SucceedCommands = new List<StateCommand>();
    }

    #endregion

    public int FaultsCount
    {
      get
      {
        return FaultedCommands.Count;
      }
    }

    public List<StateCommand> FaultedCommands { get; private set; }

    public List<StateCommand> SucceedCommands { get; private set; }

    protected void OnFinish()
    {
      // For example, with three commands of which one faulted, FaultsCount is 1 and the batch
      // finishes as failed.
      FinishCommand(FaultsCount == 0);
    }
  }

  public class ExecuteListOfCommands : ExecuteCommandsSet
  {
    #region Private Members

    private List<StateCommandExecutionDescription> _executionDescriptions;

    private List<StateCommand> _executingCommands;

    #endregion
    /// <summary>
    /// The number of descriptions that were given, not the number of commands still running.
    /// </summary>
    public int ExecutionsCount
    {
      get
      {
        return _executionDescriptions.Count;
      }
    }

    protected override void OnStart(object[] args)
    {
      base.OnStart(args);
      // args[0] must be a List<StateCommandExecutionDescription>.
      _executionDescriptions = (List<StateCommandExecutionDescription>)args[0];
      _executingCommands = new List<StateCommand>();
      foreach (var executionDescription in _executionDescriptions) {
        StateCommand command = null;
        // Null or empty argument arrays become an empty array.
        if (executionDescription.Arguments != null && executionDescription.Arguments.Length > 0) {
          command = executionDescription.StateMachine.Execute(executionDescription.CommandType, executionDescription.Arguments);
        } else {
          command = executionDescription.StateMachine.Execute(executionDescription.CommandType, new object[0]);
        }
        command.AsyncToken.AddResponder(new Responder<StateCommand>(OnSuccess, OnFault));
        _executingCommands.Add(command);
      }

      // An empty list finishes at once, and it counts as a success because there are no faults.
      if (_executingCommands.Count == 0)
        OnFinish();
    }

    private void OnSuccess(StateCommand command)
    {
      if (!IsRunning) {
        return;
      }
      OnResult(command, true);
    }

    private void OnFault(StateCommand command)
    {
      if (!IsRunning) {
        return;
      }
      OnResult(command, false);
    }

    private void OnResult(StateCommand command, bool success)
    {
      // Results that arrive after the batch has finished are ignored.
      if (!IsRunning) {
        return;
      }
      _executingCommands.Remove(command);
      if (!success) {
        FaultedCommands.Add(command);
      } else {
        SucceedCommands.Add(command);
      }
      if (_executingCommands.Count == 0) {
        OnFinish();
      }
    }
  }
}
