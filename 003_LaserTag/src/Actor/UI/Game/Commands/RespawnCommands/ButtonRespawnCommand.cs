/*
 * Shows a respawn button. A click hides it and starts the RespawnTime wait, after which Respawn
 * finishes the command. Release hides the button and clears its listeners.
 */
namespace LaserTag.Actor.UI.Game.Commands.RespawnCommands
{
    internal sealed class ButtonRespawnCommand : RespawnCommand
    {
        public ButtonRespawnCommand()
        {
 
        }

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);
            View.BtnRespawn.gameObject.SetActive(true);
            View.BtnRespawn.onClick.AddListener(OnBtnRespawnClicked);
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
            if (null != View.BtnRespawn)
            {
                View.BtnRespawn.gameObject.SetActive(false);
                View.BtnRespawn.onClick.RemoveAllListeners();
            }
        }

        private void OnBtnRespawnClicked()
        {
            // Hiding the button keeps a second click from scheduling again during the wait.
            View.BtnRespawn.gameObject.SetActive(false);

            ScheduleUpdate(Model.Settings.RespawnTime, false);
        }

        protected override void OnScheduledUpdate()
        {
            base.OnScheduledUpdate();
            Respawn();
        }
    }
}
