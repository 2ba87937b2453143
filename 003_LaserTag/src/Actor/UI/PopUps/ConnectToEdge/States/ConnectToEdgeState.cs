/*
 * The base for the three connect states. It finds the pop-up controller on the same GameObject
 * lazily. On start it refreshes the Wi-Fi label at once and then through a scheduled update.
 */
using LaserTag.Actor.Edge.WiFi;
using SyroLio.Core;
using UnityEngine;

namespace LaserTag.Actor.UI.PopUps.ConnectToEdge.States {
		public abstract class ConnectToEdgeState : StateCommand {
				/// <summary>
				/// {0} is the local client version, and {1} is the supported version reported by
				/// the WiFi adapter.
				/// </summary>
				private const string kIncompatibleVersion = "Your version is '{0}' that is outdated. \nPlease update to version '{1}'.";
				private const string kWifiOnlineFormat = "Wifi: {0}";
				private const string kWifiOfflineFormat = "Wifi: Offline";
				private const string kBlankIpAddress = "0.0.0.0";

				private static string GetIncompatibleVersionWarning() {
						return string.Format(kIncompatibleVersion, AppConfig.ClienVersion, MonoSingleton<WiFiClientAdapter>.Instance.IncompatibleVersionInfo.SupportedClientVersion);
				}

				private ConnectToEdgePopUpController _controller;

				public ConnectToEdgePopUpController Controller {
						get {
								if (null == _controller) {
										// The controller is cached on first access, so the
										// ConnectToEdgePopUpController must sit on the same
										// GameObject as the state.
										_controller = GetComponent<ConnectToEdgePopUpController>();
								}
								return _controller;
						}
				}

				protected override void OnStart(params object[] args) {
						base.OnStart(args);
						// Calling the update directly fills the label without waiting for the
						// first scheduled tick.
						OnScheduledUpdate();
						ScheduleUpdate(1, true);
				}

				protected sealed override void OnScheduledUpdate() {
						base.OnScheduledUpdate();
						string format = Network.player.ipAddress.Equals(kBlankIpAddress) ? kWifiOfflineFormat : kWifiOnlineFormat;
						Controller.LblWifiStatus.text = string.Format(format, Network.player.ipAddress);
				}

				protected void ShowIncompatibleVersion() {
						Controller.LblIncorectVersion.text = GetIncompatibleVersionWarning();
						Controller.LblIncorectVersion.gameObject.SetActive(true);

				}
		}
}
