/*
 * Respawns when the gun hardware reports a utility box hit for this team or for all teams. It
 * waits for a TimeCommand to finish before it subscribes to GunManager messages. A matching HIT
 * unsubscribes the handler and starts the RespawnTime wait, after which Respawn finishes the
 * command. Release always unsubscribes.
 */
using LaserTag.Actor.Domain;
using LaserTag.Actor.Hardware.Guns;
using LaserTag.Actor.Hardware.Guns.Domain;
using LaserTag.Actor.Hardware.Guns.Domain.Messages;
using LaserTag.Actor.Hardware.Guns.Domain.Messages.Notifications;
using LaserTag.Actor.Hardware.Guns.Extensions;
using SyroLio.Core;
using SyroLio.UI.Commands;
using SyroLio.Utils;

namespace LaserTag.Actor.UI.Game.Commands.RespawnCommands
{
    internal sealed class SignalRespawnCommand : RespawnCommand
    {
        public SignalRespawnCommand()
        {
        }

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);

            // Subscription is deferred until this TimeCommand completes.
            Controller.StateMachine.Execute<TimeCommand>(1).AsyncToken.AddResponder(new Responder<StateCommand>(OnDelaySuccess));
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
            MonoSingleton<GunManager>.Instance.MessageReceived -= OnMessageReceived;
        }

        private void OnDelaySuccess(StateCommand command)
        {
            // A command stopped before the delay ended never subscribes, so no handler outlives
            // it.
            if (IsRunning)
            {
                MonoSingleton<GunManager>.Instance.MessageReceived += OnMessageReceived;
            }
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
			// Only hits tagged with this player's team or with TeamType.All pass this check.
			if (hit.Team != Model.Settings.Team && hit.Team != TeamType.All)
            {
                return;
            }

            if (hit.BulletType != BulletType.UtilityBox)
            {
                return;
            }

            // Value is parsed as a UBoxActionType; ParseSafe yields null when it does not map to
            // one.
            UBoxActionType? uBoxActionType = EnumUtils.ParseSafe<UBoxActionType>(hit.Value);
            // A box hit that is not a respawn action is only logged; it still leads to the respawn
            // below.
            if (!uBoxActionType.HasValue || !(uBoxActionType.Value.IsRespawn()))
            {
                MonoLog.Log(MonoLogChannel.Game, "Respawn from not respawn utility box message");
            }

            // Unsubscribing makes the first accepted hit the only one, so the wait is scheduled
            // once.
            MonoSingleton<GunManager>.Instance.MessageReceived -= OnMessageReceived;

            ScheduleUpdate(Model.Settings.RespawnTime, false);
        }

        protected override void OnScheduledUpdate()
        {
            base.OnScheduledUpdate();
            Respawn();
        }
    }
}
