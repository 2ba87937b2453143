/*
 * Base for the respawn commands. Respawn logs the event and ends the command successfully; the
 * subclasses choose when to call it.
 */
namespace LaserTag.Actor.UI.Game.Commands.RespawnCommands
{
    internal abstract class RespawnCommand : GameCommand
    {
        protected RespawnCommand()
        {
        }

        protected void Respawn()
        {
            MonoLog.Log(MonoLogChannel.Game, "Respawn");
            // Finishing with true signals success to whatever runs this command.
            FinishCommand(true);
        }
    }
}
