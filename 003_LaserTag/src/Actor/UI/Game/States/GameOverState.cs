/*
 * Handles the player's death. On entry it lights the gun's death signal and starts the respawn
 * command chosen by the settings. It can start a vibration pulse, and it refills the model's
 * health. When the respawn command completes, sounds are stopped and the machine returns to
 * GameInitState. While this state runs, the back button ends the game.
 */
using LaserTag.Actor.Domain;
using LaserTag.Actor.Hardware.Guns;
using LaserTag.Actor.Hardware.Guns.Domain.Messages;
using LaserTag.Actor.Hardware.Guns.Domain.Messages.Requests;
using LaserTag.Actor.Services;
using LaserTag.Actor.UI.Game.Commands;
using LaserTag.Actor.UI.Game.Commands.RespawnCommands;
using SyroLio.Core;
using System;
using System.Collections.Generic;

namespace LaserTag.Actor.UI.Game.States
{
    internal sealed class GameOverState : GameState
    {
        protected override void OnStart(object[] args)
        {
            base.OnStart(args);

            // Outdoor mode uses the HLOOP effect at 750; otherwise the LED blinks indefinitely in
            // the player's settings colour.
            GunManager.Instance.Write(CreateMessages());

            // Maps each respawn setting to its command type; a setting missing here makes the
            // indexer below throw KeyNotFoundException.
            Dictionary<RespawnType, Type> map = new Dictionary<RespawnType, Type>();
            map.Add(RespawnType.Auto, typeof(AutoRespawnCommand));
            map.Add(RespawnType.Button, typeof(ButtonRespawnCommand));
            map.Add(RespawnType.RespawnSignal, typeof(SignalRespawnCommand));

            // Only the respawn command's completion moves the machine on, so this state lasts as
            // long as that command.
            Controller.StateMachine.Execute(map[Model.Settings.Respawn]).AsyncToken.AddResponder(new Responder<StateCommand>(OnRespawnComplete));
            View.BtnBack.onClick.AddListener(OnEndGameClick);

            if (Model.Settings.IsUsedVibration)
            {
                Controller.StateMachine.Execute<DevicePulseCommand>(2.5f);
            }

            // Health is refilled last, after the respawn command has started. GamePlayState has
            // already stopped observing by then, so this write cannot be read as another death.
            Model.Health = Model.Settings.Health;
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
            // Paired with the AddListener in OnStart so repeated visits do not stack click
            // handlers.
            View.BtnBack.onClick.RemoveListener(OnEndGameClick);
        }

        private void OnRespawnComplete(StateCommand command)
        {
            SoundManager.Instance.StopAllSounds();
            Controller.StateMachine.ApplyState<GameInitState>();
        }

        private IMessage[] CreateMessages()
        {
            var messages = new List<IMessage>();

            if (this.Model.Settings.IsOutdoorMode)
            {
                messages.Add(new HLOOP(LedEffectType.Enable, 750));
            }
            else
            {
                messages.Add(new BLINK(GameService.GetLedColorBySettings(Model.Settings), 1000, 0, 10, BlinkLoopType.Infinite));
            }

            return messages.ToArray();
        }

        private void OnEndGameClick()
        {
            Controller.StateMachine.Execute<EndGameByButtonCommand>();
        }
    }
}
