/*
 * Fires a melee burst back when the gun hardware reports a hit from another player on another
 * team. Hits arrive through the GunManager MessageReceived event. A qualifying HIT triggers one
 * attack and unsubscribes the handler, so further hits are ignored. Scheduled attacks then follow
 * at the melee rate until MeleeDuration ends, and the handler is subscribed again.
 */
using LaserTag.Actor.Hardware.Guns;
using LaserTag.Actor.Hardware.Guns.Domain.Messages;
using LaserTag.Actor.Hardware.Guns.Domain.Messages.Notifications;
using SyroLio.Core;
using UnityEngine;

namespace LaserTag.Actor.UI.Game.Commands.MeleeActivationCommands
{
    internal sealed class HitMeleeActivationCommand : MeleeActivationCommand
    {
        private float _durationTime;

        public HitMeleeActivationCommand()
        {
        }

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);
            MonoSingleton<GunManager>.Instance.MessageReceived += OnMessageReceived;
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();

            MonoSingleton<GunManager>.Instance.MessageReceived -= OnMessageReceived;
        }

        private void OnMessageReceived(IMessage message)
        {
            if (message is HIT)
            {
                ProcessHitMessage(message as HIT);
            }
        }

        private void ProcessHitMessage(HIT hit)
        {
            // Hits whose Value equals this headset's PlayerId, or whose Team equals this player's
            // team, are ignored.
            if (hit.Value == AppConfig.Headset.PlayerId || hit.Team == Model.Settings.Team)
            {
                return;
            }

            Attack();
            // Unsubscribing here keeps new hits from restarting the burst while it runs.
            MonoSingleton<GunManager>.Instance.MessageReceived -= OnMessageReceived;

            _durationTime = Time.timeSinceLevelLoad + Model.Settings.MeleeDuration;
            var delay = 60.0f / Model.Settings.MeleeRateOfFire;
            ScheduleUpdate(delay, true);
        }

        protected override void OnScheduledUpdate()
        {
            base.OnScheduledUpdate();
            // Removing first makes the later += leave exactly one subscription; removing a handler
            // that is not attached is a no-op for C# events.
            MonoSingleton<GunManager>.Instance.MessageReceived -= OnMessageReceived;
            if (_durationTime <= Time.timeSinceLevelLoad)
            {
                MonoSingleton<GunManager>.Instance.MessageReceived += OnMessageReceived;
                UnscheduleUpdate();
            }
            else
            {
                Attack();
            }
        }
    }
}
