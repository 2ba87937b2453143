/*
 * First menu state. From the stored license it decides whether to go straight to pairing, recheck
 * the license online, or show the License tab for a key. An accepted license with a reachable
 * server is re-activated through MenuGetLicenseState. When the server is unreachable, the stored
 * license is accepted locally. Expired or rejected licenses are cleared from AppModel.
 */
using System;
using LaserTag.Actor.Domain;
using LaserTag.Actor.UI.Menu.Panels;
using LaserTag.Actor.Commands;
using LaserTag.GlobalServer;
using UnityEngine.Events;
using SyroLio.Core;
using UMath = System.Math;
using Edge.Services;

namespace LaserTag.Actor.UI.Menu.State
{
	public sealed class MenuVerifyLicenseState : MenuState
	{
		private const string kLicenseExpired = "Your license expired on <{0}>.";
		private const string kLicenseKeyWrong = "Invalid license key.";
		private const string kServerDoesntRespond = "Server doesn't respond. Please check your internet connection or try again later.";
		private const string kLicenseIssuedFormat = "License issued to '{0}' will expire at: {1}";

		private PanelActivateLicense Panel
		{get{return View.TabNavigator.GetView<PanelActivateLicense>();}}
		protected override void OnStart( params object[] args)
		{
			base.OnStart(args);
			Panel.TxtError.text = args.Length > 0 ? (string)args[0] : string.Empty;
			var license = AppModel.Instance.LicenseData.License;

			// ?: binds more loosely than ||. So a missing license or any passed message means
			// NeedToEnterKey, and only a stored license with no message starts as Success.
			var needVerify = license == null || args.Length > 0 ? AcceptLicenseType.NeedToEnterKey : AcceptLicenseType.Success;
			if(needVerify == AcceptLicenseType.Success && license.ExpireAt < DateTime.Now)
			{
				needVerify = AcceptLicenseType.DateExpiration;
				ShowExpiredError(license);
			}
			if(needVerify == AcceptLicenseType.Success && !IsAcceptLicense(AppModel.Instance.LicenseData))
			{
				ShowAlert(kLicenseKeyWrong);
				needVerify = AcceptLicenseType.WrongKey;
			}
			// Only a reachable server leads to an online recheck. If it is unreachable, the result
			// stays Success and the stored license is used offline, with the server warning left
			// in the error text.
			if(needVerify == AcceptLicenseType.Success && CheckConnectionToLicenseServer())
			{
				Panel.InptLicenseKey.text = LicenseService.EncodeLicenseInfo(license);
				needVerify = AcceptLicenseType.NeedGetLicense;
			}

			if(needVerify == AcceptLicenseType.Success)
			{
			    PassEnterKey(license);
			    return;
			}
			if(needVerify == AcceptLicenseType.NeedGetLicense)
			{
				OnBtnActivateClicked();
			    return;
			}
			View.TabNavigator.SelecedIndex = (int)MenuTabType.License;
			if(needVerify == AcceptLicenseType.NeedToEnterKey)
			{
				// Called only so that an unreachable server is reported; its warning can replace a
				// message passed in args[0].
				CheckConnectionToLicenseServer();
			}
			if(needVerify == AcceptLicenseType.DateExpiration ||
			   needVerify == AcceptLicenseType.WrongKey)
			{
				AppModel.Instance.LicenseData.Use(null, null);
				AppModel.Instance.SetChanged();
			}

			// The listener is added only on this path, because the Success and NeedGetLicense
			// paths have already left the state.
			Panel.BtnActivate.onClick.AddListener(OnBtnActivateClicked);
		}

		protected override void OnReleaseResources()
		{
			base.OnReleaseResources();
			if(null != Panel && null != Panel.BtnActivate)
			{
				Panel.BtnActivate.onClick.RemoveAllListeners();
			}
		}
		enum AcceptLicenseType
		{
			Success,
			DateExpiration,
			WrongKey,
			NeedToEnterKey,
			NeedGetLicense
		}

		private void ShowExpiredError(LicenseInfo license)
		{
			View.TabNavigator.SelecedIndex = (int)MenuTabType.License;
			ShowAlert(string.Format(kLicenseExpired, license.ExpireAtText));
		}

