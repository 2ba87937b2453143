/*
 * The offline state unlocks the IP and port fields and shows a "Connect" button. A click parses
 * the IP and stores it in AppModel. It then asks WiFiClientAdapter to connect to that address on
 * AppConfig.Edge.ClientConnectionPort and returns to the processing state, which waits for the
 * outcome.
 */
using System.Net;
using LaserTag.Actor.Edge.WiFi;
using SyroLio.Core;
using SyroLio.UI;
using SyroLio.UI.Commands;

namespace LaserTag.Actor.UI.PopUps.ConnectToEdge.States {
		public sealed class ConnectToEdgeOfflineState : ConnectToEdgeState {
				private const string kWrongIpOrPortMessage = "Wrong format of ip or port.";

				protected override void OnStart(params object[] args) {
						base.OnStart(args);
						Controller.InptIp.interactable = true;
						Controller.InptPort.interactable = true;
						Controller.BtnConnect.gameObject.SetActive(true);
						Controller.BtnConnect.Label.text = "Connect";
						Controller.BtnConnect.onClick.AddListener(OnBtnConnectedClick);
				}

				protected override void OnReleaseResources() {
						base.OnReleaseResources();

						if (null != Controller.BtnConnect) {
								Controller.BtnConnect.onClick.RemoveAllListeners();
						}
				}

				private void OnBtnConnectedClick() {
						IPAddress address;
						if (!IPAddress.TryParse(Controller.InptIp.text, out address)) {
								// On an unparsable IP the listener stays attached, so the user can
								// retry, and closing the warning restores the stored values.
								UIManager.ShowWarningDialog(kWrongIpOrPortMessage, OnPromtDialogClose);
								return;
						}

						// The listeners are removed first, so another click can't issue a second
						// Connect before the state changes.
						Controller.BtnConnect.onClick.RemoveAllListeners();

						AppModel.Instance.EdgeConnection.EdgeIp = Controller.InptIp.text;
						AppModel.Instance.SetChanged();

						MonoSingleton<WiFiClientAdapter>.Instance.Connect(new IPEndPoint(address, AppConfig.Edge.ClientConnectionPort));
						Controller.StateMachine.ApplyState<ConnectToEdgeProcessingState>();
				}

				private void OnPromtDialogClose(PromptDialogCommand command) {
						// The dialog can close after this state has been left, and then the fields
						// belong to another state and must not be overwritten.
						if (IsRunning) {
								Controller.InptIp.text = AppModel.Instance.EdgeConnection.EdgeIp;
								Controller.InptPort.text = AppModel.Instance.EdgeConnection.EdgePort.ToString();
						}
				}
		}
}
