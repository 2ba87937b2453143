/*
 * Runs live play. On entry it starts the command set chosen by the settings: melee activation,
 * revive, explosion, hit detection, and the VIP glow or hostage logic. It then observes the model,
 * and when health reaches zero or below it plays a death sound and raises Died. Finally it moves
 * to GameOverState. The back button ends the game while this state runs.
 */
using System;
using System.Collections.Generic;
using LaserTag.Actor.Domain;
using LaserTag.Actor.Hardware.Guns;
using LaserTag.Actor.Hardware.Guns.Domain.Messages.Requests;
using LaserTag.Actor.Services;
using LaserTag.Actor.UI.Game.Commands;
using LaserTag.Actor.UI.Game.Commands.ExplodeCommands;
using LaserTag.Actor.UI.Game.Commands.MeleeActivationCommands;
using LaserTag.Actor.UI.Game.Commands.ReviveCommands;
using SyroLio.Core;
using SyroLio.Utils;

namespace LaserTag.Actor.UI.Game.States
{
    internal sealed class GamePlayState : GameState, IObserver
    {
        /// <summary>
        /// Setting-to-command lookup tables, built once by the static constructor and shared by all
        /// instances.
        /// </summary>
        private static readonly Dictionary<MeleeActivationType, Type> _meleeActivationCommandsMap;
        private static readonly Dictionary<ReviveType, Type> _reviveCommandsMap;

        static GamePlayState()
        {
            var meleeActivationMap = new Dictionary<MeleeActivationType, Type>();
            meleeActivationMap.Add(MeleeActivationType.Auto, typeof(AutoMeleeActivationCommand));
            meleeActivationMap.Add(MeleeActivationType.Button, typeof(ButtonMeleeActivationCommand));
            meleeActivationMap.Add(MeleeActivationType.Hit, typeof(HitMeleeActivationCommand));
            meleeActivationMap.Add(MeleeActivationType.Accelerometer, typeof(AccelerometerMeleeActivationCommand));

            _meleeActivationCommandsMap = meleeActivationMap;

            var reviveMap = new Dictionary<ReviveType, Type>();
            reviveMap.Add(ReviveType.Off, typeof(DisableReviveActivationCommand));
            reviveMap.Add(ReviveType.Button, typeof(ButtonReviveActivationCommand));
            reviveMap.Add(ReviveType.Auto, typeof(AutoReviveActivationCommand));

            _reviveCommandsMap = reviveMap;
        }

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);

            // Melee activation and the explosion commands only run when VIP mode is Off; revive
            // and hit detection run in every mode.
            if (Model.Settings.VipType == VipType.Off)
            {
                // A MeleeActivationType absent from the map throws KeyNotFoundException here, and
                // the same holds for ReviveType below.
                Controller.StateMachine.Execute(_meleeActivationCommandsMap[Model.Settings.MeleeActivationType]);
            }

            Controller.StateMachine.Execute(_reviveCommandsMap[Model.Settings.ReviveType]);

            if (Model.Settings.VipType == VipType.Off)
            {
                // Exactly one explosion command starts: ExplodeOnDeathCommand when
                // IsExplodeOnDeath is set, ButtonExplodeCommand otherwise.
                if (Model.Settings.IsExplodeOnDeath)
                {
                    Controller.StateMachine.Execute<ExplodeOnDeathCommand>();
                }
                else
                {
                    Controller.StateMachine.Execute<ButtonExplodeCommand>();
                }
            }

            Controller.StateMachine.Execute<DetectPlayerHitsCommand>();

            // From here on, every model change calls OnObjectChanged, which watches for death.
            Model.AddObserver(this);

            View.BtnBack.onClick.AddListener(OnEndGameClick);

            // In any VIP mode the gun glows indefinitely in the team colour taken without the VIP
            // override.
            if (Model.Settings.VipType != VipType.Off)
            {
                var message = new GLOW(GameService.GetLedColorBySettingsWithoutVip(Model.Settings), 20, 1500, 10, BlinkLoopType.Infinite);
                GunManager.Instance.Write(message);
            }

            // Hostage modes also start HostageCommand, on top of the VIP glow above.
            if (Model.Settings.VipType.IsHostage())
            {
                Controller.StateMachine.Execute<HostageCommand>();
            }
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
            // Mirrors OnStart so no observer or click handler outlives the state.
            Model.RemoveObserver(this);
            View.BtnBack.onClick.RemoveListener(OnEndGameClick);
        }

        public void OnObjectChanged(Observable observable)
        {
            // The check is <= 0, so damage that overshoots also counts: a change from 10 down to
            // -5 is handled like one to exactly 0.
            if (Model.Health <= 0)
            {
                // Unsubscribing first keeps further model changes made during the transition, such
                // as GameOverState refilling health, from running this check again.
                Model.RemoveObserver(this);

                // Picks one of the death sounds at random.
                SoundManager.Instance.PlaySound(ArrayUtils.GetRandom(SoundName.kPlayerDeads));

                Controller.Died.SafeInvoke();
                // Died is raised before the switch, so its listeners still see this state's model
                // and commands.
                Controller.StateMachine.ApplyState<GameOverState>();
            }
        }

        private void OnEndGameClick()
        {
            Controller.StateMachine.Execute<EndGameByButtonCommand>();
        }
    }
}
