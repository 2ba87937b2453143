/*
 * Wraps a single EdgeClient component for the actor app and re-raises its state, request and
 * notification events to listeners. The client is created lazily as a child of this singleton's
 * game object. Each client state change first moves the adapter's own StateMachine into a
 * disconnected or connected state, then raises StateChanged. Outbound traffic goes through
 * SendRequest and the typed notification helpers, which convert domain team and VIP values with
 * GetTO before building edge messages. Only GetClient or Connect create the client, so members
 * that use _client directly need one of those to have run first.
 */
using System;
using System.Net;
using LaserTag.Edge.Client;
using LaserTag.Edge.Client.Domain;
using LaserTag.Edge.Client.Domain.Actor.Extensions;
using LaserTag.Edge.Client.Domain.Actor.Messages.Out.Notifications;
using LaserTag.Edge.Client.Domain.Actor.Messages.Out.Requests.Core;
using LaserTag.Edge.Client.Domain.Messages;
using SyroLio.Core;
using SyroLio.Extentions;
using UnityEngine;

namespace LaserTag.Actor.Edge.WiFi
{
    public sealed class WiFiClientAdapter : MonoSingleton<WiFiClientAdapter>, IStateMachineContainer
    {
        /// <summary>
        /// Shared by every Connect call: it identifies this client as an actor, using the app and
        /// protocol versions from AppConfig and MeliorLibJson serialization.
        /// </summary>
        public static readonly EdgeClientConfiguration ClientConfiguration = new EdgeClientConfiguration(EdgeClientType.Actor, AppConfig.ClienVersion, AppConfig.EdgeProtocolVersion, EdgeClientSerializationType.MeliorLibJson);

        static WiFiClientAdapter()
        {
            // The static constructor runs once, before the class is first used, and registers the
            // actor client type with an empty list of extra types.
            EdgeClientTypeRegistry.Register(EdgeClientType.Actor, new Type[0]);
        }

        private WiFiClientAdapter()
        {
            // The state machine is bound to this adapter as its container; OnStateChanged switches
            // its states.
            StateMachine = new StateMachine(this);
        }

        public event Action StateChanged;
        public event Action<RequestReport> RequestReceived;
        public event Action<NotificationReport> NotificationReceived;

        private EdgeClient _client;
        public readonly StateMachine StateMachine;

        public EdgeClientState State
        {
            // Reports Disconnected until the client exists, so callers can read it before any
            // Connect.
            get { return _client != null ? _client.State : EdgeClientState.Disconnected; }
        }

        public IPEndPoint ServerEndPoint
        {
            get { return _client != null ? _client.ServerEndPoint : null; }
        }

        public IncompatibleVersionInformation IncompatibleVersionInfo
        {
            // Reads _client without a null check, so GetClient or Connect must have created the
            // client first.
            get { return _client.IncompatibleVersionInfo; }
        }

        public void Next(StateCommand previousState)
        {
            
        }

        public GameObject GameObject
        {
            get { return gameObject; }
        }

        protected override void OnStart()
        {
            base.OnStart();
            gameObject.name = GetType().Name;
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();

            // The client exists only after TryInitClient has run, so there is nothing to
            // unsubscribe when it was never created.
            if (null != _client)
            {
                _client.StateChanged -= OnStateChanged;
                _client.NotificationReceived -= OnNotificationReceived;
                _client.RequestReceived -= OnRequestReceived;
            }
        }

        private void OnStateChanged()
        {
            switch (State)
            {
                case EdgeClientState.Disconnected:
                case EdgeClientState.Connecting:
                    // Connecting is treated like Disconnected; any other client state applies no
                    // new state but still raises StateChanged.
                    StateMachine.ApplyState<States.DisconnectedState>(this);
                    break;
                case EdgeClientState.Connected:
                    StateMachine.ApplyState<States.ConnectedState>(this);
                    break;
            }

            StateChanged.SafeInvoke();
        }

        public EdgeClient GetClient()
        {
            TryInitClient();
            return _client;
        }

        public void Connect(IPEndPoint serverEndPoint)
        {
            TryInitClient();
            _client.Connect(serverEndPoint, ClientConfiguration);
        }

        public void Disconnect()
        {
            if (_client != null)
            {
                _client.Disconnect();
            }
        }

        private void TryInitClient()
        {
            if (null == _client)
            {
                // Runs once; later calls find _client set and skip the subscriptions, so no
                // handler is attached twice.
                _client = gameObject.AddChildComponent<EdgeClient>();

                // Subscribe on events
                _client.StateChanged += OnStateChanged;
                _client.NotificationReceived += OnNotificationReceived;
                _client.RequestReceived += OnRequestReceived;
            }
        }

        private void OnNotificationReceived(NotificationReport report)
        {
            NotificationReceived.SafeInvoke(report);
        }

        private void OnRequestReceived(RequestReport report)
        {
            RequestReceived.SafeInvoke(report);
        }

        public void SendRequest(ActorOutRequest request, RequestResponder responder = null)
        {
            // This method and the notification helpers below call _client directly, so GetClient
            // or Connect must have run first.
            _client.SendRequest(request, responder);
        }

        #region Notifications

        public void SendDamageNotification(Actor.Domain.TeamType teamId, int deviceId, int damage, bool isFatalDamage)
        {
            _client.SendNotification(new DamageNotification(teamId.GetTO(), deviceId, damage, isFatalDamage));
        }

        public void SendExterminatedByNotification(Actor.Domain.TeamType exterminatorTeam, int playerId, int points, Actor.Domain.VipType vipType, Actor.Domain.TeamType vipTeam, int xp)
        {
            _client.SendNotification(new ExterminatedByNotification(exterminatorTeam.GetTO(), playerId, points, vipType.GetTO(), vipTeam.GetTO(), xp));
        }

        public void SendHostageRescueNotification(int playerId, Actor.Domain.TeamType teamId, string deviceIdentifier)
        {
            _client.SendNotification(new HostageRescueNotification(playerId, teamId.GetTO(), deviceIdentifier));
        }

        #endregion
    }
}
