/*
 * Connects the WiFi client adapter singleton to the endpoint base class. On Start it routes the
 * adapter's notifications into the base filter, and on release it unsubscribes and disconnects the
 * adapter. The IEdgeEndpoint event forwards to the base class event, so both share one subscriber
 * list.
 */
using System;
using LaserTag.Actor.Edge.Domain;
using LaserTag.Actor.Edge.WiFi;
using LaserTag.Edge.Client.Domain.Actor.Messages.In.Notifications.Core;
using SyroLio.Core;

namespace LaserTag.Actor.Edge.Gateway.Enpoints.WiFi
{
    public sealed class WiFiEdgeEndpoint : EdgeEndpoint, IEdgeEndpoint
    {
        private WiFiClientAdapter ClientAdapter
        {
            // Looks up the singleton on every access instead of caching it.
            get { return MonoSingleton<WiFiClientAdapter>.Instance; }
        }

        public WiFiEdgeEndpoint ()
        {
        }

        protected override void Start ()
        {
            base.Start ();

            ClientAdapter.NotificationReceived += OnNotificationReceived;
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();

            // Skips cleanup when the adapter singleton is gone at release time.
            if (null != ClientAdapter)
            {
                ClientAdapter.NotificationReceived -= OnNotificationReceived;
                ClientAdapter.Disconnect();
            }
        }

        event Action<MessageReport<ActorInNotification>> IEdgeEndpoint.NotificationReceived
        {
            add { NotificationReceived += value; }
            remove { NotificationReceived -= value; }
        }
    }
}
