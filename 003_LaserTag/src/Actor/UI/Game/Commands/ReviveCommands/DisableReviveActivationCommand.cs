/*
 * Revive mode in which nothing is added to the base command, so no revive is ever sent.
 */
namespace LaserTag.Actor.UI.Game.Commands.ReviveCommands
{
    internal sealed class DisableReviveActivationCommand : ReviveActivationCommand
    {
        public DisableReviveActivationCommand()
        {
 
        }
    }
}
