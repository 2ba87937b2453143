/*
 * Answers requests from the server while it runs. It subscribes to the client's RequestReceived
 * and passes each GeneralInRequest to DoRequestReceived, which answers PING with a PongResponse.
 * Subclasses extend DoRequestReceived to handle more request types.
 */
using LaserTag.Edge.Client.Domain.General.Messages.In.Requests;
using LaserTag.Edge.Client.Domain.General.Messages.Out.Responses;
using LaserTag.Edge.Client.Domain.Messages;

namespace LaserTag.Edge.Client.Commands
{
    class ProcessInMessagesCommand : AEdgeClientCommand
    {
        public ProcessInMessagesCommand() {}

        protected override void OnStart(params object[] args)
        {
            base.OnStart(args);

            Client.RequestReceived += OnRequestReceived;
        }

	    protected override void OnReleaseResources()
	    {
            base.OnReleaseResources();

		    Client.RequestReceived -= OnRequestReceived;
	    }

	    void OnRequestReceived(RequestReport report)
	    {
			if (!IsRunning) return;

			// Requests that are not GeneralInRequest instances are ignored here.
			if (report.Request is GeneralInRequest) {
				DoRequestReceived((GeneralInRequest)report.Request);
			}
	    }

	    protected virtual void DoRequestReceived(GeneralInRequest request)
	    {
            switch (request.Type)
            {
                case InRequestType.PING:
                    ProcessPingRequest(request);
                    break;
            }
        }

        void ProcessPingRequest(GeneralInRequest message)
        {
            // The pong carries the ping's Id so the two can be paired.
            Client.SendResponse(new PongResponse(message.Id));
        }
    }
}
