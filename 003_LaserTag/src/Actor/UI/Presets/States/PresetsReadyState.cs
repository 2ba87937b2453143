/*
 * The interactive presets state. Back returns to the menu. Create-new opens the game settings
 * scene with fresh default settings, and change opens it with the chosen preset. Select moves the
 * preset to the front of AppModel.Presets and redraws the list. Listeners are added on start and
 * removed on release.
 */
using LaserTag.Actor.Domain.Settings;
using LaserTag.Actor.Services;
using LaserTag.Actor.UI.GameSettings;
using LaserTag.Actor.UI.GameSettings.State;
using LaserTag.Actor.UI.Menu;

namespace LaserTag.Actor.UI.Presets.States {
		public sealed class PresetsReadyState : PresetsState {
				protected override void OnStart(params object[] args) {
						base.OnStart(args);
						View.BtnBack.onClick.AddListener(OnBackClick);
						View.BtnCreateNew.onClick.AddListener(OnCreateNewClick);
						Controller.PresetChanged += OnPresetChanged;
						Controller.PresetSelected += OnPresetSelected;
				}

				protected override void OnReleaseResources() {
						base.OnReleaseResources();
						// The buttons may already be destroyed when the scene is torn down, so
						// they are checked before their listeners are removed.
						if (View.BtnBack != null) {
								View.BtnBack.onClick.RemoveAllListeners();
						}

						if (View.BtnCreateNew != null) {
								View.BtnCreateNew.onClick.RemoveAllListeners();
						}

						Controller.PresetChanged -= OnPresetChanged;
						Controller.PresetSelected -= OnPresetSelected;
				}

				private void OnBackClick() {
						// Events that arrive after the state has ended are ignored.
						if (!IsRunning) {
								return;
						}

						Controller.LoadScene<MenuSceneController>();
				}

				private void OnCreateNewClick() {
						if (!IsRunning) {
								return;
						}

						OpenPresetScene(GameService.CreateDefaultSettings(true));
				}

				private void OnPresetChanged(GameSettingsModel model) {
						if (!IsRunning) {
								return;
						}

						OpenPresetScene(model);
				}

				private void OnPresetSelected(GameSettingsModel model) {
						if (!IsRunning) {
								return;
						}

						// Removing the preset and inserting it at 0 moves it to the front. For
						// example, [A,B,C] with C selected becomes [C,A,B]. Rows compare against
						// index 0 for their check mark, while the display order stays sorted by
						// name.
						AppModel.Instance.Presets.Remove(model);
						AppModel.Instance.Presets.Insert(0, model);
						AppModel.Instance.SetChanged();
						View.LstPresets.InvalidateData();
				}

				private void OpenPresetScene(GameSettingsModel model) {
						if (!IsRunning) {
								return;
						}

						// The preset is passed as the first scene argument, which SettingModel
						// reads, together with the tabs to show.
						Controller.LoadScene<GameSettingsSceneController>(model, new[] {
								GameSettingsState.SettingsTabType.CommonWithName,
								GameSettingsState.SettingsTabType.Melee,
								GameSettingsState.SettingsTabType.Explosion,
								GameSettingsState.SettingsTabType.GameSettings});
				}
		}
}
