/*
 * Sends a revive transmission every 8 seconds for as long as the command runs, with no input.
 */
namespace LaserTag.Actor.UI.Game.Commands.ReviveCommands
{
    internal sealed class AutoReviveActivationCommand : ReviveActivationCommand
    {
        public AutoReviveActivationCommand()
        {
            
        }

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);

            ScheduleUpdate(8.0f, true);
        }

        protected override void OnScheduledUpdate()
        {
            base.OnScheduledUpdate();
            Revive();
        }
    }
}
