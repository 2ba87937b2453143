/*
 * Abstract base for game commands that adds only a protected constructor to
 * GameStateAndCommandBaseState.
 */
namespace LaserTag.Actor.UI.Game.Commands
{
    abstract class GameCommand : GameStateAndCommandBaseState
    {
        protected GameCommand()
        {
        }
    }
}
