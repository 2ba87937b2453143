/*
 * Adapter state for no connection; it adds nothing to the base class.
 */
using LaserTag.Actor.Edge.WiFi.States.Core;

namespace LaserTag.Actor.Edge.WiFi.States
{
    public sealed class DisconnectedState : WiFiClientAdapterState
    {
        public DisconnectedState ()
        {
        }
    }
}
