/*
 * Scene controller for editing one settings model across several tabs. It keeps a clone for undo,
 * starts the state machine, and on exit either restores the clone or stores the edited model in
 * the preset list before loading another scene.
 */
using SyroLio.Core;
using SyroLio.UI;
using UnityEngine;
using LaserTag.Actor.Triggers;
using LaserTag.Actor.Domain.Settings;
using LaserTag.Actor.UI.Menu;
using LaserTag.Actor.UI.Presets;

namespace LaserTag.Actor.UI.GameSettings
{
	[UISceneName("GameSettings"), WaitForAppReadyTrigger]
	public sealed class GameSettingsSceneController : UILaserTagSceneController
	{
		[SerializeField] internal GameSettingsSceneView View;

		private GameSettingsModel _modelBackup;
		private State.GameSettingsState.SettingsTabType[] _navigationTabs;

		protected override void OnStart (object[] args)
		{
			base.OnStart (args);
			_navigationTabs = (State.GameSettingsState.SettingsTabType[])args [1];
			// The clone is taken before any state runs, so it holds the values from entry.
			_modelBackup = (GameSettingsModel)SettingModel.Clone ();
			StateMachine.ApplyState<State.GameSettingsInitializeState> ();
		}

		public void LeaveWithoutSaving ()
		{
			// A saved model was edited in place, so it is swapped out for the backup at the same
			// list position.
			if (SettingModel.IsSaved) {
				int index = AppModel.Instance.Presets.IndexOf (SettingModel);
				AppModel.Instance.Presets.Remove (SettingModel);
				AppModel.Instance.Presets.Insert (index, _modelBackup);
				AppModel.Instance.SetChanged ();
			}
			if (SettingModel.IsPreset) {
				LoadScene<PresetsSceneController> ();
			} else {
				LoadScene<MenuSceneController> ();
			}
		}

		public void LeaveWithSaving ()
		{
			// A new model is marked saved and an existing one is removed; either way it is then
			// inserted at index 0 of Presets.
			if (!SettingModel.IsSaved) {
				SettingModel.IsSaved = true;
			} else {
				AppModel.Instance.Presets.Remove (SettingModel);
			}
			AppModel.Instance.Presets.Insert (0, SettingModel);
			AppModel.Instance.SetChanged ();
			LoadScene<MenuSceneController> ();
		}

		/// <summary>
		/// The array maps a tab type to another tab type whose numeric value is the view index.
		/// With _navigationTabs[0] == CommonWithName, Common resolves to view 4.
		/// </summary>
		public int GetNavigationTabIndex (State.GameSettingsState.SettingsTabType type)
		{
			return (int)_navigationTabs [(int)type];
		}
	}
}
