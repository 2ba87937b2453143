/*
 * Activates a license key passed as args[0] while a blocker covers the UI. It first authenticates
 * with the key through GlobalServerSecurityController, then requests the license for that key. A
 * license that exists, is of the EnemyApp type and has not expired is stored together with the
 * value of LicenseService.GetMacAddress(); an expiration check then starts and the menu moves to
 * MenuPrepareState. Every failure returns to MenuVerifyLicenseState with a message, which that
 * state shows on the License tab next to the key field.
 */
using System;
using LaserTag.Actor.Hardware.Guns;
using LaserTag.Actor.UI.Menu.Panels;
using LaserTag.Edge.Domain;
using LaserTag.Actor.Commands;
using LaserTag.GlobalServer;
using LaserTag.GlobalServer.Core;
using LaserTag.GlobalServer.Commands;
using SyroLio.Core;
using SyroLio.UI;
using Edge.Services;
using LaserTag.Actor.Domain;

namespace LaserTag.Actor.UI.Menu.State
{
	public sealed class MenuGetLicenseState : MenuState
	{
		private const string kLicenseExpired = "Your license expired on <{0}>.";
		private const string kLicenseKeyWrong = "Invalid license key.";

		#region Config
		/// <summary>
		/// These server error texts are matched exactly in OnServiceCommandFault; any other text
		/// gets the generic message.
		/// </summary>
		private const string kUnableToAddNewCopyServerMessage = "Unable to add new copy.";
		private const string kExpiredLicenseServerMessage = "License is expired.";
		private const string kNoAvailableHostCounts = "The number of available hosts has been exceeded.";
		private const string kSomeOtherError = "Unable to activate license. Please try again or contact our Support Team.";
		private const string kLicenseIssuedFormat = "License issued to '{0}' will expire at: {1}";

		#endregion

		#region Fields
		private string _licenseKey;
		#endregion

		private PanelActivateLicense Panel
		{get{return View.TabNavigator.GetView<PanelActivateLicense>();}}

		protected override void OnStart( params object[] args)
		{
			base.OnStart(args);
			_licenseKey = (string)args[0];
			UIManager.ShowBlocker(false);
			// The key is passed as both arguments. The answer arrives in OnAuthenticateSuccess or
			// in OnServiceCommandFault.
			MonoSingleton<GlobalServerSecurityController>.Instance.Authenticate(_licenseKey, _licenseKey)
				.AsyncToken.AddResponder(new Responder<StateCommand>(OnAuthenticateSuccess, OnServiceCommandFault));
		}

		protected override void OnReleaseResources()
		{
			base.OnReleaseResources();
			// Hiding the blocker here clears it whichever way the state is left.
			UIManager.HideBlocker();
		}
		private void ShowAlert(string message)
		{
			// Unlike ShowAlert in MenuVerifyLicenseState, this one leaves the state. The message
			// becomes args[0] of MenuVerifyLicenseState, which then asks for a key.
			Controller.StateMachine.ApplyState<MenuVerifyLicenseState>(message);
		}

		private void OnAuthenticateSuccess(StateCommand command)
		{
			MonoSingleton<GlobalServerSecurityController>.Instance.GetLicense(_licenseKey)
		                      			.AsyncToken.AddResponder(new Responder<StateCommand>(OnActivateSuccess, OnServiceCommandFault));
		}
		private void OnServiceCommandFault(StateCommand command)
		{
			UIManager.HideBlocker();
			var errorMessage = (command as AWebCommand).Error.Message;
			var errorMessageToUser = kSomeOtherError;

			// Example: 'Unable to add new copy.' gets the host-limit text on this line and keeps
			// it on the next. 'License is expired.' gets the generic text here and is replaced by
			// the same server text on the next line.
			errorMessageToUser = errorMessage.Equals(kUnableToAddNewCopyServerMessage) ? kNoAvailableHostCounts : kSomeOtherError;
            errorMessageToUser = errorMessage.Equals(kExpiredLicenseServerMessage) ? kExpiredLicenseServerMessage : errorMessageToUser;

			MonoLog.LogWarning(MonoLogChannel.License, errorMessage);
			ShowAlert(errorMessageToUser);
			// A failed activation also drops the stored license, so the next verification starts
			// without one.
			AppModel.Instance.LicenseData.Use(null, null);
			AppModel.Instance.SetChanged();
		}
		private void OnActivateSuccess(StateCommand command)
		{
			UIManager.HideBlocker();
			var licInfo = (command as GetLicenseCommand).Result;

			if(licInfo == null)
			{
				ShowAlert(kLicenseKeyWrong);
				return;
			}
			if(licInfo.Type != LicenseType.EnemyApp)
			{
				ShowAlert(kLicenseKeyWrong);
				return;
			}
			// Expiry is compared with local time, and the message shows the license's own
			// ExpireAtText.
			if(licInfo.ExpireAt <= DateTime.Now)
			{
				ShowAlert(string.Format(kLicenseExpired, licInfo.ExpireAtText));
				return;
			}
			// The key is stored on the license before it is saved with the device MAC value, which
			// MenuVerifyLicenseState later compares.
			licInfo.Key = _licenseKey;
			AppModel.Instance.LicenseData.Use(licInfo, LicenseService.GetMacAddress());
			AppModel.Instance.SetChanged();
			PassEnterKey(licInfo);
		}
		private void PassEnterKey(LicenseInfo license)
		{
			MonoLog.Log(MonoLogChannel.License, string.Format(kLicenseIssuedFormat, license.IssuedTo, license.ExpireAtText));
			MonoSingleton<AppController>.Instance.StateMachine.Execute<CheckLicenseExpirationCommand>(license);
			Controller.StateMachine.ApplyState<MenuPrepareState>();
			View.BtnSettings.gameObject.SetActive(true);
		}
	}
}
