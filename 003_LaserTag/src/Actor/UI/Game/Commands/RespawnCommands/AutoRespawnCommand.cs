/*
 * Respawns by itself once RespawnTime has passed after the command starts, then finishes the
 * command through Respawn.
 */
namespace LaserTag.Actor.UI.Game.Commands.RespawnCommands
{
    internal sealed class AutoRespawnCommand : RespawnCommand
    {
        public AutoRespawnCommand()
        {

        }

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);

            // The false flag differs from the true the repeating melee schedules pass; Respawn
            // ends the command when this update fires.
            ScheduleUpdate(Model.Settings.RespawnTime, false);
        }

        protected override void OnScheduledUpdate()
        {
            base.OnScheduledUpdate();
            Respawn();
        }
    }
}
