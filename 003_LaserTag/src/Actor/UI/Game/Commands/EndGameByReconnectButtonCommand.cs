/*
 * Runs the same confirm-then-quit flow as EndGameByButtonCommand, with text saying the game must
 * end before a new device can be connected. It derives from GameCommand rather than GameState.
 */
using LaserTag.Actor.UI.Menu;
using LaserTag.Actor.UI.PopUps;
using SyroLio.UI;


namespace LaserTag.Actor.UI.Game.Commands
{
    internal class EndGameByReconnectButtonCommand : GameCommand
    {
        const string TEXT_END_GAME_POP_UP_TITTLE = "END GAME";
        const string TEXT_END_GAME_POP_UP_DESCRIPTION = "To connect new device you must to end this game. You want to end game?";
        public EndGameByReconnectButtonCommand() { }

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);

            var popUpParams = new ConfirmPopUpController.Params(TEXT_END_GAME_POP_UP_TITTLE, TEXT_END_GAME_POP_UP_DESCRIPTION, "Ok", "Cancel");
            var popUp = Controller.OpenPopUp<ConfirmPopUpController>(popUpParams);
            popUp.Closed += OnPopUpClose;
        }

        void OnPopUpClose(UIPopUpController popUp)
        {
            // A true result quits to MenuSceneController; Result must be a bool, or the unboxing
            // cast throws.
            if ((bool)popUp.Result)
            {
                Controller.QuitTo<MenuSceneController>();
            }

            // The command ends after either answer.
            FinishCommand();
        }
    }
}
