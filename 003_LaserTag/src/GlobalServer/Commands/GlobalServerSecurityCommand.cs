/*
 * The base for commands that need a signed-in session. It adds the session key after the module
 * and operation.
 */
using System.Collections.Specialized;

namespace LaserTag.GlobalServer.Commands
{
    public abstract class GlobalServerSecurityCommand<TRequestInput, TResult> : GlobalServerCommand<TRequestInput, TResult>
    {
        protected sealed override void InitRequestBasicParameters(NameValueCollection request, TRequestInput input)
        {
            // The base call runs first, so the module and operation precede sessionKey, and a
            // missing attribute fails before the session check.
            base.InitRequestBasicParameters(request, input);
            GlobalServerCommandUtils.AddSessionParameter(request);
        }
    }
}
