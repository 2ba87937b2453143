/*
 * Sends a sequence of messages to the gun one at a time. Each message starts only after the
 * previous send command succeeds, and the first fault ends the whole command with failure.
 */
using System.Collections.Generic;
using LaserTag.Actor.Hardware.Guns.Domain.Messages;
using LaserTag.Actor.Hardware.Guns.States;
using SyroLio.Core;

namespace LaserTag.Actor.Hardware.Guns.Commands
{
    public sealed class SendMessagesToGunCommand : GunState
    {
        public SendMessagesToGunCommand()
        {
            
        }

        private Queue<IMessage> _messages;

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);
            // args[0] must be an IEnumerable<IMessage>; an empty sequence finishes as a success on
            // the first step.
            _messages = new Queue<IMessage>((IEnumerable<IMessage>) args[0]);
            OnMessageSended(null);
        }

        private void OnMessageSended(StateCommand command)
        {
            // Ignores responder callbacks that arrive after the command has finished.
            if (!IsRunning)
                return;

            if (_messages.Count > 0)
            {
                Gun.SendMessageToGun(_messages.Dequeue()).AddResponder(new Responder<StateCommand>(OnMessageSended, OnMessageFault));
            }
            else
            {
                FinishCommand(true);
            }
        }

        private void OnMessageFault(StateCommand command)
        {
            if (IsRunning)
            {
                FinishCommand(false);
            }
        }
    }
}
