/*
 * Shows an attack button. A click sends one attack, hides the button, and keeps attacking at the
 * melee rate until MeleeDuration has passed, then shows the button again. Release hides the button
 * and removes its click listeners.
 */
using UnityEngine;

namespace LaserTag.Actor.UI.Game.Commands.MeleeActivationCommands
{
    internal sealed class ButtonMeleeActivationCommand : MeleeActivationCommand
    {
        /// <summary>
        /// Level time at which the burst started by the last click ends.
        /// </summary>
        private float _durationTime;

        public ButtonMeleeActivationCommand()
        {
 
        }

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);
            View.BtnAttack.gameObject.SetActive(true);
            View.BtnAttack.onClick.AddListener(OnBtnAttackClicked);
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
            if (null != View.BtnAttack)
            {
                View.BtnAttack.gameObject.SetActive(false);
                // RemoveAllListeners drops every runtime listener on the button, not only the one
                // OnStart added.
                View.BtnAttack.onClick.RemoveAllListeners();
            }
        }

        private void OnBtnAttackClicked()
        {
            Attack();
            // Hiding the button blocks a second click while a burst is running.
            View.BtnAttack.gameObject.SetActive(false);

            _durationTime = Time.timeSinceLevelLoad + Model.Settings.MeleeDuration;
            var delay = 60.0f / Model.Settings.MeleeRateOfFire;
            ScheduleUpdate(delay, true);
        }

        protected override void OnScheduledUpdate()
        {
            base.OnScheduledUpdate();
            // Example: MeleeDuration 2 and a 0.5 s delay give updates at 0.5, 1.0 and 1.5 s that
            // attack, plus the click's attack, before the 2.0 s update shows the button again.
            if (_durationTime <= Time.timeSinceLevelLoad)
            {
                View.BtnAttack.gameObject.SetActive(true);
                UnscheduleUpdate();
            }
            else
            {
                Attack();
            }
        }
    }
}
