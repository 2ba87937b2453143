/*
 * Turns a fast change in the device accelerometer reading into a timed melee burst. While
 * listening, OnUpdate divides the change between successive Input.acceleration samples by the time
 * between them, and compares that speed with a threshold taken from the sensitivity setting.
 * Reaching the threshold hides the swing prompt, sends one attack, and schedules further attacks
 * until MeleeDuration has passed. OnScheduledUpdate then starts listening again. A separate loop
 * shakes the prompt each time a TimeCommand completes, while the command runs.
 */
using SyroLio.Core;
using SyroLio.Extentions;
using SyroLio.UI.Commands;
using UnityEngine;

namespace LaserTag.Actor.UI.Game.Commands.MeleeActivationCommands
{
    internal sealed class AccelerometerMeleeActivationCommand : MeleeActivationCommand
    {
        /// <summary>
        /// True while the swing prompt is shown and OnUpdate samples the accelerometer; false
        /// during an attack burst and after release.
        /// </summary>
        private bool   _isListening;
        /// <summary>
        /// Previous sample and its time, so each speed compares this frame with the last one rather
        /// than with the start.
        /// </summary>
        private Vector3 _acceleration;
        private float _time;
        private float _speed;
        /// <summary>
        /// Threshold looked up by the current sensitivity; a speed equal to it already counts as a
        /// swing.
        /// </summary>
        private float _detectionSpeed;
        
        /// <summary>
        /// Level time at which the current attack burst ends.
        /// </summary>
        private float _durationTime;

        public AccelerometerMeleeActivationCommand()
        {

        }

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);

            _isListening         = false;
            _durationTime = 0;
            _speed = 0.0f;
            _detectionSpeed = AppConfig.GameSettigsConfig.AccelerometerSensitivitiesSpeedMap[Model.Settings.Sensitivity];

            StartToListenAccelerometer();


            // Calling it directly starts a loop: each finished TimeCommand calls OnShakeSuccess
            // again, until IsRunning turns false.
            OnShakeSuccess(null);

        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
            _isListening = false;
            if (null != View.GoSwingAttack)
            {
                View.GoSwingAttack.SetActive(false);
            }
        }
        
        private void StartToListenAccelerometer()
        {
            // The baseline is reset only when listening was off, so a repeated call keeps the
            // latest sample; OnStart clears _isListening first to force a fresh baseline.
            if (!_isListening)
            {

                _time = Time.timeSinceLevelLoad;
                _acceleration = Input.acceleration;
                _speed = 0.0f;
            }
            View.GoSwingAttack.SetActive(true);
            _isListening         = true;
        }

        private void OnShakeSuccess(StateCommand command)
        {
            if (!IsRunning)
            {
                return;
            }

            if (View.GoSwingAttack.activeInHierarchy)
            {
                View.GoSwingAttack.ShakeRotation(new Vector3(0, 0, 10), 1, 0);
            }

            Controller.StateMachine.Execute<TimeCommand>(3).AsyncToken.AddResponder(new Responder<StateCommand>(OnShakeSuccess));
        }

        private void StopListenAccelerometer()
        {
            _isListening = false;
            View.GoSwingAttack.SetActive(false);
        }

        private bool IsDetectMeleeAttack()
        {
            return _speed >= _detectionSpeed;
        }
        
        protected override void OnUpdate()
        {
            base.OnUpdate();
            if (!_isListening)
            {
                return;
            }

            
            // Skipped when no level time has passed, which avoids a division by zero; _speed then
            // keeps its last value. Example: samples 0.6 apart taken 0.02 s apart give a speed of
            // 30.
            if (Time.timeSinceLevelLoad - _time > 0.0f)
            {
                var diff = Vector3.Distance(_acceleration, Input.acceleration);
                _speed = diff / (Time.timeSinceLevelLoad - _time);

                _time = Time.timeSinceLevelLoad;
                _acceleration = Input.acceleration;
            }
            if (IsDetectMeleeAttack())
            {
                FireMeleeAttack();
            }
        }

        private void FireMeleeAttack()
        {
            StopListenAccelerometer();

            Attack();
            _durationTime = Time.timeSinceLevelLoad + Model.Settings.MeleeDuration;
            // 60 / MeleeRateOfFire gives seconds between shots, so 120 per minute means one attack
            // every 0.5 s.
            var delay = 60.0f / Model.Settings.MeleeRateOfFire;
            ScheduleUpdate(delay, true);
        }

        protected override void OnScheduledUpdate()
        {
            base.OnScheduledUpdate();
            // Once the burst window has passed, the prompt and sampling resume with a fresh
            // baseline, because StopListenAccelerometer cleared _isListening.
            if (_durationTime <= Time.timeSinceLevelLoad)
            {
                StartToListenAccelerometer();
                UnscheduleUpdate();
            }
            else
            {
                Attack();
            }
        }
    }
}
