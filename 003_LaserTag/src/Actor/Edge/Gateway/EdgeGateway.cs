/*
 * Owns the current edge endpoint as a singleton. Activate deletes any existing endpoint and adds a
 * new WiFiEdgeEndpoint through AddChildComponent, and Deactivate destroys it. A scheduled update
 * can also rebuild the endpoint when the recreate flag is set. The flag is cleared first, so the
 * rebuild happens once.
 */
using LaserTag.Actor.Edge.Gateway.Enpoints;
using LaserTag.Actor.Edge.Gateway.Enpoints.WiFi;
using SyroLio.Core;
using SyroLio.Extentions;

namespace LaserTag.Actor.Edge.Gateway
{
    public class EdgeGateway : MonoSingleton<EdgeGateway>
    {
        public IEdgeEndpoint Endpoint { get; private set; }

        private bool _recreateEndpoint;

        public EdgeGateway ()
        {

        }

        protected override void OnStart ()
        {
            base.OnStart ();

            // Names the GameObject after its runtime type.
            gameObject.name = GetType ().Name;
        }

        protected override void OnScheduledUpdate ()
        {
            base.OnScheduledUpdate ();

            if (true == _recreateEndpoint) {
                _recreateEndpoint = false;
                RecreateEndpoint ();
            }
        }

        private void DeleteEndpoint ()
        {
            // The cast requires Endpoint to be an EdgeEndpoint component, which WiFiEdgeEndpoint
            // is. Destroying its GameObject removes the endpoint.
            if (null != Endpoint)
                Destroy (((EdgeEndpoint)Endpoint).gameObject);
            Endpoint = null;
        }

        private void RecreateEndpoint ()
        {
            DeleteEndpoint ();

            Endpoint = CreateLiveEndpoint ();

        }

        private IEdgeEndpoint CreateStubEndpoint()
        {
            return null;

        }

        private IEdgeEndpoint CreateLiveEndpoint()
        {
            return gameObject.AddChildComponent<WiFiEdgeEndpoint>();
        }


        public void Activate ()
        {
            RecreateEndpoint ();
        }

        public void Deactivate ()
        {
            DeleteEndpoint ();
        }
    }
}
