/*
 * Shows a revive button. A click sends one revive and hides the button, then shows it again after
 * the headset's ReviveDuration. Release hides the button and clears its listeners.
 */
namespace LaserTag.Actor.UI.Game.Commands.ReviveCommands
{
    internal sealed class ButtonReviveActivationCommand : ReviveActivationCommand
    {
        public ButtonReviveActivationCommand()
        {
 
        }

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);
            View.BtnRevive.gameObject.SetActive(true);
            View.BtnRevive.onClick.AddListener(OnBtnReviveClicked);
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
            if (null != View.BtnRevive)
            {
                View.BtnRevive.gameObject.SetActive(false);
                View.BtnRevive.onClick.RemoveAllListeners();
            }
        }

        private void OnBtnReviveClicked()
        {
            Revive();
            // Hidden until the scheduled update, so revives cannot be sent faster than
            // ReviveDuration allows.
            View.BtnRevive.gameObject.SetActive(false);

            ScheduleUpdate(AppConfig.Headset.ReviveDuration, false);
        }

        protected override void OnScheduledUpdate()
        {
            base.OnScheduledUpdate();
            // Only re-shows the button; the next revive still needs another click.
            View.BtnRevive.gameObject.SetActive(true);
        }
    }
}
