/*
 * Only logs the disconnection; unlike the client states it derives straight from StateCommand and
 * reads no arguments.
 */
using SyroLio.Core;

namespace LaserTag.Edge.Client.States
{
    internal sealed class DisconnectedState : StateCommand 
    {
        public DisconnectedState() 
            : base() 
        {
        }


        protected override void OnStart(object[] args)
        {
            base.OnStart(args);

            MonoLog.Log(EdgeClientLogChannel.EdgeClient, "Disconnected");
        }
    }
}
