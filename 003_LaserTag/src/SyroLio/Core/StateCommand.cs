namespace SyroLio.Core
{
  /// <summary>
  ///   A state or command: a component on its container's game object, started by a StateMachine or
  ///   MonoCommand, ended by FinishCommand or Terminate, which release it and tell its AsyncToken.
  /// </summary>
  public class StateCommand : MonoScheduledBehaviour
  {
    private StateMachine _stateMachine;

    public StateCommand()
    {
      AsyncToken = new AsyncToken<StateCommand>(this);
    }

    public AsyncToken<StateCommand> AsyncToken { get; private set; }

    public bool IsRunning { get; private set; }

    internal override bool IsUpdating
    {
      get { return IsRunning; }
    }

    internal void Run(StateMachine stateMachine, object[] args)
    {
      _stateMachine = stateMachine;
      IsRunning = true;
      OnStart(args ?? new object[0]);
    }

    protected virtual void OnStart(params object[] args)
    {
    }

    protected void FinishCommand(bool success = true)
    {
      if (Stop(success) && null != _stateMachine) {
        _stateMachine.OnFinished(this);
      }
    }

    /// <summary>
    ///   Ends the command with the given result without moving its container on.
    /// </summary>
    public void Terminate(bool success)
    {
      Stop(success);
    }

    private bool Stop(bool success)
    {
      if (!IsRunning) {
        return false;
      }
      Release();
      Destroy(this);
      AsyncToken.Fire(success);
      return true;
    }

    internal override void Release()
    {
      IsRunning = false;
      UnscheduleUpdate();
      base.Release();
    }
  }
}