		private void PassEnterKey(LicenseInfo license)
		{
			MonoLog.Log(MonoLogChannel.License, string.Format(kLicenseIssuedFormat, license.IssuedTo, license.ExpireAtText));
			MonoSingleton<AppController>.Instance.StateMachine.Execute<CheckLicenseExpirationCommand>(license);
			Controller.StateMachine.ApplyState<MenuPrepareState>();
			View.BtnSettings.gameObject.SetActive(true);
		}

		#region Event Handler
		private void OnBtnActivateClicked()
		{
			// Passes the decoded key-field text to MenuGetLicenseState as its args[0].
			var license = LicenseService.DecodeLicenseInfo(Panel.InptLicenseKey.text);
			Controller.StateMachine.ApplyState<MenuGetLicenseState>(license);
		}
		#endregion

		/// <summary>
		/// A check counts as reachable only when the request ends in status 501. Any other status,
		/// including 200, returns false.
		/// </summary>
		private bool CheckConnectionToUrl(string URL)
		{
			try
			{
				// The web server returns status code 501 to hide its metadata.
				int metaDataHidingStatusCode = (int)System.Net.HttpStatusCode.NotImplemented;
				System.Net.HttpWebRequest request = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(URL);
				request.Timeout = 5000;
				request.Credentials = System.Net.CredentialCache.DefaultNetworkCredentials;
				System.Net.HttpWebResponse response = (System.Net.HttpWebResponse)request.GetResponse();
				return (int)response.StatusCode == metaDataHidingStatusCode;
			}
			catch (Exception webEx)
			{
				// .NET throws WebException for error statuses, and its message holds the code, as
				// in '(501) Not Implemented', so a 501 is recognised by that text. Timeouts after
				// 5000 ms and other errors are logged and return false.
				int metaDataHidingStatusCode = (int)System.Net.HttpStatusCode.NotImplemented;

				if (webEx.Message.Contains(metaDataHidingStatusCode.ToString()))
				{
					return true;
				}

				MonoLog.LogWarning(MonoLogChannel.GlobalServer, webEx.Message);
				return false;
			}
		}

		private bool CheckConnectionToLicenseServer()
		{
			var licenseServerIsReachable = CheckConnectionToUrl(LaserTag.GlobalServer.GlobalServerConfig.Instance.ServicesEndpoint);
			if(!licenseServerIsReachable)
			{
				ShowAlert(kServerDoesntRespond);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Only writes the message to the log and the panel. Unlike ShowAlert in
		/// MenuGetLicenseState, it does not change state.
		/// </summary>
		private void ShowAlert(string message)
		{
			MonoLog.LogWarning(MonoLogChannel.License, message);
			Panel.TxtError.text = message;
		}

		private const float kHoursInIntervalBetweenSaveAndLastTouchToConfigFile = -1;
		/// <summary>
		/// Rejects a stored license when the saved MAC is empty or differs from
		/// LicenseService.GetMacAddress(), or when LastSavedTime is not within 5 s of the config
		/// file's last write time.
		/// </summary>
		private bool IsAcceptLicense(AppLicenseData data)
		{
			if (data.License == null)
			{
				return true;
			}

			if (String.IsNullOrEmpty(data.LastMacAddress) || !data.LastMacAddress.Equals(LicenseService.GetMacAddress()))
			{
				MonoLog.LogWarning(MonoLogChannel.License, "License forbidden in another device");
				return false;
			}

			var touchDifferenceInSec = UMath.Abs(data.LastSavedTime.Subtract(SyroLio.Utils.FileUtils.GetLastWriteTime(AppModel.Instance.ConfigPath)).TotalSeconds);

			// Example: a file written 3 s after LastSavedTime passes. One written 7 s before or
			// after fails, because the difference is absolute.
			if(touchDifferenceInSec >= 5)
			{
				MonoLog.LogWarning(MonoLogChannel.License, "License forbidden " + touchDifferenceInSec);
				return false;
			}

			var touchDifferenceInHours = DateTime.Now.Subtract(data.LastSavedTime).TotalHours;

			// With the -1 limit, a LastSavedTime two hours in the future gives -2 and fails. Any
			// past save time, or one less than an hour ahead, passes.
			if(touchDifferenceInHours <= kHoursInIntervalBetweenSaveAndLastTouchToConfigFile)
			{
				return false;
			}
			return true;
		}
	}
}
