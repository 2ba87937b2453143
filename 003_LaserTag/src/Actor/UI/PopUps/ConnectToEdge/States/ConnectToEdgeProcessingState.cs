/*
 * The processing state waits for a connection outcome. It shows the stored address read-only,
 * hides the version warning and offers a "Cancel" button that disconnects. It also observes
 * EdgeConnection. Connected leads to the online state and Disconnected to the offline state.
 * Incompatible shows the version warning and then goes offline, and any other state keeps waiting.
 */
using LaserTag.Actor.Edge.WiFi;
using LaserTag.Edge.Client.Domain;
using SyroLio.Core;

namespace LaserTag.Actor.UI.PopUps.ConnectToEdge.States {
		public sealed class ConnectToEdgeProcessingState : ConnectToEdgeState, IObserver {
				protected override void OnStart(params object[] args) {
						base.OnStart(args);
						Controller.LblIncorectVersion.gameObject.SetActive(false);
						Controller.InptIp.text = AppModel.Instance.EdgeConnection.EdgeIp;
						Controller.InptPort.text = AppModel.Instance.EdgeConnection.EdgePort.ToString();
						Controller.InptIp.interactable = false;
						Controller.InptPort.interactable = false;
						Controller.BtnConnect.gameObject.SetActive(true);
						Controller.BtnConnect.Label.text = "Cancel";
						Controller.BtnConnect.onClick.AddListener(OnBtnCancelClick);
						AppModel.Instance.EdgeConnection.AddObserver(this);
						// Checking at once covers a connection that settled before the observer
						// was added. For example, opening the pop-up while already connected goes
						// straight to the online state.
						OnObjectChanged(null);
				}

				protected override void OnReleaseResources() {
						base.OnReleaseResources();
						// Removing the observer stops later connection changes from applying
						// states out of a state that has already ended.
						AppModel.Instance.EdgeConnection.RemoveObserver(this);
						if (null != Controller.BtnConnect) {
								Controller.BtnConnect.onClick.RemoveAllListeners();
						}
				}

				public void OnObjectChanged(Observable observable) {
						if (AppModel.Instance.EdgeConnection.State == EdgeClientState.Connected) {
								Controller.BtnConnect.gameObject.SetActive(false);
								Controller.BtnConnect.onClick.RemoveAllListeners();
								Controller.StateMachine.ApplyState<ConnectToEdgeOnlineState>();
						} else if (AppModel.Instance.EdgeConnection.State == EdgeClientState.Disconnected) {
								Controller.BtnConnect.gameObject.SetActive(false);
								Controller.BtnConnect.onClick.RemoveAllListeners();
								Controller.StateMachine.ApplyState<ConnectToEdgeOfflineState>();
						} else if (AppModel.Instance.EdgeConnection.State == EdgeClientState.Incompatible) {
								Controller.BtnConnect.gameObject.SetActive(false);
								Controller.BtnConnect.onClick.RemoveAllListeners();
								// The warning is shown before switching states. The offline state
								// leaves the label on, so it stays visible until this state hides
								// it again on its next start.
								ShowIncompatibleVersion();
								Controller.StateMachine.ApplyState<ConnectToEdgeOfflineState>();
						}
				}

				private void OnBtnCancelClick() {
						// No state change happens here: the resulting Disconnected notification
						// reaches OnObjectChanged, which applies the offline state.
						MonoSingleton<WiFiClientAdapter>.Instance.Disconnect();
				}
		}
}
