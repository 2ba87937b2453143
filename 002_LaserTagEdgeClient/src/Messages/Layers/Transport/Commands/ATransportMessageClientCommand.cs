/*
 * Base for transport commands that act on a socket: OnStart reads the socket from args[0], so
 * subclasses take their own arguments from args[1] onward.
 */
using System.Net.Sockets;
using LaserTag.Edge.Client.Core;

namespace LaserTag.Edge.Client.Messages.Layers.Transport.Commands
{
    internal abstract class ATransportMessageClientCommand : AsyncFinishStateCommand
    {
        protected ATransportMessageClientCommand()
        {
        }


        protected Socket Socket { get; private set; }


        protected override void OnStart(object[] args)
        {
            base.OnStart(args);

            // PARAMS:
            Socket = (Socket)args[0];
        }
    }
}
