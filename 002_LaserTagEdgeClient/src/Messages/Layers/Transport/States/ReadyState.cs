/*
 * Entered once a socket is ready: starts reachability checks and socket listening on the client's
 * state machine, both sharing one listener; the argument order matches what each command reads
 * from args.
 */
using SyroLio.Core;
using LaserTag.Edge.Client.Messages.Layers.Transport.Commands;

namespace LaserTag.Edge.Client.Messages.Layers.Transport.States
{
    internal sealed class ReadyState : StateCommand
    {
        public ReadyState()
            : base()
        {
        }
        protected override void OnStart(object[] args)
        {
            base.OnStart(args);

            var client = (TransportMessageClient)args[0];
            var messageListener = (TransportMessageListener)args[1];

            client.StateMachine.Execute<DetectNetworkConnectionCommand>(messageListener);
            client.StateMachine.Execute<ListeningOnSocketCommand>(client.Socket, messageListener);
        }
    }
}
