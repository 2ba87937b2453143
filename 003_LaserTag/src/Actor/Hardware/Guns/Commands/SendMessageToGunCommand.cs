/*
 * Runs as a command that sends one message to the gun. It finishes with success when the written
 * text is reported back as sent, and with failure after a two-second timeout.
 */
using LaserTag.Actor.Hardware.Guns.Domain.Messages;
using LaserTag.Actor.Hardware.Guns.States;

namespace LaserTag.Actor.Hardware.Guns.Commands
{
    internal sealed class SendMessageToGunCommand : GunState
    {
        public SendMessageToGunCommand()
        {
            
        }

        public IMessage Message
        {
            get;
            private set;
        }

        private string _sentMessage;

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);

            Message = (IMessage) args[0];
            // OnMessageSent compares incoming reports against the text returned here.
            _sentMessage = GunManager.Instance.Write(Message);
            
            Manager.MessageSent += OnMessageSent;

            // If no matching report arrives within 2 seconds, OnScheduledUpdate logs a warning and
            // finishes with failure.
            ScheduleUpdate(2f);

            // A null write result finishes the command at once, as a success.
            if (_sentMessage == null)
            {
                FinishCommand(true);
            }
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
            Manager.MessageSent -= OnMessageSent;
        }

        protected override void OnScheduledUpdate()
        {
            base.OnScheduledUpdate();
            MonoLog.LogWarning(MonoLogChannel.LazerTag, string.Format("Unable to send message: {0}", _sentMessage));
            FinishCommand(false);
        }

        private void OnMessageSent(string message)
        {
            // The IsRunning check ignores reports that arrive after the command has finished.
            if (IsRunning && _sentMessage.Equals(message))
            {
                FinishCommand(true);
            }
        }
    }
}
