/*
 * Offline client for tests. Connect goes straight to Connected without a socket or handshake,
 * requests are answered from a StubSource, and sent messages succeed at once. InitStub must run
 * before SendRequest, because the stub source is used without a null check.
 */
using System;
using System.Net;
using LaserTag.Edge.Client.Domain.Messages;

namespace LaserTag.Edge.Client
{
    public sealed class StubEdgeClient : AEdgeClient
    {
	    #region Fields
        private StubSource _stubSource;
	    #endregion

	    #region Constructor
		private StubEdgeClient()
		{
		}
		#endregion

		#region methods
		public void InitStub(StubSource stubSource)
		{
            _stubSource = stubSource;
		}

		public override void Connect(IPEndPoint serverEndPoint, EdgeClientConfiguration configuration)
        {
            base.Connect(serverEndPoint, configuration);

			OnInitialized();
		}

        public override void SendRequest(OutRequest request, RequestResponder responder = null)
        {
            // A null stub response means no reply, and the responder then gets neither a response
            // nor a fault.
            var response = _stubSource.GetResponse(request);
            if (response != null && responder != null)
			{
				responder.response(new ResponseReport(response, DateTime.Now));
			}
        }

		internal override void SendoutMessage(OutMessage message, MessageListener listener = null)
        {
			try
			{
				// Every message counts as sent and Fault is never called. Exceptions from the
				// listener are swallowed.
				if (listener != null)
				{
					listener.Success(message);
				}
			}
			catch { }
		}
		#endregion
    }
}
