/*
 * Handles the handshake requests after a socket connects, on top of the base ping handling. RTYPE
 * is answered with the configured client type and versions. CONNECTED and INCOMPATIBLE_VERSION are
 * acknowledged, and only once that acknowledgement is sent is the InitializingListener told the
 * outcome. The command expects the client as args[0] and the listener as args[1].
 */
using LaserTag.Edge.Client.Domain;
using LaserTag.Edge.Client.Domain.General.Messages.In.Requests;
using LaserTag.Edge.Client.Domain.General.Messages.Out.Responses;
using LaserTag.Edge.Client.Domain.Messages;
using LaserTag.Edge.Client.States;

namespace LaserTag.Edge.Client.Commands
{
    sealed class ProcessInitializingMessagesCommand : ProcessInMessagesCommand
    {
        /// <summary>
        /// Receives either Initialized or IncompatibleVersion, depending on the server's verdict.
        /// </summary>
        private InitializingListener _listener;
        private IncompatibleVersionRequest _incompatibleVersionRequest;

        public ProcessInitializingMessagesCommand() {}

        protected override void OnStart(params object[] args)
        {
            base.OnStart(args);

            // A missing or wrong second argument makes this cast fail or leaves the listener null.
            _listener = (InitializingListener) args[1];
        }

        protected override void DoRequestReceived(GeneralInRequest message)
        {
            // The base runs first, so PING is still answered during the handshake.
            base.DoRequestReceived(message);

            switch (message.Type)
            {
                case InRequestType.RTYPE:
                    ProccessRTypeMessage(message);
                    break;

                case InRequestType.CONNECTED:
                    ProcessConnectedRequest(message);
                    break;

                case InRequestType.INCOMPATIBLE_VERSION:
                    // The InMessageTypes attribute on IncompatibleVersionRequest assigns
                    // INCOMPATIBLE_VERSION to that class, which this cast relies on.
                    ProcessIncompatibleVersionRequest((IncompatibleVersionRequest)message);
                    break;
            }
        }

        void ProccessRTypeMessage(GeneralInRequest message)
        {
			Client.SendResponse(new RTypeResponse(message.Id, Client.Configuration.ClientType, Client.Configuration.ClientVersion, Client.Configuration.ProtocolVersion));
        }

        void ProcessConnectedRequest(GeneralInRequest message)
        {
			// OnConnected is the success callback, so a failed send never reports initialization
			// and the handshake stays pending.
			Client.SendResponse(new EmptyGeneralOutResponse(OutResponseType.CONNECTED, message.Id), new MessageListener(OnConnected));
        }

        void OnConnected(OutMessage message)
        {
            _listener.Initialized();
        }

        void ProcessIncompatibleVersionRequest(IncompatibleVersionRequest request)
        {
            // The request is kept so its versions are still available when the acknowledgement's
            // send callback fires.
            _incompatibleVersionRequest = request;

            Client.SendResponse(new EmptyGeneralOutResponse(OutResponseType.INCOMPATIBLE_VERSION, request.Id), new MessageListener(OnIncompatibleVersion));
        }

        void OnIncompatibleVersion(OutMessage message)
        {
            // For example, a request with SupportedProtocolVersion 3 gives the listener an
            // IncompatibleVersionInformation holding 3 and the server's client version.
            _listener.IncompatibleVersion(new IncompatibleVersionInformation(_incompatibleVersionRequest.SupportedProtocolVersion, _incompatibleVersionRequest.SupportedClientVersion));
        }
    }
}
