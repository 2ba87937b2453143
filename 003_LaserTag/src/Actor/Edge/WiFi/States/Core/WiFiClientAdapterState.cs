/*
 * Base class for WiFi adapter states. OnStart casts args[0] to WiFiClientAdapter and exposes it
 * through Adapter; it throws if args is empty or args[0] is another type.
 */
using SyroLio.Core;

namespace LaserTag.Actor.Edge.WiFi.States.Core
{
    public abstract class WiFiClientAdapterState : StateCommand
    {
        protected WiFiClientAdapterState ()
        {
        }

        protected WiFiClientAdapter Adapter { get; private set; }

        protected override void OnStart (object[] args)
        {
            base.OnStart (args);

            Adapter = (WiFiClientAdapter)args[0];
        }
    }
}
