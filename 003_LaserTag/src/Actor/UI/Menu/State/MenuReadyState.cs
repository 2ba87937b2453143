/*
 * Start screen shown once a headset is connected. It shows the current preset name and opens the
 * enemy settings, game or presets scene from its three buttons, and it removes those listeners on
 * release.
 */
using LaserTag.Actor.UI.GameSettings;
using LaserTag.Actor.UI.Game;
using LaserTag.Actor.UI.GameSettings.State;
using LaserTag.Actor.UI.Presets;

namespace LaserTag.Actor.UI.Menu.State
{
	internal class MenuReadyState : MenuState
	{
		protected override void OnStart( params object[] args)
		{
			base.OnStart(args);
			View.TabNavigator.SelecedIndex = (int)MenuTabType.StartGame;
			View.TxtPresetName.text = Controller.SettingModel.Name;
			View.BtnEnemySettings.onClick.AddListener(OnEnemySettingsClick);
			View.BtnStartGame.onClick.AddListener(OnStartGameClick);
			View.BtnPresets.onClick.AddListener(OnPresetsClick);
		}

		protected override void OnReleaseResources()
		{
			base.OnReleaseResources();
			View.BtnEnemySettings.onClick.RemoveAllListeners();
			View.BtnStartGame.onClick.RemoveAllListeners();
			View.BtnPresets.onClick.RemoveAllListeners();
		}
		private void OnEnemySettingsClick()
		{
			// Opens the settings scene on AppModel's DefaultPreset, not on the controller's
			// current model, with these four tabs in this order.
			Controller.LoadScene<GameSettingsSceneController>(
				AppModel.Instance.DefaultPreset,
				new GameSettingsState.SettingsTabType[]
				{
					GameSettingsState.SettingsTabType.Common,
					GameSettingsState.SettingsTabType.Melee,
					GameSettingsState.SettingsTabType.Explosion,
					GameSettingsState.SettingsTabType.GameSettings
				}
			);
		}
		private void OnStartGameClick()
		{
			// The game and presets scenes both receive the controller's current settings model.
			Controller.LoadScene<GameSceneController>(Controller.SettingModel);
		}

		private void OnPresetsClick()
		{
			Controller.LoadScene<PresetsSceneController>(Controller.SettingModel);
		}
	}
}
