using LaserTag.Edge.Client.Commands;

namespace LaserTag.Edge.Client.States
{
    internal abstract class AEdgeClientState : AEdgeClientCommand
    {
        protected AEdgeClientState() 
            : base() 
        {
        }


        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();

            // The message handling a state starts ends with it, so the next state's handling is
            // the only one answering.
            foreach (var command in Client.GetComponents<ProcessInMessagesCommand>())
                command.Terminate(false);
        }
    }
}
