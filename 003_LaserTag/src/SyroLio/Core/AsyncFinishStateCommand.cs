/*
 * Lets a command ask to finish later. The outcome is stored and an update is scheduled, and that
 * update finishes the command.
 */
namespace SyroLio.Core
{
  public abstract class AsyncFinishStateCommand : StateCommand
  {
    private bool IsRequestedToFinish;
    private bool IsFinishedSuccessfully;

    protected void FinishCommandAsync(bool success = true)
    {
      IsRequestedToFinish = true;
      IsFinishedSuccessfully = success;
      ScheduleUpdate(0.1f, true);
    }

    protected override void OnScheduledUpdate()
    {
      base.OnScheduledUpdate();
      // The flag is cleared before finishing, so a later update does not finish the command a
      // second time.
      if (IsRequestedToFinish) {
        IsRequestedToFinish = false;
        FinishCommand(IsFinishedSuccessfully);
      }
    }
  }
}
