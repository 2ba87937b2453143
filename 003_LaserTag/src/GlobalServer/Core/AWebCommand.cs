/*
 * The root of the web commands. It holds the command's error and finishes the command as failed on
 * the next scheduled update once an error is set.
 */
using SyroLio.Core;

namespace LaserTag.GlobalServer.Core
{
    public abstract class AWebCommand : StateCommand
    {
        public CommandException Error { get; protected set; }

        protected abstract string ServicesEndpoint { get; }

        protected void ForceUpdate()
        {
            // Schedules an update 0.01 seconds ahead, so OnScheduledUpdate runs soon and can act
            // on a newly set Error.
            ScheduleUpdate(0.01f, false);
        }

        protected override void OnScheduledUpdate()
        {
            base.OnScheduledUpdate();
            // A non-null Error always ends the command with a false result.
            if (Error != null)
            {
                FinishCommand(false);
            }
        }
    }
}
