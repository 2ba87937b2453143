/*
 * Lets a command finish after the current call instead of inside it. FinishCommandAsync records
 * the outcome and schedules an update 0.1 later, and that update finishes with the recorded
 * result. Subclasses that override OnScheduledUpdate must call the base for this to happen.
 */
using SyroLio.Core;

namespace LaserTag.Edge.Client.Core
{
    abstract class AsyncFinishStateCommand : StateCommand
    {
        bool IsFinishedSuccessfully = false;

        bool IsRequestedToFinish = false;

        protected AsyncFinishStateCommand() {}

        protected void FinishCommandAsync(bool success = true)
        {
            IsRequestedToFinish = true;
            IsFinishedSuccessfully = success;

            ScheduleUpdate(0.1f, true);
        }

        protected override void OnScheduledUpdate()
        {
            base.OnScheduledUpdate();

            if (IsRequestedToFinish)
            {
                // The flag is cleared first, so a repeated scheduled update cannot finish the
                // command twice.
                IsRequestedToFinish = false;
                FinishCommand(IsFinishedSuccessfully);
            }
        }
    }
}
