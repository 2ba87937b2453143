/*
 * A root-level singleton that links the editor and a device over the legacy network. On start it
 * adds a DebugUnityNetworkingBehaviour, tries to host on SERVER_PORT_START, and on success enters
 * the Android-listening state and runs DebugUnityWaitingForPlayersCommand with the local IP. Any
 * failure unsubscribes from the component, destroys it and schedules a retry, so every
 * subscription made in OnScheduledUpdate must be undone before Destroy. The component's events are
 * re-raised from this object, so outside listeners keep their subscriptions when the component is
 * replaced.
 */
using System;
using UnityEngine;

using SyroLio.Core;

namespace LaserTag.Actor.UI.Debugs.Networking
{
    [CustomInitializedMono]
    public sealed class EditorToAndroidTransfer : MonoSingleton<EditorToAndroidTransfer>, IStateMachineContainer
    {
        public const int SERVER_PORT_START = 24000;
        public const int SERVER_BROADCAST_PORT = 24025;

        public const string SERVER_BROADCAST_GROUP = "224.0.0.224";

        [SerializeField]
        private DebugUnityNetworkingBehaviour _networking;

        /// <summary>
        /// Owns the transfer states and commands, with this object as their container.
        /// </summary>
        private readonly StateMachine StateMachine;

        public EditorToAndroidTransfer ()
        {
            StateMachine = new StateMachine (this);
        }

        protected override void OnStart ()
        {
            base.OnStart ();
            // Detaching makes it a root object, so it is not destroyed together with a former
            // parent.
            transform.parent = null;

            // The first hosting attempt runs immediately instead of waiting for a schedule.
            OnScheduledUpdate();
            // Keeps the application running while unfocused, so the connection keeps being
            // serviced.
            Application.runInBackground = true;
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
            if (null != _networking)
            {
                _networking.MessageReceived -= OnMessageReceived;
                _networking.ConnectionError -= OnConnectionError;
                _networking.PlayerDisconnected -= OnPlayerDisconnected;
                _networking = null;
            }
        }

        protected override void OnScheduledUpdate()
        {
            base.OnScheduledUpdate();
            try
            {
                _networking = gameObject.AddComponent<DebugUnityNetworkingBehaviour>();
                _networking.MessageReceived += OnMessageReceived;
                _networking.ConnectionError += OnConnectionError;
                _networking.PlayerDisconnected += OnPlayerDisconnected;

                var error = _networking.CreateServer(SERVER_PORT_START);
                if (error == NetworkConnectionError.NoError)
                {
                    OnConnectionInitialized(true);
                    StateMachine.Execute<DebugUnityWaitingForPlayersCommand>(_networking.IpAddress);
                }
                else
                {
                    // Funnels a failed server creation into the same cleanup and retry as any
                    // other exception.
                    throw new Exception("Can`t create server, try later " + error);
                }
            }
            catch (Exception e)
            {
                _networking.MessageReceived -= OnMessageReceived;
                _networking.ConnectionError -= OnConnectionError;
                _networking.PlayerDisconnected -= OnPlayerDisconnected;
                Destroy(_networking);
                _networking = null;
                MonoLog.LogWarning(MonoLogChannel.MultiPlayer, e.Message);
                // Retries hosting through the scheduled update, which recreates the component.
                ScheduleUpdate(1);
            }
        }

        public event Action PlayerDisconnected;

       private void OnPlayerDisconnected()
       {
           if(null != PlayerDisconnected)
           {
               PlayerDisconnected();
           }
       }

        private void OnLobbyFound(StateCommand command)
        {
            // Assumes the command is a DebugUnityLobbyCommand with at least one IP, and connects
            // only to the first one.
            var ipAddress = (command as DebugUnityLobbyCommand).ServerIps[0];
            var error = _networking.TryToConnect(ipAddress, EditorToAndroidTransfer.SERVER_PORT_START);
            if (error == NetworkConnectionError.NoError)
            {
                OnConnectionInitialized(false);
            }
            else
            {
                // On failure it cleans up the same way as OnScheduledUpdate and schedules the
                // hosting attempt again.
                MonoLog.LogWarning(MonoLogChannel.MultiPlayer, "Can`t connect to server, try later " + error);
                _networking.MessageReceived -= OnMessageReceived;
                _networking.ConnectionError -= OnConnectionError;
                _networking.PlayerDisconnected -= OnPlayerDisconnected;
                Destroy (_networking);
                _networking = null;
                ScheduleUpdate(1);
            }
        }

        /// <summary>
        /// Resets the state machine to a plain StateCommand, then retries hosting; the null check
        /// covers the case where the component was already removed.
        /// </summary>
        private void OnConnectionError()
        {
            if (null != _networking)
            {
                _networking.MessageReceived -= OnMessageReceived;
                _networking.ConnectionError -= OnConnectionError;
                _networking.PlayerDisconnected -= OnPlayerDisconnected;
                Destroy(_networking);
                _networking = null;
            }
            StateMachine.ApplyState<StateCommand>();
            ScheduleUpdate(1);
        }

        /// <summary>
        /// The server side listens for Android transfers and the client side for editor transfers;
        /// both states receive AppController and this container.
        /// </summary>
        private void OnConnectionInitialized(bool isServer)
        {
            MonoLog.Log(MonoLogChannel.MultiPlayer, "OnConnectionInitialized, isServer " + isServer);
            if (isServer)
            {
                StateMachine.ApplyState<ListenAndroidTransfersState>(MonoSingleton<AppController>.Instance, this);
            }
            else
            {
                StateMachine.ApplyState<ListenEditorTransfersState>(MonoSingleton<AppController>.Instance, this);
            }
        }

        public event Action<string> MessageReceived;

        /// <summary>
        /// Works only while a networking component exists, not between a failure and the next
        /// retry.
        /// </summary>
        public void SendRemoteMessage(string message)
        {
            _networking.SendRemoteMessage(message);
        }

        private void OnMessageReceived(string message)
        {
            if(null != MessageReceived)
            {
                MessageReceived(message);
            }
        }

        public void Next(StateCommand previousState)
        {
        }

        /// <summary>
        /// Exposes this object's GameObject through IStateMachineContainer.
        /// </summary>
        public GameObject GameObject
        {
            get { return gameObject; }
        }
    }
}
