/*
 * Sends a request and waits for its matching response. With a responder, a successful send starts
 * the RESPONSE_TIMEOUT wait and a failed send reports SendFailed. A response with the request's Id
 * goes to the responder, while an elapsed wait reports Timeout. Without a responder, the request
 * is sent and the command finishes at once.
 */
using LaserTag.Edge.Client.Domain.Messages;

namespace LaserTag.Edge.Client.Commands
{
    sealed class SendRequestCommand : AEdgeClientCommand
    {
		/// <summary>
		/// This value is passed to ScheduleUpdate, and the wait is counted from a successful send,
		/// not from the start.
		/// </summary>
		const int RESPONSE_TIMEOUT = 5;

	    #region Fields
	    private OutRequest _outMessage = null;
	    private RequestResponder _responder = null;
	    #endregion

	    #region Constructor
	    public SendRequestCommand()
	    {
	    }
	    #endregion

	    #region Request handling
	    protected override void OnStart(params object[] args)
	    {
		    base.OnStart(args);

		    _outMessage = (OutRequest)args[1];
			_responder = (RequestResponder)args[2];

		    if (_responder != null)
		    {
			    Client.SendoutMessage(_outMessage, new MessageListener(OnSendSuccess, OnSendFault));
				// Responses to every request arrive through this event; OnResponseReceived keeps
				// only the one whose Id matches.
				Client.ResponseReceived += OnResponseReceived;
		    } else 
            {
                // With no responder nothing waits for a reply, so the command finishes straight
                // away.
                Client.SendoutMessage(_outMessage);
				FinishCommand();
		    }
		}

		protected override void OnReleaseResources()
		{
            base.OnReleaseResources();

            // Unsubscribing on release stops late responses from reaching a finished command.
            Client.ResponseReceived -= OnResponseReceived;
        }

		void OnSendSuccess(OutMessage message)
		{
			if (!IsRunning) return;

			ScheduleUpdate(RESPONSE_TIMEOUT, false);
		}

		void OnSendFault(OutMessage message)
		{
			if (!IsRunning) return;

			OnFault(RequestFault.SendFailed);
		}

		private void OnResponseReceived(ResponseReport report)
        {
			if (!IsRunning) return;

			// A response with a matching Id finishes this command; any other Id is left for the
			// command that sent it.
			if (report.Response.Id.Equals(_outMessage.Id))
            {
				_responder.response(report);
				FinishCommand();
            }
		}

		protected override void OnScheduledUpdate()
		{
            base.OnScheduledUpdate();

            // Reaching the scheduled update means no matching response finished the command in
            // time.
            OnFault(RequestFault.Timeout);
		}

		void OnFault(RequestFault fault)
		{
			// The fault callback is optional, because the one-argument RequestResponder
			// constructor leaves it null.
			if (_responder.fault != null)
			{
				_responder.fault(fault);
			}

            FinishCommand(false);
        }
        #endregion
    }
}
