/*
 * Sends one outgoing message through a PresentationMessageClient and reports the outcome to an
 * optional MessageListener. It is started with the message client, the message and, optionally,
 * the listener. The send result calls OnSuccess or OnFault, and each of these finishes the
 * command.
 */
using LaserTag.Edge.Client.Domain.Messages;
using LaserTag.Edge.Client.Messages.Layers.Presentation;
using SyroLio.Core;

namespace LaserTag.Edge.Client.Commands
{
    sealed class SendMessageCommand : StateCommand
    {
        #region Fields
        private OutMessage _message = null;
        private MessageListener _listener = null;
        #endregion

        #region Command handling
        protected override void OnStart(params object[] args)
        {
            base.OnStart(args);

            var messageClient = (PresentationMessageClient)args[0];
            _message = (OutMessage)args[1];
            _listener = args.Length > 2 ? args[2] as MessageListener : null;


            // A null message client, as happens before a socket is established, counts as an
            // immediate fault.
            if (messageClient != null)
            {
                messageClient.SendoutMessage(_message).AddResponder(new Responder<StateCommand>(OnSuccess, OnFault));
			} else {
                OnFault(null);
			}
        }

        private void OnSuccess(StateCommand command)
        {
            // Callbacks that arrive after the command has finished are ignored.
            if (!IsRunning) return;

            // Listener exceptions are swallowed so that the command always finishes.
            try
            {
                if (_listener != null)
                {
                    _listener.Success(_message);
                }

			} catch {

			} finally {
				FinishCommand();
			}
		}

		private void OnFault(StateCommand command)
		{
			if (!IsRunning) return;

			try
			{
				if (_listener != null && _listener.Fault != null)
				{
					_listener.Fault(_message);
				}
			} catch {

			} finally {
				// Finishing with false marks the command as failed.
				FinishCommand(false);
			}
		}
        #endregion
    }
}
