/*
 * Base for commands that act on a client. It reads the AEdgeClient from the first start argument
 * and exposes it as Client, so every subclass must be started with the client as args[0].
 */
using SyroLio.Core;

namespace LaserTag.Edge.Client.Commands
{
    abstract class AEdgeClientCommand : StateCommand
    {
	    #region Constructor
	    protected AEdgeClientCommand()
	    {
	    }
	    #endregion

        #region Properties
		protected AEdgeClient Client { get; private set; }
		#endregion

        #region Command handling
		protected override void OnStart(params object[] args)
        {
            base.OnStart(args);

	        Client = (AEdgeClient)args[0];
        }
        #endregion
    }
}
