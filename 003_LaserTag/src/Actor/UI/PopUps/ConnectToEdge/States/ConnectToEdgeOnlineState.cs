/*
 * The online state shows the stored IP and port read-only and turns the button into "Disconnect".
 * A click drops the listeners, tells the adapter to disconnect and returns to the processing
 * state. That state moves on to offline once EdgeConnection reports Disconnected.
 */
using LaserTag.Actor.Edge.WiFi;
using SyroLio.Core;

namespace LaserTag.Actor.UI.PopUps.ConnectToEdge.States {
		public sealed class ConnectToEdgeOnlineState : ConnectToEdgeState {
				protected override void OnStart(params object[] args) {
						base.OnStart(args);

						Controller.InptIp.interactable = false;
						Controller.InptPort.interactable = false;
						Controller.InptIp.text = AppModel.Instance.EdgeConnection.EdgeIp;
						Controller.InptPort.text = AppModel.Instance.EdgeConnection.EdgePort.ToString();
						Controller.BtnConnect.gameObject.SetActive(true);
						Controller.BtnConnect.Label.text = "Disconnect";
						Controller.BtnConnect.onClick.AddListener(OnBtnDisconnectClick);
				}

				protected override void OnReleaseResources() {
						base.OnReleaseResources();

						// The null check covers the case where the button has already been
						// destroyed while the pop-up is torn down.
						if (null != Controller.BtnConnect) {
								Controller.BtnConnect.onClick.RemoveAllListeners();
						}
				}

				private void OnBtnDisconnectClick() {
						Controller.BtnConnect.onClick.RemoveAllListeners();

						MonoSingleton<WiFiClientAdapter>.Instance.Disconnect();
						Controller.StateMachine.ApplyState<ConnectToEdgeProcessingState>();
				}
		}
}
