/*
 * A transition table for a StateMachine: each pair maps a finished state's type to the next state
 * type for success and for fault. Next looks at the finished state's token result and applies the
 * chosen type through ApplyState.
 */
using System;
using System.Collections.Generic;

namespace SyroLio.Core
{
  /// <summary>
  ///   Moves a state machine on from a finished state to the next one of its pair, by success or fault.
  /// </summary>
  public sealed class StateFlow
  {
    public sealed class NextStatePair
    {
      public readonly Type State;
      public readonly Type SuccessState;
      public readonly Type FaultState;

      public NextStatePair(Type state, Type successState, Type faultState)
      {
        State = state;
        SuccessState = successState;
        FaultState = faultState;
      }
    }

    private readonly StateMachine _stateMachine;
    private readonly List<NextStatePair> _pairs = new List<NextStatePair>();

    public StateFlow(IStateMachineContainer container, StateMachine stateMachine)
    {
      _stateMachine = stateMachine;
    }

    public void Add(NextStatePair pair)
    {
      _pairs.Add(pair);
    }

    public void Next(StateCommand previousState)
    {
      // Matches the exact runtime type, so a subclass of a listed state has no pair, and with
      // duplicate pairs the first one added wins; if there is no pair or the next type is null,
      // the machine stays as it is.
      var pair = _pairs.Find(item => item.State == previousState.GetType());
      if (null == pair) {
        return;
      }
      var next = previousState.AsyncToken.IsSuccess ? pair.SuccessState : pair.FaultState;
      if (null != next) {
        _stateMachine.ApplyState(next);
      }
    }
  }
}
