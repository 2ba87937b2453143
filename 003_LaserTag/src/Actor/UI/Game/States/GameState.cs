/*
 * Base for every game state, adding Bluetooth connection handling and the reconnect button. On
 * start it subscribes to connection changes and checks the current state at once. On a lost or
 * failed connection it stops listening and starts an endless reconnect. When that reconnect
 * succeeds and the state is still running, it returns to GameInitState, which resends the gun's
 * reset messages. The reconnect panel is visible whenever the link is not Connected.
 */
using LaserTag.Actor.Hardware.Bluetooth;
using LaserTag.Actor.Hardware.Guns;
using LaserTag.Actor.UI.Game.Commands;
using SyroLio.Core;

namespace LaserTag.Actor.UI.Game.States
{
    internal abstract class GameState : GameStateAndCommandBaseState
    {
        protected override void OnStart(object[] args)
        {
            base.OnStart(args);
            BluetoothManager.Instance.ConnectionChanged += OnBluetoothConnectionChanged;
            // Calling the handler directly with the current state covers a link that dropped
            // before this state subscribed, and sets the panel's visibility at once.
            OnBluetoothConnectionChanged(BluetoothManager.Instance.State);
            View.BtnReconntect.onClick.AddListener(OnReconnectClick);
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
            BluetoothManager.Instance.ConnectionChanged -= OnBluetoothConnectionChanged;
            View.BtnReconntect.onClick.RemoveListener(OnReconnectClick);
        }

        protected void OnBluetoothConnectionChanged(BluetoothDeviceConnectionState state)
        {
            if (state == BluetoothDeviceConnectionState.Disconnected || state == BluetoothDeviceConnectionState.UnableToConnect)
            {
                // Unsubscribing keeps repeated disconnect events from starting more reconnect
                // loops. Since the Connected event is then not received, the panel is hidden again
                // by GameInitState's own check on start.
                BluetoothManager.Instance.ConnectionChanged -= OnBluetoothConnectionChanged;

                // This responder is the only path back to play after a drop.
                GunManager.Instance.ConnectInfinitely(null).AddResponder(new Responder<StateCommand>(OnConnected));
            }
            View.ReconnectHolder.SetActive(state != BluetoothDeviceConnectionState.Connected);
        }

        /// <summary>
        /// Virtual so subclasses can react to reconnection differently; a state left in the
        /// meantime does nothing.
        /// </summary>
        protected virtual void OnConnected(StateCommand cmd)
        {
            if (!IsRunning)
                return;

            Controller.StateMachine.ApplyState<GameInitState>();
        }

        private void OnReconnectClick()
        {
            Controller.StateMachine.Execute<EndGameByReconnectButtonCommand>();
        }
    }
}
