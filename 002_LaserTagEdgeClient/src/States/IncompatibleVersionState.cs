/*
 * Logs the version mismatch, then still starts processing incoming messages for the client, just
 * as the connected state does.
 */
using LaserTag.Edge.Client.Commands;

namespace LaserTag.Edge.Client.States
{
    internal sealed class IncompatibleVersionState : AEdgeClientState 
    {
        public IncompatibleVersionState()
            : base()
        {
        }


        protected override void OnStart(object[] args)
        {
            base.OnStart(args);

            MonoLog.Log(EdgeClientLogChannel.EdgeClient, "Incompatible Version");

            Client.StateMachine.Execute<ProcessInMessagesCommand>(Client);
        }
    }
}
