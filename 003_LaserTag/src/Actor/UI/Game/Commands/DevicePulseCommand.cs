/*
 * Vibrates the handheld in pulses for a set time. args[0] sets the delay after which the scheduled
 * update finishes the command. Until then, a per-frame countdown calls Handheld.Vibrate every
 * kPulseRate seconds.
 */
using SyroLio.Core;
using UnityEngine;

namespace LaserTag.Actor.UI.Game.Commands
{
    public sealed class DevicePulseCommand : StateCommand
    {
        const float kPulseRate = 0.2f;


        /// <summary>
        /// Starts at 0, so the first OnUpdate vibrates at once.
        /// </summary>
        float _time;


        public DevicePulseCommand()
        {
        }


        protected override void OnStart(object[] args)
        {
            base.OnStart(args);

            // args[0] must be a boxed float; a boxed int or double would make this unboxing cast
            // throw.
            ScheduleUpdate((float)args[0]);
        }


        protected override void OnScheduledUpdate()
        {
            base.OnScheduledUpdate();
            
            FinishCommand();
        }


        protected override void OnUpdate()
        {
            base.OnUpdate();

            _time -= Time.deltaTime;
            if (_time <= 0)
            {
                _time = kPulseRate;

                Handheld.Vibrate();
            }
        }
    }
}
