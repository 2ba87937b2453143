/*
 * Logs the start of initialization and runs the initializing message processing for Client,
 * passing on the InitializingListener the caller supplied as args[1].
 */
using LaserTag.Edge.Client.Commands;

namespace LaserTag.Edge.Client.States
{
    internal sealed class InitializingState : AEdgeClientState 
    {
        public InitializingState() 
            : base() 
        {
        }


        protected override void OnStart(object[] args)
        {
            base.OnStart(args);

            MonoLog.Log(EdgeClientLogChannel.EdgeClient, "Initializing");

            Client.StateMachine.Execute<ProcessInitializingMessagesCommand>(Client, (InitializingListener)args[1]);
        }
    }
}
