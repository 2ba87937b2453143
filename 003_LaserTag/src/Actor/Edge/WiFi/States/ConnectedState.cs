/*
 * Adapter state for a live connection; all of its behavior comes from the base class.
 */
using LaserTag.Actor.Edge.WiFi.States.Core;

namespace LaserTag.Actor.Edge.WiFi.States
{
    public sealed class ConnectedState : WiFiClientAdapterState
    {
        public ConnectedState ()
        {
        }
    }
}
