/*
 * Last wizard step, for sensitivity, VIP and hostage modes, vibration, outdoor mode, friendly fire
 * and preset deletion. Its Next button is labelled Save and stores the model through the
 * controller. The VIP and hostage combos both write Model.VipType, so selecting in one resets the
 * other to Off. Choosing the Vip mode or a hostage mode turns friendly fire on. Handlers are
 * attached on start and removed on release.
 */
using SyroLio.Core;
using SyroLio.UI.Commands;
using SyroLio.Utils;
using LaserTag.Actor.Domain;
using LaserTag.Actor.UI.GameSettings.Elements;

namespace LaserTag.Actor.UI.GameSettings.State
{
	internal sealed class ShowGameSettingsState : ShowSettingsState
	{		
		private const string kAreYouSureToDelete = "Are you sure to delete this preset?";

		private GameSettingsView _subView {get { return View.TabNavigator.GetView <GameSettingsView> ();}}

		protected override string TextForNextButton {
			get {
				return "Save";
			}
		}

		protected override void OnBackClick ()
		{
			Controller.StateMachine.ApplyState<ShowExplosionGameSettingsState>();
		}

		protected override void OnNextClick ()
		{
			Controller.LeaveWithSaving ();
		}

		protected override void OnStart (object[] args)
		{
			base.OnStart (args);
			View.TabNavigator.SelecedIndex = Controller.GetNavigationTabIndex (SettingsTabType.GameSettings);
			_subView.CmbxSensivity.ChangedItem += OnSensivityChanged;
			_subView.CmbxVip.ChangedItem += OnVipModeChanged;
			_subView.CmbxVip.ItemSelected += OnVipItemSelected;
			_subView.CmbxHostage.ChangedItem += OnHostageModeChanged;
			_subView.CmbxHostage.ItemSelected += OnHostageItemSelected;
			_subView.TglBtnVibration.Button.onClick.AddListener (OnVibrationModeChanged);
			_subView.TglOutdoorMode.Button.onClick.AddListener (OnOutdoorModeChanged);
			_subView.TglFriendlyFire.Button.onClick.AddListener (OnFriendlyFireModeChanged);
			// The delete button is shown, and gets its listener, only for a preset that is already
			// saved.
			_subView.BtnDelete.gameObject.SetActive (Model.IsPreset && Model.IsSaved);
			if (Model.IsPreset && Model.IsSaved) {
				_subView.BtnDelete.onClick.AddListener (OnBtnDeletePresetClicked);
			}
		}

		protected override void OnReleaseResources ()
		{
			base.OnReleaseResources ();
			if (null == _subView) {
				return;
			}
			_subView.CmbxSensivity.ChangedItem -= OnSensivityChanged;
			_subView.CmbxVip.ChangedItem -= OnVipModeChanged;
			_subView.CmbxVip.ItemSelected -= OnVipItemSelected;
			_subView.CmbxHostage.ChangedItem -= OnHostageModeChanged;
			_subView.CmbxHostage.ItemSelected -= OnHostageItemSelected;
			// Toggle and delete buttons are cleared with RemoveAllListeners rather than by
			// handler.
			_subView.TglBtnVibration.Button.onClick.RemoveAllListeners ();
			_subView.TglFriendlyFire.Button.onClick.RemoveAllListeners ();
			_subView.TglOutdoorMode.Button.onClick.RemoveAllListeners ();
			_subView.BtnDelete.onClick.RemoveAllListeners ();
		}

		private void OnSensivityChanged (int index)
		{
			Model.Sensitivity = EnumUtils.GetValues<AccelerometerSensitivity> () [index];
			Model.SetChanged ();
		}

		private void OnVipModeChanged (int index)
		{
			Model.VipType = VipTypeExtensions.VipModeByVipIndex (index);
			// Only the Vip mode forces friendly fire on; other VIP indexes leave it unchanged.
			if (Model.VipType == VipType.Vip) {
				Model.IsFriendlyFire = true;
			}
			Model.SetChanged ();
		}

		private void OnVipItemSelected ()
		{
			// Selecting in the VIP combo while a hostage mode is set drops VipType to Off and
			// rebuilds the hostage list at entry 0, so the two combos never both show an active
			// mode.
			if (Model.VipType.IsHostage ()) {
				Model.VipType = VipType.Off;
				Model.SetChanged ();
				_subView.CmbxHostage.CreateList<SyroLio.UI.ComboBox.ComboBoxItem> (VipTypeExtensions.HostageModeNames, 0);
			}
		}

		private void OnHostageItemSelected ()
		{
			// Mirror of the VIP case: a VipType that is not a hostage mode is reset to Off and the
			// VIP list is rebuilt at entry 0.
			if (!Model.VipType.IsHostage ()) {
				Model.VipType = VipType.Off;
				Model.SetChanged ();
				_subView.CmbxVip.CreateList<SyroLio.UI.ComboBox.ComboBoxItem> (VipTypeExtensions.VipModeNames, 0);
			}
		}

		private void OnHostageModeChanged (int index)
		{
			Model.VipType = VipTypeExtensions.VipModeByHostageIndex (index);
			if (Model.VipType.IsHostage ()) {
				Model.IsFriendlyFire = true;
			}
			Model.SetChanged ();
		}

		private void OnVibrationModeChanged ()
		{
			Model.IsUsedVibration = !Model.IsUsedVibration;
			Model.SetChanged ();
		}

		private void OnOutdoorModeChanged ()
		{
			Model.IsOutdoorMode = !Model.IsOutdoorMode;
			Model.SetChanged ();
		}

		private void OnFriendlyFireModeChanged ()
		{
			Model.IsFriendlyFire = !Model.IsFriendlyFire;
			Model.SetChanged ();
		}

		private void OnBtnDeletePresetClicked ()
		{
			MonoCommand.Execute< PromptDialogCommand > (new object[] {
				new PromptDialogCommand.Parameters("Message", kAreYouSureToDelete, "Ok", "Cancel")
			}).AsyncToken.AddResponder (new Responder<SyroLio.UI.Commands.PromptDialogCommand> (OnPromtDialogClose));
		}

		private void OnPromtDialogClose (SyroLio.UI.Commands.PromptDialogCommand command)
		{
			// Only a positive answer deletes. The preset is removed, Presets is saved at once with
			// Save rather than SetChanged, and the menu scene loads. Cancelling leaves the wizard
			// open.
			if (command.IsPositiveClick) {
				AppModel.Instance.Presets.Remove (Model);
				AppModel.Instance.Save ();
				Controller.LoadScene<LaserTag.Actor.UI.Menu.MenuSceneController> ();
			}
		}
	}
}
