using LaserTag.Actor.Edge.WiFi.States.Core;
using LaserTag.Actor.Edge.WiFi;

namespace LaserTag.Actor.Edge.WiFi.States
{
    public sealed class ConnectedState : WiFiClientAdapterState
    {
        public ConnectedState ()
        {
        }
    }
}
