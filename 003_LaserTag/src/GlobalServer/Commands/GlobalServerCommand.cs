/*
 * The base for all global server commands. It builds the POST parameters in a fixed order and
 * points every request at the configured services endpoint. It reads the JSON reply as either a
 * FAIL message or a SUCCESS payload, which each subclass converts through DeserializeResult.
 */
using System.Collections.Specialized;
using LaserTag.GlobalServer.Core;

namespace LaserTag.GlobalServer.Commands
{
    public abstract class GlobalServerCommand<TRequestInput, TResult> : WebCommandJson<TRequestInput, TResult>
    {
        private const string SUCCESS = "SUCCESS";
        private const string FAIL = "FAIL";

        /// <summary>
        /// Sealed so the order holds: the basic parameters (module, operation and, for security
        /// commands, the session key) go in before the command's own parameters.
        /// </summary>
        protected sealed override void DoPrepareRequest(NameValueCollection request, TRequestInput input)
        {
            InitRequestBasicParameters(request, input);
            InitRequestParameters(request, input);
        }

        protected virtual void InitRequestParameters(NameValueCollection request, TRequestInput input)
        {
        }

        protected virtual void InitRequestBasicParameters(NameValueCollection request, TRequestInput input)
        {
            GlobalServerCommandUtils.AddOperationParameters(GetType(), request);
        }

        protected override string ServicesEndpoint
        {
            get { return GlobalServerConfig.Instance.ServicesEndpoint; }
        }

        /// <summary>
        /// A FAIL key wins over SUCCESS; its text becomes the Error, which AWebCommand's scheduled
        /// update turns into an unsuccessful finish.
        /// </summary>
        protected override void DoProcessResponse(JsonResponse response)
        {
            if (response.Data.ContainsKey(FAIL))
            {
                var fail = (string) response.Data[FAIL];
                Error = new CommandException(fail);
                return;
            }
            // Only reached when there is no FAIL key, so DeserializeResult always receives the
            // SUCCESS value.
            Result = DeserializeResult(response.Data[SUCCESS]);
        }

        protected abstract TResult DeserializeResult(object json);
    }
}
