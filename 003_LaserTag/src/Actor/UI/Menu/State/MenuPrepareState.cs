/*
 * Pairing screen: shows the Find Device tab with the last used PIN and waits for Pair. A PIN
 * already in the map connects directly, and any other PIN starts a scan. If a gun is already
 * online, the state goes straight to MenuReadyState.
 */
using LaserTag.Actor.Hardware.Guns;
using LaserTag.Actor.Hardware.Bluetooth;
using LaserTag.Actor.Services;
using SyroLio.Core;

namespace LaserTag.Actor.UI.Menu.State
{
	internal sealed class MenuPrepareState : MenuState
	{
		protected override void OnStart( params object[] args)
		{
			base.OnStart(args);
			MonoSingleton<SoundManager>.Instance.StopAllSounds();
			View.TabNavigator.SelecedIndex = (int)MenuTabType.FindDevice;
			View.InptHeadsetPin.text = AppModel.Instance.HeadsetPin;
			View.BtnPair.onClick.AddListener(OnBtnPairClick);
			View.BtnToogle.gameObject.SetActive(true);
			if(MonoSingleton<GunManager>.Instance.IsOnline)
			{
			    Controller.StateMachine.ApplyState<MenuReadyState>();
			}
		}

		protected override void OnReleaseResources()
		{
			base.OnReleaseResources();
			View.BtnPair.onClick.RemoveAllListeners();
		}

		private void OnBtnPairClick()
		{
			if(AppModel.Instance.HeadsetPinToMacMap.ContainsKey(View.InptHeadsetPin.text))
			{
				// The device name is rebuilt from the lowercased PIN, so PIN 'AB12' gives
				// 'LTPsensor-ab12'. The MAC comes from an earlier scan.
				var name = "LTPsensor-" + View.InptHeadsetPin.text.ToLower();
				var mac = AppModel.Instance.HeadsetPinToMacMap[View.InptHeadsetPin.text];
				Controller.StateMachine.ApplyState<MenuConnectToDeviceState>(new GunInfo(new BluetoothDeviceInfo(name, mac)));
			}
			else
			{
				Controller.StateMachine.ApplyState<MenuScanState>();
			}
		}
	}
}
