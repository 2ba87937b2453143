/*
 * Lets the player scan a team-flag QR code to report a hostage rescue to the edge. The scan button
 * works only while the edge connection is online. It turns the camera on and schedules an update
 * after kTimeToActivedScan. Either a decoded code or that timeout ends the scan, restores the
 * button and turns the camera off. A code starting with "Flag Team " is parsed into a TeamType and
 * sent with this player's id and MAC address.
 */
using LaserTag.Actor.Domain;
using LaserTag.Actor.Edge.WiFi;
using SyroLio.UI;
using SyroLio.Utils;
using SyroLio.Core;

namespace LaserTag.Actor.UI.Game.Commands
{
    sealed class HostageCommand : GameCommand
    {
        const string kTeamFlagMessage = "Flag Team ";
        const string kNeedConnectToEdge = "You need connection with edge";
        const float kTimeToActivedScan = 30;

        public HostageCommand()
        {
        }

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);
            
			View.BtnScan.gameObject.SetActive(true);
            View.BtnScan.onClick.AddListener(OnScanClicked);
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();

            View.BtnScan.gameObject.SetActive(false);
            View.BtnScan.onClick.RemoveAllListeners();

            // SwitchCameraEnabling toggles the camera, so it is called only while the camera is
            // on; an unconditional call would turn it on at release.
            if (View.CameraBehaviour.IsActive)
                View.CameraBehaviour.SwitchCameraEnabling();
            View.CameraBehaviour.QrCodeDecoded -= OnQrCodeDecoded;
        }

        void OnScanClicked()
        {
            if(!AppModel.Instance.EdgeConnection.IsOnline)
            {
                UIManager.ShowWarningDialog(kNeedConnectToEdge);
                return;
            }

            ActivateScan();
            // Opens the scan window; OnScheduledUpdate closes it if no code is decoded first.
            ScheduleUpdate(kTimeToActivedScan);
        }

        protected override void OnScheduledUpdate()
        {
            base.OnScheduledUpdate();
            DeactivateScan();
        }

        void ActivateScan()
        {
            View.BtnScan.gameObject.SetActive(false);
            View.BtnScan.onClick.RemoveAllListeners();

            View.CameraBehaviour.SwitchCameraEnabling();
            View.CameraBehaviour.QrCodeDecoded += OnQrCodeDecoded;
        }

        void DeactivateScan()
        {
            // Cancels the pending timeout so that, after a decode, it cannot fire later and toggle
            // the camera a second time.
            UnscheduleUpdate();

            View.BtnScan.gameObject.SetActive(true);
            // Listeners are cleared before adding so that repeated deactivations do not stack
            // OnScanClicked handlers.
            View.BtnScan.onClick.RemoveAllListeners();
            View.BtnScan.onClick.AddListener(OnScanClicked);

            View.CameraBehaviour.SwitchCameraEnabling();
            View.CameraBehaviour.QrCodeDecoded -= OnQrCodeDecoded;
        }

        void OnQrCodeDecoded(string message)
        {
            // Online is checked again because the connection can drop during the scan. A code that
            // does not match still ends the scan.
            if (message.StartsWith(kTeamFlagMessage) && AppModel.Instance.EdgeConnection.IsOnline)
            {
                // Replace removes every occurrence of the prefix, leaving the team name; for
                // example, "Flag Team X" becomes "X".
                var teamName = EnumUtils.Parse<TeamType>(message.Replace(kTeamFlagMessage, string.Empty));
                MonoSingleton<WiFiClientAdapter>.Instance.SendHostageRescueNotification(AppConfig.Headset.PlayerId, teamName, global::Edge.Services.LicenseService.GetMacAddress());
            }
            DeactivateScan();
        }
    }
}
