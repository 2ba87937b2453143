/*
 * Watches the Bluetooth headset connection and warns the player when a connected headset drops. In
 * the game scene it shows a plain warning, then uses scheduled updates to resubscribe once a
 * laser-tag scene is current. In other scenes the warning's close callback quits to the menu.
 * Pausing the app while connected is reported as a disconnect, so the same path runs.
 */
using LaserTag.Actor.Hardware.Bluetooth;
using LaserTag.Actor.UI;
using LaserTag.Actor.UI.Game;
using LaserTag.Actor.UI.Menu;
using SyroLio.Core;
using SyroLio.UI;
using SyroLio.UI.Commands;

namespace LaserTag.Actor.Commands
{
    public sealed class DetectDeviceDisconnectCommand : StateCommand
    {

        private const string kYourHeadsetDisconnected = "Your headset is disconnected";

#region Private Fields

        private bool _isConnected;
#endregion
#region Ctor

        public  DetectDeviceDisconnectCommand()
        {
        }
#endregion
#region Overrides

        protected override void OnStart (object[] args)
        {
            base.OnStart (args);

            // Starts as not connected, so a drop reported before any Connected event shows no
            // warning.
            _isConnected = false;
            BluetoothManager.Instance.ConnectionChanged += OnConnectionChanged;
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();

            BluetoothManager.Instance.ConnectionChanged -= OnConnectionChanged;
        }

        private void OnConnectionChanged(BluetoothDeviceConnectionState state)
        {
            var wasConnected = _isConnected;
            _isConnected = state == BluetoothDeviceConnectionState.Connected;

            if (_isConnected)
            {
                // Cancels any pending resubscribe retry when the headset reconnects.
                UnscheduleUpdate();
            }

            // Warns only on a change from connected to Disconnected or UnableToConnect. Further
            // drop events while already disconnected are ignored.
            if (wasConnected && (state == BluetoothDeviceConnectionState.Disconnected || state == BluetoothDeviceConnectionState.UnableToConnect))
            {

                if (state == BluetoothDeviceConnectionState.Disconnected || state == BluetoothDeviceConnectionState.UnableToConnect)
                {
                    if (UIManager.CurrentSceneController is GameSceneController)
                    {

                        UIManager.ShowWarningDialog(kYourHeadsetDisconnected);

                        // Defers the resubscribe by 0.1 seconds instead of quitting, so the game
                        // scene stays up.
                        ScheduleUpdate(0.1f);

                    }
                    else
                    {
                        UIManager.ShowWarningDialog(kYourHeadsetDisconnected, OnWarningClosed);
                    }
                }

            }
        }

        protected override void OnScheduledUpdate()
        {
            base.OnScheduledUpdate();

            // Removes the handler before adding it, so exactly one subscription remains even if
            // the old one is still attached. When no laser-tag scene is current, it retries after
            // one second.
            if (null != UIManager.CurrentSceneController && UIManager.CurrentSceneController is UILaserTagSceneController)
            {
                BluetoothManager.Instance.ConnectionChanged -= OnConnectionChanged;
                BluetoothManager.Instance.ConnectionChanged += OnConnectionChanged;
            }
            else
            {
                ScheduleUpdate(1f);
            }
        }
#endregion

        /// <summary>
        /// Unity calls this on pause. A pause while connected is reported as Disconnected through
        /// BluetoothManager, so OnConnectionChanged shows the usual warning.
        /// </summary>
        private void OnApplicationPause(bool isPaused)
        {
            if (isPaused && _isConnected)
            {
                BluetoothManager.Instance.FireConnectionChanged(BluetoothDeviceConnectionState.Disconnected);
            }
        }

        private void OnWarningClosed(PromptDialogCommand command)
        {
            ((UILaserTagSceneController)UIManager.CurrentSceneController).QuitTo<MenuSceneController>();
        }
    }
}
