/*
 * Lets the player lock the game screen behind a dimmed LockScreenView. The lock button shows the
 * overlay in dark mode. A completed tap lights the overlay up and schedules an update after
 * LIGHT_UP_TIME that darkens it again. The unlock button hides the overlay and brings back the
 * lock button.
 */
using SyroLio.UI;
using UnityEngine;

namespace LaserTag.Actor.UI.Game.Commands
{
    sealed class ApplicationLockingCommand : States.GameState
    {
        const float LIGHT_UP_TIME = 5;

        Elements.LockScreenView _lowBrightnessElement;

        /// <summary>
        /// Set on button-down and cleared on button-up, so one press-and-release lights the screen
        /// once rather than on every frame the button is held.
        /// </summary>
        bool _isPressed;


        public ApplicationLockingCommand()
        {

        }


        protected override void OnStart(object[] args)
        {
            base.OnStart(args);

            View.BtnLock.onClick.AddListener(OnBtnLockClick);

            // The overlay is created on each start and stays inactive until the lock button is
            // pressed; OnReleaseResources destroys it.
            _lowBrightnessElement = PrefabFactory.CreateInstance<Elements.LockScreenView>();
            View.BtnLock.gameObject.SetActive(true);
            _lowBrightnessElement.BtnUnlock.onClick.AddListener(OnClickUnlockButton);
            _lowBrightnessElement.gameObject.SetActive(false);
        }


        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();

            _lowBrightnessElement.BtnUnlock.onClick.RemoveListener(OnClickUnlockButton);
            View.BtnLock.onClick.RemoveListener(OnBtnLockClick);

            if (null != _lowBrightnessElement)
            {
                Object.Destroy(_lowBrightnessElement.gameObject);
            }
        }


        protected override void OnScheduledUpdate()
        {
            base.OnScheduledUpdate();

            _lowBrightnessElement.SetScreenMode(true);
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            // In Unity, mouse button 0 is also raised by the first touch when touch-to-mouse
            // simulation is on, so taps count here.
            if (!_isPressed && Input.GetMouseButtonDown(0))
            {
                _isPressed = true;
            }

            if (_isPressed && Input.GetMouseButtonUp(0))
            {
                _isPressed = false;
                OnHaveNotDarknessAction();
            }
        }

        void OnHaveNotDarknessAction()
        {
            _lowBrightnessElement.SetScreenMode(false);
            // Starts the countdown back to dark; when it fires, OnScheduledUpdate sets dark mode
            // again.
            ScheduleUpdate(LIGHT_UP_TIME);
        }


        void OnClickUnlockButton()
        {
            View.BtnLock.gameObject.SetActive(true);
            _lowBrightnessElement.gameObject.SetActive(false);
        }


        void OnBtnLockClick()
        {
            View.BtnLock.gameObject.SetActive(false);
            _lowBrightnessElement.gameObject.SetActive(true);
            _lowBrightnessElement.SetScreenMode(true);
            // Clears the press flag so that releasing a press begun before locking does not light
            // the overlay at once.
            _isPressed = false;
        }
    }
}
