/*
 * Sends melee attacks on a fixed schedule from the moment the command starts, one every 60 /
 * MeleeRateOfFire seconds, with no player input and no end point of its own.
 */
namespace LaserTag.Actor.UI.Game.Commands.MeleeActivationCommands
{
    internal sealed class AutoMeleeActivationCommand : MeleeActivationCommand
    {
        public AutoMeleeActivationCommand()
        {
            
        }

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);

            var delay = 60.0f / Model.Settings.MeleeRateOfFire;
            ScheduleUpdate(delay, true);
        }

        protected override void OnScheduledUpdate()
        {
            base.OnScheduledUpdate();
            Attack();
        }
    }
}
