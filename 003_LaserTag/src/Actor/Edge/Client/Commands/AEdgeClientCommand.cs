/*
 * Base for state commands that work on an edge client: the client comes in as the first start
 * argument and is stored for subclasses.
 */
using SyroLio.Core;
using LaserTag.Edge.Client;

namespace LaserTag.Actor.Edge.Client.Commands
{
    public abstract class AEdgeClientCommand : StateCommand
    {
        protected AEdgeClientCommand() {}

        protected EdgeClient Client { get; private set; }

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);
            Client = (EdgeClient) args[0];
        }
    }
}
