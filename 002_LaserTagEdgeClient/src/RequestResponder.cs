/*
 * Holds the callbacks for a request. response gets the matching ResponseReport, and fault gets a
 * RequestFault such as SendFailed or Timeout. The one-argument constructor leaves fault null, so
 * callers of fault must check for that.
 */
using System;
using LaserTag.Edge.Client.Domain.Messages;

namespace LaserTag.Edge.Client
{
    public sealed class RequestResponder
    {
        #region Fields
        public readonly Action<ResponseReport> response;
	    public readonly Action<RequestFault> fault;
	    #endregion

        #region Constructor
        public RequestResponder(Action<ResponseReport> response, Action<RequestFault> fault)
        {
            this.response = response;
	        this.fault = fault;
        }


        public RequestResponder(Action<ResponseReport> response)
        {
            this.response = response;
        }
		#endregion
	}
}
