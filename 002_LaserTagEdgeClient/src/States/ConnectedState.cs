/*
 * Logs the connection and starts processing incoming messages on the client's state machine, using
 * the Client the base command provides.
 */
using LaserTag.Edge.Client.Commands;

namespace LaserTag.Edge.Client.States
{
    internal sealed class ConnectedState : AEdgeClientState 
    {
        public ConnectedState() 
            : base() 
        {
        }


        protected override void OnStart(object[] args)
        {
            base.OnStart(args);

            MonoLog.Log(EdgeClientLogChannel.EdgeClient, "Connected");

            Client.StateMachine.Execute<ProcessInMessagesCommand>(Client);
        }
    }
}
