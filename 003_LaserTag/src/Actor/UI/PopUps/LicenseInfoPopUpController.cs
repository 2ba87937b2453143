/*
 * Shows the license holder, the expiry and the host usage, and lets the user revoke the license.
 * On start it authenticates with the license key, which is passed as both arguments, and then
 * requests the used-license count. The count is shown as "used/total" once it arrives. Revoking
 * shows a blocker, authenticates, then revokes the license. After that it stops every
 * CheckLicenseExpirationCommand on AppController, clears the license data and quits to the menu.
 * Faults during revoking hide the blocker, log the error and show a warning dialog, while an info
 * fault only shows the error text inline.
 */
using SyroLio.Core;
using LaserTag.Actor.Commands;
using LaserTag.GlobalServer;
using LaserTag.GlobalServer.Core;
using LaserTag.GlobalServer.Commands;
using SyroLio.UI;
using UnityEngine;
using UnityEngine.UI;
using Responder = SyroLio.Core.Responder<SyroLio.Core.StateCommand>;

namespace LaserTag.Actor.UI.PopUps {
		public sealed class LicenseInfoPopUpController : UIPopUpController {
				private const string kSomeOtherError = "Unable to revoke the license. Server doesn't respond. Please check your internet connection or try again later.";

				[SerializeField]
				internal Text TxtIssuedTo;
				[SerializeField]
				internal Text TxtExpireAt;
				[SerializeField]
				internal Text TxtHostCount;
				[SerializeField]
				internal ExtendedButton BtnRevoke;
				[SerializeField]
				internal Text TxtServerErrorMessage;
				private LicenseInfo _license;
				/// <summary>
				/// -1 means the count is not known yet, and the label then shows only the total.
				/// </summary>
				private int _usedLicensesCount;

				protected override void OnStart(params object[] args) {
						base.OnStart(args);
						BtnRevoke.onClick.AddListener(OnBtnRevokeClicked);
						_license = AppModel.Instance.LicenseData.License;
						_usedLicensesCount = -1;

						TxtExpireAt.text = _license.ExpireAtText;
						TxtIssuedTo.text = _license.IssuedTo;
						TxtServerErrorMessage.text = string.Empty;

						// Only a success handler follows authentication here. Unless
						// GetUsedLicensesCount succeeds, the count stays -1.
						MonoSingleton<GlobalServerSecurityController>.Instance.Authenticate(_license.Key, _license.Key).AsyncToken.AddResponder(new Responder(OnAuthenticateToInfoSuccess, OnServiceCommandToInfoFault));

						// The host label is drawn right away with the total only. For example, a
						// HostCount of 5 shows "5".
						OnScheduledUpdate();
				}

				protected override void OnReleaseResources() {
						base.OnReleaseResources();
						// The blocker is hidden here, so closing the pop-up during a revoke does
						// not leave the screen blocked.
						UIManager.HideBlocker();
						BtnRevoke.onClick.RemoveAllListeners();
				}

				private void OnBtnRevokeClicked() {
						UIManager.ShowBlocker(false);
						MonoSingleton<GlobalServerSecurityController>.Instance.Authenticate(_license.Key, _license.Key).AsyncToken.AddResponder(new Responder(OnAuthenticateSuccess, OnServiceCommandFault));
				}

				private void OnServiceCommandFault(StateCommand command) {
						UIManager.HideBlocker();
						// The failed command is expected to be an AWebCommand that carries the
						// error.
						MonoLog.LogWarning(MonoLogChannel.License, (command as AWebCommand).Error.Message);
						UIManager.ShowWarningDialog(kSomeOtherError);
				}

				private void OnAuthenticateSuccess(StateCommand command) {
						MonoSingleton<GlobalServerSecurityController>.Instance.RevokeLicense(_license.Key).
								AsyncToken.AddResponder(new Responder(OnRevokeSuccess, OnServiceCommandFault));
				}

				private void OnRevokeSuccess(StateCommand command) {
						UIManager.HideBlocker();
						CheckLicenseExpirationCommand[] commands = MonoSingleton<AppController>.Instance.GetComponents<CheckLicenseExpirationCommand>();
						for (int index = 0; index < commands.Length; ++index) {
								// Each expiration check is terminated, so no check keeps running
								// for the revoked license.
								commands[index].Terminate(false);
						}

						// Passing null to both parameters clears the stored license, and
						// SetChanged notifies the model's observers.
						AppModel.Instance.LicenseData.Use(null, null);
						AppModel.Instance.SetChanged();
						(UIManager.CurrentSceneController as UILaserTagSceneController).QuitTo<Menu.MenuSceneController>();
				}

				/// <summary>
				/// Unlike the revoke path, no blocker was shown here, so only the inline message is
				/// set.
				/// </summary>
				private void OnServiceCommandToInfoFault(StateCommand command) {
						TxtServerErrorMessage.text = kSomeOtherError;
						MonoLog.LogWarning(MonoLogChannel.License, (command as AWebCommand).Error.Message);
				}

				private void OnAuthenticateToInfoSuccess(StateCommand command) {
						MonoSingleton<GlobalServerSecurityController>.Instance.GetUsedLicensesCount(_license.Key).
								AsyncToken.AddResponder(new Responder(OnGetUsedLicensesSuccess));
				}

				private void OnGetUsedLicensesSuccess(StateCommand command) {
						_usedLicensesCount = (command as GetUsedLicensesCountCommand).Result;
						// The label is refreshed through a short scheduled update rather than
						// being written inside the callback.
						ScheduleUpdate(0.1f, false);
				}

				protected override void OnScheduledUpdate() {
						base.OnScheduledUpdate();
						// For example, a count of 3 and a HostCount of 5 give "3/5". A count of -1
						// gives "5", because the format "{1}" skips the first argument.
						string format = _usedLicensesCount >= 0 ? "{0}/{1}" : "{1}";
						TxtHostCount.text = string.Format(format, _usedLicensesCount, _license.HostCount);
				}
		}
}
