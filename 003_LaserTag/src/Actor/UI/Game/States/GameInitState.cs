/*
 * Resets the gun's light and IR output, then starts play. On entry it binds the view to the model
 * and flags the model changed. It then sends a batch of reset messages to the gun. On success it
 * moves to GamePlayState. On failure it waits through a TimeCommand and sends again, repeating
 * until a send succeeds.
 */
using LaserTag.Actor.Hardware.Guns;
using LaserTag.Actor.Hardware.Guns.Domain;
using LaserTag.Actor.Hardware.Guns.Domain.Messages;
using LaserTag.Actor.Hardware.Guns.Domain.Messages.Requests;
using SyroLio.Core;
using SyroLio.UI.Commands;
using System.Collections.Generic;

namespace LaserTag.Actor.UI.Game.States
{
    internal sealed class GameInitState : GameState
    {
        private const string kWarningSendMessageText = "Can`t send message to headset";

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);

            Controller.View.Model = Model;
            Model.SetChanged();

            // The same responder pair is attached on every retry, so failures keep looping through
            // OnMessagesSendedFault.
            GunManager.Instance.SendMessagesToGun(CreateMessages()).AddResponder(new Responder<StateCommand>(OnMessagesSended, OnMessagesSendedFault));
        }

        private void OnMessagesSended(StateCommand command)
        {
            // The send is asynchronous, so a state left while it was pending must not switch the
            // machine.
            if (IsRunning)
            {
                Controller.StateMachine.ApplyState<GamePlayState>();
            }
        }

        private void OnMessagesSendedFault(StateCommand command)
        {
            if (IsRunning)
            {
                // The value 2 is passed to TimeCommand before resending; its completion leads to
                // OnWaitTimeFinish.
                Controller.StateMachine.Execute<TimeCommand>(2).AsyncToken.AddResponder(new Responder<StateCommand>(OnWaitTimeFinish));
            }
        }

        /// <summary>
        /// Unlike the other two handlers, this one resends without checking IsRunning.
        /// </summary>
        private void OnWaitTimeFinish(StateCommand command)
        {
            GunManager.Instance.SendMessagesToGun(CreateMessages()).AddResponder(new Responder<StateCommand>(OnMessagesSended, OnMessagesSendedFault));
        }

        /// <summary>
        /// Every message is built with Disable, Off, false or zero arguments, turning each LED
        /// effect and the IR transmitter to an idle setting; QuitGameState builds the same list.
        /// </summary>
        private List<IMessage> CreateMessages()
        {
            var messages = new List<IMessage>();

            messages.Add(new HLOOP(LedEffectType.Disable, 0));

            messages.Add(new BLINK(LedColorType.Red, 0, 0, 0, BlinkLoopType.Off));

            messages.Add(new GLOW(LedColorType.Red, 0, 0, 0, BlinkLoopType.Off));

            messages.Add(new LED(LedColorType.Red, false));
            messages.Add(new CHASE(LedColorType.Red, 0, 0, BlinkLoopType.Off));

            messages.Add(new IRTX(IRDirection.Front, BulletType.Bullet, 0,
            Domain.TeamType.Red, 0, false, 0, 0, 0, 0, false));

            return messages;
        }
    }
}
